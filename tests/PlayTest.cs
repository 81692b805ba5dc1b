using System.IO;
using System.Linq;
using UnityEngine;
using UnityStub;

/// <summary>A run that plays a stage: a map of the game's own or rows of panels written as a pulled stage.</summary>
public abstract class PlayTest : GameTest
{
	protected PlayerControl Player { get { return Find<PlayerControl>("Kohane"); } }

	/// <summary>Starts the play scene on a stage and waits out its opening, as the world map's Start does.</summary>
	protected void Play(string stage, int number)
	{
		SaveManager.saveSelectedStage(stage);
		SaveManager.saveSelectedStageNumber(number);
		Run("load ScenePlayingGame", "wait 2.5");
	}

	/// <summary>Plays a stage of the given rows, start row first, saved as the debug room saves a pulled one.</summary>
	protected void PlayRows(params string[] rows)
	{
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "test.json"),
			"{\"rows\": [" + string.Join(",", rows.Select(r => "[\"" + r + "\"]")) + "]}");
		Play("dl:test", 0);
	}

	/// <summary>Drops the girl from just above a point of the stage.</summary>
	protected void DropAt(float x, float z, float seconds = 1.5f)
	{
		Player.transform.position = new Vector3(x, 1.5f, z);
		Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Engine.Wait(seconds);
	}

	/// <summary>Holds a forward drag until the goal or game over is reported.</summary>
	protected void DriveToEnd()
	{
		int before = Lines.Count;
		Run("touch 500 300", "move 500 420");
		for (int i = 0; i < 3000 && !Since(before).Any(l => l.StartsWith("analytics")); ++i) Engine.Step();
	}
}
