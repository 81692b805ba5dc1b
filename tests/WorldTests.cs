/*
 * Drives the world map scene through scripted commands and checks the printed lines. The tests
 * cover the one-time tutorial, coin display and scrolling, stage unlocking by the previous stage's
 * rank, the stage dialog's record and start flow, and the rank-threshold panel read from map JSON
 * files. `Show` isolates the lines printed by a single `show` command. `SaveRecord` seeds records
 * before the scene loads.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>The lines "show NAME" prints, each ended by a newline.</summary>
	string Show(string name)
	{
		// Remembers how many lines exist now, so that `Since` returns only the lines this `show`
		// adds.
		int count = Lines.Count;
		Run("show " + name);
		return string.Concat(Since(count).Select(line => line + "\n"));
	}

	static void SaveRecord(int number, float time, int score, StagePlayRecord.Rank rank)
	{
		SaveManager.saveStageRecord(number, new StagePlayRecord { time = time, totalScore = score, rank = rank });
	}

	[Fact]
	public void WorldTutorialOpensOnTheFirstVisitOnly()
	{
		// The world is loaded twice in one session. The tutorial window must open exactly once.
		Run("load SceneWorld", "wait 0.1", "load SceneTitle", "load SceneWorld", "wait 0.1");
		Assert.Single(Lines, "anim TutorialWindow Open");
		Assert.Contains("play voice_tutorial_p1", Lines);

		// The "tutorial played" flag survives the restart, so the tutorial stays closed.
		Restart();
		Run("load SceneWorld", "wait 0.1");
		Assert.DoesNotContain("anim TutorialWindow Open", Lines);
	}

	[Fact]
	public void WorldMapOpensStageOneShowsCoinsScrollsAndLeadsToTitleAndRoom()
	{
		SaveManager.saveCoinCount(1234);
		// With no records saved, stage 2 is locked and clicking it opens no dialog. The scroll
		// change should move the background to 0.3 and the far clouds to 0.5.
		Run("load SceneWorld", "wait 0.1", "send StageSymbol2 OnClick", "send WorldScroll OnScrollValueChanged 0,1");

		Assert.Contains("Locker inactive", Show("StageSymbol1"));
		Assert.Contains("Locker active", Show("StageSymbol2"));
		Assert.DoesNotContain("anim StageSelectDialog In", Lines);
		Assert.Contains("number=1234", Show("CoinNumber"));
		Assert.Equal(0.3f, Find<UnityEngine.UI.ScrollRect>("WorldBgScroll").verticalNormalizedPosition, 4);
		Assert.Equal(0.5f, Find<UnityEngine.UI.ScrollRect>("WorldFarCloud").verticalNormalizedPosition, 4);

		Run("send SceneWorld OnClickBackButton", "wait 3");
		Assert.Equal("scene SceneTitle", Lines[Lines.Count - 1]);
		Run("load SceneWorld", "send SceneWorld OnClickKohaneRoom", "wait 0.1");
		Assert.Contains("scene SceneDebugRoom", Lines);
	}

	[Fact]
	public void StageOpensOnlyWhenThePreviousStageHasARank()
	{
		// A record with `Rank.None` does not unlock the next stage and shows no clear rank. Stage
		// 2's B rank unlocks stage 3.
		SaveRecord(1, 50f, 9000, StagePlayRecord.Rank.None);
		SaveRecord(2, 40f, 20000, StagePlayRecord.Rank.B);
		Run("load SceneWorld", "wait 0.1", "send StageSymbol2 OnClick");

		Assert.Contains("ClearRank inactive", Show("StageSymbol1"));
		Assert.Contains("Locker active", Show("StageSymbol2"));
		Assert.Contains("ClearRank active pos=(0.00, 0.00, 0.00) sprite=rank_b", Show("StageSymbol2"));
		Assert.Contains("Locker inactive", Show("StageSymbol3"));
		Assert.DoesNotContain("anim StageSelectDialog In", Lines);
		Run("send StageSymbol3 OnClick");
		Assert.Contains("anim StageSelectDialog In", Lines);
	}

	[Fact]
	public void StageDialogShowsTheRecordSplitsTheTimeAndStartsTheStage()
	{
		// The time 83.456 seconds splits into minutes "01", seconds "23" and hundredths "45", as
		// asserted below.
		SaveRecord(1, 83.456f, 12345, StagePlayRecord.Rank.A);
		Run("load SceneWorld", "wait 0.1", "send StageSymbol2 OnClick");
		// Clicking the locked stage 2 leaves the dialog's rank hidden, with sprite "none" at alpha
		// 0.
		Assert.Contains("ClearRank active pos=(0.00, 0.00, 0.00) sprite=none alpha=0", Show("StageSelectDialog"));

		Run("send StageSymbol1 OnClick");
		string dialog = Show("StageSelectDialog");
		// The trailing newline makes sure the number is exactly 1, not a longer number that starts
		// with 1.
		Assert.Contains("StageNumber active pos=(0.00, 0.00, 0.00) number=1\n", dialog);
		Assert.Contains("BestScore active pos=(0.00, 0.00, 0.00) number=12345", dialog);
		Assert.Contains("BestTimeMin active pos=(0.00, 0.00, 0.00) number=01", dialog);
		Assert.Contains("BestTimeSecond active pos=(0.00, 0.00, 0.00) number=23", dialog);
		Assert.Contains("BestTimeThird active pos=(0.00, 0.00, 0.00) number=45", dialog);
		Assert.Contains("ClearRank active pos=(0.00, 0.00, 0.00) sprite=rank_a\n", dialog);

		Run("send StageSelectDialog OnClickStartButton", "wait 1.1");
		Assert.Contains(Lines, line => line.StartsWith("play voice_stage_enter_"));
		Assert.Equal("mapData1", SaveManager.loadSelectedStage());
		Assert.Equal(1, SaveManager.loadSelectedStageNumber());
		foreach (string removed in new[] { "WorldScroll", "WorldFarCloud", "WorldBgScroll", "SimpleLoadingCanvas" })
		{
			Assert.Equal("log no object " + removed + "\n", Show(removed));
		}
		Run("wait 2.1");
		Assert.Equal("scene ScenePlayingGame", Lines[Lines.Count - 1]);
	}

	[Fact]
	public void RankDialogShowsTheMapThresholdsOrTheDefaultsAndHidesTheCloseButtonUntilOut()
	{
		// Map 11 has rank thresholds and map 12 has none. The `finally` block deletes both files
		// so later tests do not read them.
		string ranked = Path.Combine(Engine.ResourcesPath, "mapData11.json");
		string unranked = Path.Combine(Engine.ResourcesPath, "mapData12.json");
		Directory.CreateDirectory(Engine.ResourcesPath);
		File.WriteAllText(ranked, "{\"rank\": {\"S\": 30000, \"A\": 25000, \"B\": 20000, \"C\": 15000, \"D\": 10000}, \"rows\": []}");
		File.WriteAllText(unranked, "{\"rows\": []}");
		try
		{
			Run("load SceneWorld", "wait 0.1", "send StageSelectDialog Show 11", "send StageSelectDialog OnClickRankProvisionShowButton");
			string provision = Show("StageSelectDialogRankProvision");
			Assert.Contains("ScoreS active pos=(0.00, 0.00, 0.00) number=30000", provision);
			Assert.Contains("ScoreD active pos=(0.00, 0.00, 0.00) number=10000", provision);
			Assert.Contains("CloseButton inactive", Show("StageSelectDialog"));

			// The close button is still hidden 0.4 seconds after the panel closes and is visible
			// by 0.6 seconds.
			Run("send StageSelectDialogRankProvision OnClickCloseButton", "wait 0.4");
			Assert.Contains("CloseButton inactive", Show("StageSelectDialog"));
			Run("wait 0.2");
			Assert.Contains("CloseButton active", Show("StageSelectDialog"));

			Run("send StageSelectDialog Show 12", "send StageSelectDialog OnClickRankProvisionShowButton");
			provision = Show("StageSelectDialogRankProvision");
			// With no rank block, thresholds S to C default to 99999. The newline check below pins
			// D at exactly 0.
			foreach (string rank in new[] { "S", "A", "B", "C" }) Assert.Contains("Score" + rank + " active pos=(0.00, 0.00, 0.00) number=99999", provision);
			Assert.Contains("ScoreD active pos=(0.00, 0.00, 0.00) number=0\n", provision);
		}
		finally
		{
			File.Delete(ranked);
			File.Delete(unranked);
		}
	}
}
