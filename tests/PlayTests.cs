/*
 * Plays stages through touch, move and wait commands and the PlayTest helpers, then checks the
 * panels, the girl's state, printed animation and sound lines, saved records and analytics lines.
 * PlayRows builds small stages with the goal at z 0 and each earlier row two units further back,
 * so DropAt can land the girl on a chosen panel by its z. DriveToEnd holds a forward drag until an
 * analytics line reports the goal or a game over. The tests move from panel effects through falls,
 * game over and continue to the goal sequence, sharing, the next stage and pause.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

public class PlayTests : PlayTest
{
	[Fact]
	public void StageStartBuildsThePanelsOpensThePlayAndStartsTheTimerAtTheStartLine()
	{
		Play("mapData1", 1);

		Transform panels = Find<StagePanelRoot>("StagePanelRoot").transform;
		// mapData1 builds 26 rows of 3 panels, two units apart, from the start at z -50 to the
		// goal at 0.
		Assert.Equal(26 * 3, panels.childCount);
		Assert.Equal(-50f, panels.FindChild("PanelStart").position.z);
		Assert.Equal(0f, panels.FindChild("PanelGoal").position.z);
		Assert.Equal(PLAYER_STATE.PLAYINGGAME, Player.getState());
		TimeValue time = Find<TimeValue>("TimeValue");
		// The timer does not march until the girl reaches the start line.
		Assert.Equal(0f, time.march_time);

		// A touch brings up the joystick, and moving the touch from 300 to 420 on y is held as the
		// forward drag.
		Run("touch 500 300");
		Assert.NotNull(GameObject.Find("Joystick"));
		Run("move 500 420", "wait 2");

		Assert.Contains("anim ReachStartLineMessage Show", Lines);
		Assert.True(time.march_time > 0f);
		Assert.True(Player.transform.position.z > -45f);
		// The camera trails the girl by 1.5 to 2.5 units on z.
		Assert.InRange(Camera.main.transform.position.z - Player.transform.position.z, -2.5f, -1.5f);
		Run("show PositionBar");
		// Once she has moved, the position bar no longer shows 000.
		Assert.DoesNotContain("number=000", Lines.Last(l => l.Contains("PictureNumber")));
	}

	/// <summary>
	/// Each case lands the girl on one panel between start and goal and expects two lines from its
	/// effect; PanelArrowRandom names seArrow for both.
	/// </summary>
	[Theory]
	[InlineData("PanelJumpUp", "anim ef_jump_up_01 Play", "play sePowerUp")]
	[InlineData("PanelSpeedDown", "anim ef_speed_down_01 Play", "play sePowerDown")]
	[InlineData("PanelTimeUp", "anim TimeAddDisplay ShowUp", "anim ef_Time_up_01 Play")]
	[InlineData("PanelTimeDown", "anim TimeAddDisplay ShowDown", "play voicePanelNegative")]
	[InlineData("PanelLife", "play voiceLifeUp", "play seLifeUp")]
	[InlineData("PanelDokuro", "play voicePanelSkull", "anim Model Damage")]
	[InlineData("PanelCoin", "play seCoin", "anim Model Spin")]
	[InlineData("PanelArrowLeft", "play voiceArrow", "anim Model Leftflip")]
	[InlineData("PanelDoubleArrowUp", "anim DoubleArrowScreenEffect Show", "play voiceDash")]
	[InlineData("PanelBroom", "anim Model Warp", "play seBroom")]
	[InlineData("PanelIce", "play voiceIce", "anim IceBreakMesh Break=true")]
	[InlineData("PanelPitfall", "play se_pitfall_open", "anim PitfallOpenMesh Open")]
	[InlineData("PanelBlank", "anim Model Damage", "play seFall2")]
	[InlineData("PanelReturn", "anim Model Jump", "play seArrow")]
	[InlineData("PanelLevelUp", "anim Model Spin", "play sePowerUp")]
	[InlineData("PanelArrowRandom", "play seArrow", "play seArrow")]
	public void LandingOnAPanelDoesWhatItsKindSays(string panel, string seen, string heard)
	{
		PlayRows("PanelStart", panel, "PanelGoal");
		int before = Lines.Count;

		// In a three-row stage z -2 is the middle row, the panel under test; DropAt starts her 1.5
		// units above it with no velocity.
		DropAt(0f, -2f);

		Assert.Contains(seen, Since(before));
		Assert.Contains(heard, Since(before));
	}

	[Fact]
	public void AnOrdinaryHopGivesOneOfTheJumpVoices()
	{
		Play("mapData1", 1);
		Run("touch 500 300", "move 500 420", "wait 3");

		Assert.Contains(Lines, l => l.StartsWith("play voiceJump_"));
	}

	[Fact]
	public void RiddenPanelsTurnIntoFlowersThenFloorAndBreakingPanelsIntoBlanks()
	{
		PlayRows("PanelStart", "PanelJumpUp", "PanelIce", "PanelPitfall", "PanelGoal");
		Transform panels = Find<StagePanelRoot>("StagePanelRoot").transform;

		// After 0.6 s the ridden JumpUp has turned into a flower; the later drops give it time to
		// become floor.
		DropAt(0f, -6f, 0.6f);
		Assert.NotNull(panels.FindChild("PanelFlower(Clone)"));
		DropAt(0f, -4f);
		DropAt(0f, -2f);

		Assert.NotNull(panels.FindChild("PanelFloor(Clone)"));
		// Ice and pitfall each leave a blank panel behind, so two blanks replace them.
		Assert.Equal(2, panels.Cast<Transform>().Count(p => p.name == "PanelBlank(Clone)"));
		Assert.Null(panels.FindChild("PanelIce"));
		Assert.Null(panels.FindChild("PanelPitfall"));
	}

	[Fact]
	public void CombosAreShownAndScoredUntilFiveSecondsPassWithoutOneAndTheLongestIsSaved()
	{
		PlayRows("PanelStart", "PanelJumpUp", "PanelSpeedUp", "PanelFloor", "PanelGoal");

		// Two landings in a row make a combo of 2, scored at 200 each for 400.
		DropAt(0f, -6f);
		DropAt(0f, -4f);

		Assert.Contains("anim ChainingComboCount CountUp", Lines);
		Assert.Equal(2, Player.longestCombo);
		Assert.Equal(400, Find<Score>("Score").now_score);
		// Six seconds with no further combo reset the count and park the display at x 10000;
		// CountUp(0) leaves it parked.
		DropAt(0f, -2f, 6f);
		Assert.Equal(0, Player.currentCombo);
		Assert.Equal(10000f, Find<RectTransform>("ChainingComboCount").anchoredPosition.x);
		Find<ChainingComboCount>("ChainingComboCount").CountUp(0);
		Assert.Equal(10000f, Find<RectTransform>("ChainingComboCount").anchoredPosition.x);

		// Landing on the goal saves the run's longest combo as the record of stage 0, the number
		// PlayRows uses.
		DropAt(0f, 0f, 6f);
		Assert.Equal(2, SaveManager.loadStageRecord(0).combo);
	}

	/// <summary>
	/// Drops at x 10 miss every panel, so each of the three falls costs one of the three lives, and
	/// the third ends the game.
	/// </summary>
	void FallUntilGameOver()
	{
		PlayRows("PanelStart", "PanelFloor", "PanelGoal");
		Find<TimeValue>("TimeValue").time_limit = 20f;
		for (int i = 0; i < 3; ++i) DropAt(10f, -2f, 4.5f);
	}

	[Fact]
	public void FallingLosesALifeAndRespawnsThenTheLastFallEndsTheGame()
	{
		PlayRows("PanelStart", "PanelFloor", "PanelGoal");
		DropAt(0f, -2f);
		// The 3.5 s wait lets the fall cost a life and the girl come back at z -2, above the
		// floor.
		DropAt(10f, -2f, 3.5f);

		Assert.Equal(2, Find<MyLife>("MyLife").nokori_life);
		Assert.Equal(-2f, Player.transform.position.z);
		Assert.True(Player.transform.position.y > -1f);

		DropAt(10f, -2f, 4.5f);
		DropAt(10f, -2f, 4.5f);

		// The third fall takes the last life: the girl is deactivated, the game-over dialog opens
		// with the fall voice, and ContinueButton is shown.
		Assert.False(Player.gameObject.activeSelf);
		Assert.Contains("anim GameOverDialog In", Lines);
		Assert.Contains("play voiceGameOverByFall", Lines);
		Assert.True(GameObject.Find("ContinueButton").activeSelf);
		// The game-over analytics report stage 0, the PlayRows stage, and no lives left.
		Assert.Contains(Lines, l => l.StartsWith("analytics kohanechan.gameover {\"stage number\":0,\"leftover life\":0,"));
	}

	[Fact]
	public void TimeUpEndsTheGameAtTheNextLandingWithItsVoicesAndNoContinueOffline()
	{
		Play("mapData1", 1);
		// A one-second limit runs out before the goal, and with no network ContinueButton stays
		// hidden.
		Find<TimeValue>("TimeValue").time_limit = 1f;
		Engine.Reachability = NetworkReachability.NotReachable;
		DriveToEnd();
		Run("wait 3");

		Assert.Equal(PlayerControl.CauseOfDeath.TimeUp, Player.causeOfDeath);
		Assert.Contains("analytics kohanechan.gameover", Lines.Last(l => l.StartsWith("analytics")));
		int sorry = Lines.IndexOf("play voiceGameOverKohaneSorry");
		// IndexOf gives -1 for a missing line, so sorry > 0 also requires that the sorry voice was
		// printed, and the time-up voice must come after it.
		Assert.True(sorry > 0 && Lines.IndexOf("play voiceGameOverByTimeUp") > sorry);
		Assert.False(Engine.Objects.First(o => o.name == "ContinueButton").activeSelf);
	}

	[Fact]
	public void ASkullThatTakesTheLastLifeEndsTheGameWithTheSkullVoice()
	{
		PlayRows("PanelStart", "PanelDokuro", "PanelGoal");
		// With one life left, the skull's damage takes the last one.
		Find<MyLife>("MyLife").nokori_life = 1;
		DropAt(0f, -2f, 5f);

		Assert.Contains("anim GameOverDialog In", Lines);
		Assert.Contains("play voiceGameOverBySkullPanel", Lines);
		Assert.DoesNotContain("play voiceGameOverByTimeUp", Lines);
	}

	[Fact]
	public void ContinueWatchesTheAdAndResumesWithOneLifeAndFiftySeconds()
	{
		FallUntilGameOver();
		// The old model is kept to check below that continue destroys it; the destroyed object
		// compares equal to null.
		GameObject oldModel = Player.transform.FindChild("Model").gameObject;

		// Continue plays a rewarded ad, then brings the girl back with one life and the timer
		// topped up to 50 s, less the little time that has passed.
		Run("send GameMain OnClickContinueButton", "wait 1");

		Assert.Contains("ad rewardedVideo Finished", Lines);
		Assert.True(Player.gameObject.activeSelf);
		Assert.Equal(1, Find<MyLife>("MyLife").nokori_life);
		Assert.InRange(Find<TimeValue>("TimeValue").leftTime, 48.9f, 50f);
		Assert.True(oldModel == null);
		Assert.NotNull(Player.transform.FindChild("Model"));
		DriveToEnd();
		// The goal analytics after this continue count one continue.
		Assert.Contains(Lines, l => l.StartsWith("analytics kohanechan.goal") && l.Contains("\"continue count\":1"));
	}

	[Fact]
	public void GoalScoresRanksSavesTheRecordAndCoinsAndRunsTheDialogSequence()
	{
		SaveManager.saveCoinCount(5);
		Play("mapData1", 1);
		DriveToEnd();
		Run("wait 6");

		var goal = Find<GoalDialog>("GoalDialog");
		// Rounded seconds × 500, three lives × 2000, longest combo × 200 and the play score; S
		// needs 130000 on this stage, otherwise A is expected.
		int total = (int)Mathf.Round(Find<TimeValue>("TimeValue").leftTime) * 500 + 3 * 2000 + Player.longestCombo * 200 + Find<Score>("Score").now_score;
		StagePlayRecord record = SaveManager.loadStageRecord(1);
		Assert.Equal(total, record.totalScore);
		Assert.Equal(total >= 130000 ? StagePlayRecord.Rank.S : StagePlayRecord.Rank.A, record.rank);
		// The run's coins are added to the 5 saved before it.
		Assert.Equal(5 + Find<CoinDisplay>("CoinDisplay").coin, SaveManager.loadCoinCount());
		Assert.Contains(Lines, l => l.StartsWith("analytics kohanechan.goal {\"stage number\":1,\"leftover life\":3,") && l.EndsWith("\"hi score\":" + total + "}"));
		string[] sequence = { "anim GoalDialog Open", "anim Model Goal", "anim GoalDialog ShowScoreBoard", "play se_show_score", "anim NewRecordBadge In" };
		// Distinct keeps each line's first appearance, so the five lines must first appear in this
		// order.
		Assert.Equal(sequence, Lines.Where(sequence.Contains).Distinct());
		Assert.True(goal.nextStageButton.activeSelf);
		// After the goal, every panel under the root reports the GOAL kind.
		Assert.All(Find<StagePanelRoot>("StagePanelRoot").GetComponentsInChildren<Panel>(), p => Assert.Equal(Panel.KIND.GOAL, p.GetKind()));
		Assert.Null(GameObject.Find("PauseDialog"));
		Assert.Null(GameObject.Find("GameOverDialog"));
	}

	[Fact]
	public void AfterTheGoalShareTheResultToggleAndNextStageWork()
	{
		Play("mapData1", 1);
		DriveToEnd();
		// Share writes a screenshot to image.png and prints a share line ending in its path; the
		// first toggle click hides the score board at 10000, 10000 and the second shows it at
		// zero.
		Run("wait 5", "send GameMain OnClickShareButton", "wait 1", "send GoalDialogShowToggle OnClick");

		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "image.png")));
		Assert.Contains(Lines, l => l.StartsWith("share ステージ 1 クリア！") && l.EndsWith(" " + Path.Combine(Application.persistentDataPath, "image.png")));
		Assert.Equal(new Vector2(10000f, 10000f), Find<RectTransform>("GoalScoreBoard").anchoredPosition);
		Run("send GoalDialogShowToggle OnClick");
		Assert.Equal(Vector2.zero, Find<RectTransform>("GoalScoreBoard").anchoredPosition);

		// Next stage saves mapData2 as stage 2 and loads the play scene again; that stage's start
		// row lies at z -54.
		Run("send GameMain OnClickNextStageButton", "wait 4");
		Assert.Equal("mapData2", SaveManager.loadSelectedStage());
		Assert.Equal(2, SaveManager.loadSelectedStageNumber());
		Assert.Equal(2, Lines.Count(l => l == "scene ScenePlayingGame"));
		Assert.Equal(-54f, Find<StagePanelRoot>("StagePanelRoot").transform.FindChild("PanelStart").position.z);
	}

	[Fact]
	public void PauseStopsTimeAndItsButtonsResumeRetryOrLeave()
	{
		Play("mapData1", 1);
		Run("send GameMain OnClickGamePauseButton");
		// Pause sets the time scale to 0 and brings the dialog on screen; continue restores 1 and
		// moves the dialog away.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Vector2.zero, Find<RectTransform>("PauseDialog").anchoredPosition);

		Run("send PauseDialog OnClickContinueButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(Vector2.zero, Find<RectTransform>("PauseDialog").anchoredPosition);

		// Retry loads the play scene again, which gives its second load line.
		Run("send GameMain OnClickGamePauseButton", "send PauseDialog OnClickRetryButton", "wait 4");
		Assert.Equal(2, Lines.Count(l => l == "scene ScenePlayingGame"));
		Run("send GameMain OnClickGamePauseButton", "send PauseDialog OnClickReturnWorldButton", "wait 2");
		Assert.Equal("scene SceneWorld", Lines.Last(l => l.StartsWith("scene")));
		// Leaving for the world from pause restores the time scale.
		Assert.Equal(1f, Time.timeScale);
	}
}
