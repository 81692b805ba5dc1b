/*
 * Checks that saved progress and settings persist across a restart, that stage records are stored
 * as JSON with the rank written by name, how `ConvertDb` maps volume to decibels, and how
 * `PictureNumber` caps and pads what it shows. Values are written through `SaveManager` or the
 * scripted `Run` commands, and are then read back either directly or from the lines the engine
 * prints.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveRulesTests : GameTest
{
	[Fact]
	public void SavedDataSurvivesARestart()
	{
		Program.Boot();
		// A fresh boot should read back defaults for all four keys before anything is saved.
		Assert.Equal(new object[] { "", 0, false, 0 }, new object[] { SaveManager.loadSelectedStage(), SaveManager.loadSelectedStageNumber(), SaveManager.loadPlayedTutorialInWorld(), SaveManager.loadCoinCount() });
		Run("send SceneTitle OnClickOptionButton", "wait 3", "send SceneOption OnVolumeChangeBgm 0.5", "send SceneOption OnClickOk", "wait 2");
		SaveManager.saveStageRecord(3, new StagePlayRecord { rank = StagePlayRecord.Rank.A, totalScore = 45600 });
		SaveManager.addCoinCount(9999990);
		SaveManager.addCoinCount(20);
		SaveManager.saveSelectedStage("mapData4");
		SaveManager.saveSelectedStageNumber(4);
		SaveManager.savePlayedTutorialInWorld();
		SaveManager.saveCurrentCostume(KohaneModelSwitcher.Costume.Ouka);

		Restart();

		Assert.Contains("mixer Bgm -9.03", Lines);
		Assert.Equal(45600, SaveManager.loadStageRecord(3).totalScore);
		Assert.Equal(CoinDisplay.MaxValue, SaveManager.loadCoinCount());
		Assert.Equal("mapData4", SaveManager.loadSelectedStage());
		Assert.Equal(4, SaveManager.loadSelectedStageNumber());
		Assert.True(SaveManager.loadPlayedTutorialInWorld());
		Assert.Equal(KohaneModelSwitcher.Costume.Ouka, SaveManager.loadCurrentCostume());
	}

	[Fact]
	public void StageRecordRoundTripsWithRankSavedByName()
	{
		SaveManager.saveStageRecord(3, new StagePlayRecord { time = 83.25f, totalScore = 45600, combo = 12, life = 2, rank = StagePlayRecord.Rank.B });

		StagePlayRecord record = SaveManager.loadStageRecord(3);
		// The record is stored under the key `stage_record[3]`, and the rank is written as its
		// name "B" rather than as a number.
		Assert.Contains("\"rank\":\"B\"", PlayerPrefs.GetString("stage_record[3]"));
		Assert.Equal(new object[] { 83.25f, 45600, 12, 2, StagePlayRecord.Rank.B }, new object[] { record.time, record.totalScore, record.combo, record.life, record.rank });
		// A stage with no saved record loads with `Rank.None`.
		Assert.Equal(StagePlayRecord.Rank.None, SaveManager.loadStageRecord(4).rank);
	}

	[Theory]
	[InlineData(0f, -80f)]
	[InlineData(0.0001f, -80f)]
	[InlineData(0.5f, -9.03f)]
	[InlineData(1f, 0f)]
	public void ConvertDbMapsVolumeToDecibelsWithinItsBounds(float volume, float decibels)
	{
		Assert.Equal(decibels, Utility.ConvertDb(volume), 2);
	}

	[Fact]
	public void PictureNumberStopsAtItsCounterLimitAndFillsZerosWhenAsked()
	{
		PictureNumber filled = Make.Number("Filled", null, 4);
		// With the automatic limit turned off, the manual limit of 500 caps 777. Zero-fill then
		// pads the result to "0500".
		PictureNumber manual = Make.Number("Manual", null, 4).Set("isCounterStopValueAuto", false).Set("counterStopValue", 500);
		PictureNumber unfilled = Make.Number("Unfilled", null, 4, false);

		Assert.Equal("0042", Shown(filled, 42));
		// With the automatic limit, four digits cap at 9999, so 12345 shows as "9999".
		Assert.Equal("9999", Shown(filled, 12345));
		Assert.Equal("0500", Shown(manual, 777));
		Assert.Equal("42", Shown(unfilled, 42));
		Assert.Equal("0", Shown(unfilled, 0));
	}

	string Shown(PictureNumber number, int value)
	{
		number.SetValue(value);
		Run("show " + number.name);
		// Returns only the text after `number=` in the newest printed line.
		return Lines.Last().Split("number=")[1];
	}
}
