/*
 * Drives the debug room against a local StageServer that stands in for stages.example by being set
 * as HttpClient's default proxy. Serve writes a maplist and stage files into a folder and starts
 * the server on a free port. Pull swaps the proxy in only around the room's load and pull
 * commands. Pulled checks what landed in DataPath. The tests cover a full session of pulling,
 * selecting, playing and deleting stages, a listed name that climbs out of the folder, and a
 * server that is gone or lacks a listed file.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugRoomTests : GameTest
{
	/// <summary>A stage server for a maplist of the listed names, holding the served stage files.</summary>
	StageServer Serve(string[] listed, params string[] served)
	{
		string folder = Directory.CreateDirectory(Path.Combine(DataPath, "server")).FullName;
		File.WriteAllText(Path.Combine(folder, "maplist.json"), JsonSerializer.Serialize(new { list = listed }));
		// Every served stage holds the same two rows, a start panel and a goal panel, so playing a
		// pulled stage builds exactly two panels.
		foreach (string name in served) File.WriteAllText(Path.Combine(folder, name), "{\"rows\": [[\"PanelStart\"], [\"PanelGoal\"]]}");
		return new StageServer(folder, 0);
	}

	/// <summary>Pulls in the debug room with stages.example reached through the given port, as http_proxy does.</summary>
	void Pull(int port)
	{
		// The earlier proxy is put back in finally, so a failed assertion inside Run cannot leave
		// later tests sending requests to a port that is about to close.
		IWebProxy proxy = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		try { Run("load SceneDebugRoom", "wait 0.1", "send StageSelect OnClickPullStage", "wait 0.3"); }
		finally { HttpClient.DefaultProxy = proxy; }
	}

	static string TextOf(string name) { return GameObject.Find(name).GetComponentInChildren<Text>().text; }

	/// <summary>
	/// Pulled files are expected directly under DataPath, the save folder GameTest sets for the
	/// run.
	/// </summary>
	bool Pulled(string name) { return File.Exists(Path.Combine(DataPath, name)); }

	[Fact]
	public void DebugRoomSwitchesCostumePullsListsSelectsAndDeletesStagesAndLoadsItsScenes()
	{
		Run("load SceneDebugRoom", "wait 0.1");
		// Five switches run through four costumes and come back to Shifuku, so the cycle has four
		// entries.
		foreach (string costume in new[] { "Shifuku", "Witch", "Ouka", "Bouken", "Shifuku" })
		{
			Run("send StageSelect OnCostumeSwitch");
			Assert.Equal("Costume: " + costume, TextOf("CostumeSwitch"));
		}
		// Restart keeps the saves, so the label checked after the pull must still show the last
		// costume chosen before it.
		Restart();
		using (StageServer server = Serve(new[] { "mapDataA.json", "mapDataB.json" }, "mapDataA.json", "mapDataB.json")) Pull(server.Port);

		Assert.Equal("Costume: Shifuku", TextOf("CostumeSwitch"));
		Assert.True(Pulled("maplist.json") && Pulled("mapDataA.json") && Pulled("mapDataB.json"));
		// Each pulled stage gets one button under Contens, labelled with its name prefixed by dl:
		// and stripped of .json, in maplist order.
		Assert.Equal(new[] { "dl:mapDataA", "dl:mapDataB" }, System.Array.ConvertAll(GameObject.Find("Contens").GetComponentsInChildren<Text>(), text => text.text));
		// The click saves the button's label as the selected stage and its place in the list, here
		// 0, as the stage number.
		Run("send StageButton(Clone) OnClick");
		Assert.Equal("dl:mapDataA", TextOf("SelectedStageName"));
		Assert.Equal("dl:mapDataA", SaveManager.loadSelectedStage());
		Assert.Equal(0, SaveManager.loadSelectedStageNumber());

		// Start waits out a transition before ScenePlayingGame loads; the pulled stage's two rows
		// give two panels, and the costume chosen in the room is on Kohane's model.
		Run("send StageSelect OnClickStartButton", "wait 2.2", "wait 0.1");
		Assert.Equal("scene ScenePlayingGame", Lines.FindLast(line => line.StartsWith("scene")));
		Assert.Equal(2, Object.FindObjectOfType<StagePanelRoot>().transform.childCount);
		Assert.NotNull(GameObject.Find("Kohane").transform.FindChild("Model/costume_shifuku"));

		Run("load SceneDebugRoom", "send StageSelect OnClickDeleteStage", "wait 0.1");
		Assert.False(Pulled("maplist.json") || Pulled("mapDataA.json") || Pulled("mapDataB.json"));
		Assert.Equal(0, GameObject.Find("Contens").transform.childCount);

		// The room is loaded again between the two buttons because the Groom parameter button
		// leaves it.
		Run("send StageSelect OnClickDebugGroomParameter", "wait 0.1", "load SceneDebugRoom", "send StageSelect OnClickReturnWorldButton", "wait 0.1");
		Assert.Contains("scene SceneDebugRoomGroomParameter", Lines);
		Assert.Contains("scene SceneWorld", Lines);
	}

	[Fact]
	public void PullRefusesANameThatLeavesTheDataFolder()
	{
		// The server normalises ../outside.json to its own root and serves it, so only the pulling
		// side can refuse it; the refusal is logged, nothing is written beside DataPath, and the
		// next listed name is still pulled.
		using (StageServer server = Serve(new[] { "../outside.json", "mapDataA.json" }, "outside.json", "mapDataA.json")) Pull(server.Port);

		Assert.Contains("log ../outside.json error: invalid stage file name", Lines);
		Assert.False(File.Exists(Path.Combine(DataPath, "..", "outside.json")));
		Assert.True(Pulled("mapDataA.json"));
	}

	[Fact]
	public void PullErrorsAreLoggedAndAMissingStageReturnsToTheRoom()
	{
		int port;
		// Disposing the server before the pull closes the port, so the request fails at the
		// connection; the maplist is not kept and the last scene line is still the debug room.
		using (StageServer server = Serve(new[] { "mapDataA.json", "mapDataZ.json" }, "mapDataA.json")) port = server.Port;
		Pull(port);
		Assert.Contains(Lines, line => line.StartsWith("log www.error:"));
		Assert.False(Pulled("maplist.json"));
		Assert.Equal("scene SceneDebugRoom", Lines[Lines.Count - 1]);

		// mapDataZ.json is listed but not served, so the server's 404 status text is what the log
		// line carries.
		using (StageServer server = Serve(new[] { "mapDataA.json", "mapDataZ.json" }, "mapDataA.json")) Pull(server.Port);
		Assert.Contains("log mapDataZ.json error:404 Not Found", Lines);
		Assert.Equal("scene SceneDebugRoom", Lines[Lines.Count - 1]);
		// After the failed pull, Base is expected parked at 100000 on x and y.
		Assert.Equal(new Vector3(100000f, 100000f, 0f), GameObject.Find("Base").transform.localPosition);
	}
}
