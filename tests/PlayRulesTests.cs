/*
 * Tests the scoring and play rules of GameMain and the play HUD by setting fields on live objects
 * after Play has started a stage, instead of playing the stage out. GoalWith fixes the rank
 * thresholds and death permissions, can run a game over and a continue, sets the deaths, lives and
 * time, then calls Goal and reads back the saved record. The other tests call the timer, the
 * lotteries, the combo score, the coin count and the lives directly with chosen inputs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;
using Rank = StagePlayRecord.Rank;

public class PlayRulesTests : PlayTest
{
	/// <summary>Reaches the goal of stage 1 with the given time left and no lives, against S 40000 to D 0.</summary>
	StagePlayRecord GoalWith(float leftTime, uint deaths = 0, bool continued = false, string allowDeath = "fffff")
	{
		Play("mapData1", 1);
		var main = Find<GameMain>("GameMain");
		var ranks = new[] { Rank.S, Rank.A, Rank.B, Rank.C, Rank.D };
		// With S to D counting 5 down to 1, the thresholds are S 40000, A 30000, B 20000, C 10000
		// and D 0.
		main.SetRankNeedScores(ranks.ToDictionary(r => r, r => 10000L * ((int)r - 1)));
		// Rank2String gives the letter whose place in SABCD picks a character of allowDeath; t
		// lets that rank be reached with deaths.
		main.SetRankAllowDeath(ranks.ToDictionary(r => r, r => allowDeath["SABCD".IndexOf(StagePlayRecord.Rank2String(r))] == 't'));
		if (continued)
		{
			main.GameOver();
			main.Continue();
		}
		Player.Set("countOfDead", deaths);
		Find<MyLife>("MyLife").nokori_life = 0;
		var time = Find<TimeValue>("TimeValue");
		time.Stop();
		time.leftTime = leftTime;
		time.march_time = 30f;
		main.Goal();
		return SaveManager.loadStageRecord(1);
	}

	/// <summary>
	/// With no lives, combo or play score, the total is the rounded time × 500. 80 s gives 40000
	/// for S, but with one death and only B to D allowing it, B. 60 s gives 30000, and A allows the
	/// death. 10 s gives 5000, which only D meets.
	/// </summary>
	[Theory]
	[InlineData(80f, 0u, "fffff", Rank.S)]
	[InlineData(80f, 1u, "ffttt", Rank.B)]
	[InlineData(60f, 1u, "ftftt", Rank.A)]
	[InlineData(10f, 1u, "fffff", Rank.D)]
	public void RankIsTheHighestTierWhoseScoreIsMetAndWhoseDeathRuleAllows(float leftTime, uint deaths, string allowDeath, Rank rank)
	{
		Assert.Equal(rank, GoalWith(leftTime, deaths, false, allowDeath).rank);
	}

	[Fact]
	public void NoSAfterAContinue()
	{
		// A continue bars S even when 40000 meets its score, so the rank falls to A.
		Assert.Equal(Rank.A, GoalWith(80f, 0, true).rank);
	}

	[Fact]
	public void TotalAddsRoundedTimeLivesLongestComboAndPlayScore()
	{
		Play("mapData1", 1);
		typeof(PlayerControl).GetProperty("longestCombo").SetValue(Player, 10);
		Find<Score>("Score").now_score = 5000;
		var time = Find<TimeValue>("TimeValue");
		time.Stop();
		time.leftTime = 12.6f;
		Find<GameMain>("GameMain").Goal();

		// 12.6 s rounds to 13 × 500 = 6500, the three starting lives add 3 × 2000, combo 10 × 200
		// adds 2000, and the play score adds 5000.
		Assert.Equal(6500 + 3 * 2000 + 2000 + 5000, SaveManager.loadStageRecord(1).totalScore);
	}

	[Fact]
	public void TheSavedRecordKeepsTheBestOfEachFieldAndTakesATimeOverNone()
	{
		// The stored record beats this run in every field except time, where 0 stands for no time.
		SaveManager.saveStageRecord(1, new StagePlayRecord { time = 0f, totalScore = 999999, combo = 50, life = 1, rank = Rank.A });
		GoalWith(10f);
		StagePlayRecord merged = SaveManager.loadStageRecord(1);
		Assert.Equal(999999, merged.totalScore);
		Assert.Equal(50, merged.combo);
		Assert.Equal(1, merged.life);
		Assert.Equal(Rank.A, merged.rank);
		// This run's march time of 30 s replaces the stored 0.
		Assert.Equal(30f, merged.time);
		Run("wait 4");
		// Taking a time over none does not bring up the new-record badge.
		Assert.DoesNotContain("anim NewRecordBadge In", Lines);

		// A stored 0.01 s is kept against this run's 30 s, so the smaller time counts as the
		// better one.
		SaveManager.saveStageRecord(1, new StagePlayRecord { time = 0.01f });
		GoalWith(10f);
		Assert.Equal(0.01f, SaveManager.loadStageRecord(1).time);
	}

	[Fact]
	public void CoinsOfARunStopAtTheirMaximum()
	{
		Play("mapData1", 1);
		var coins = Find<CoinDisplay>("CoinDisplay");
		coins.AddCoin(CoinDisplay.MaxValue - 1);
		// Adding 5 to one below MaxValue stops at MaxValue.
		coins.AddCoin(5);
		Assert.Equal(CoinDisplay.MaxValue, coins.coin);
	}

	/// <summary>
	/// Continue raises the time left to 50 when it is lower: 10 and -60 both become 50, and 70
	/// stays. The ShowUp line is expected once, twice and not at all in those three cases.
	/// </summary>
	[Theory]
	[InlineData(10f, 1)]
	[InlineData(-60f, 2)]
	[InlineData(70f, 0)]
	public void ContinueTopsTheTimerUpToFiftySeconds(float left, int shown)
	{
		Play("mapData1", 1);
		var time = Find<TimeValue>("TimeValue");
		time.time_limit = left;
		Run("wait 0.1");
		int before = Lines.Count;

		time.Continue();
		// One engine step follows so that the continue has its effect before leftTime and the
		// printed lines are read.
		Engine.Step();

		Assert.Equal(System.Math.Max(left, 50f), time.leftTime, 0);
		Assert.Equal(shown, Since(before).Count(l => l == "anim TimeAddDisplay ShowUp"));
	}

	[Fact]
	public void LotteriesWalkTheirProbabilitiesToTheFirstThatHolds()
	{
		PlayRows("PanelStart", "PanelCoin", "PanelTimeUp", "PanelTimeDown", "PanelGoal");
		var coin = Object.FindObjectOfType<PanelCoin>();
		// The entries are tried in order until one holds; 0 never holds and 1 always does, so the
		// second entry wins, giving 5 coins and 50 points.
		coin.gettableCoinCountProbability = new[] { 0f, 1f, 0f };
		coin.OnRidden(Player.gameObject);
		Assert.Equal(5, Find<CoinDisplay>("CoinDisplay").coin);
		Assert.Equal(50, Find<Score>("Score").now_score);

		var time = Find<TimeValue>("TimeValue");
		// TimeUp's third entry adds 20 s and TimeDown's second takes 10 s away, starting from the
		// 256 s this stage begins with.
		Object.FindObjectOfType<PanelTimeUp>().addTimeProbability = new[] { 0f, 0f, 1f };
		Object.FindObjectOfType<PanelTimeUp>().OnRidden(Player.gameObject);
		Object.FindObjectOfType<PanelTimeDown>().addTimeProbability = new[] { 0.0f, 1f, 0f };
		Object.FindObjectOfType<PanelTimeDown>().OnRidden(Player.gameObject);
		Run("wait 0.1");
		Assert.Equal(256f + 20f - 10f, time.leftTime);
	}

	[Fact]
	public void ComboScoresGrowByTierAndStopAtTheMaximum()
	{
		Play("mapData1", 1);
		var score = Find<Score>("Score");
		// Gains per call for these combo counts: 0 adds nothing, 1 and 10 add 200, 11 adds 400, 50
		// adds 1000, 51 adds 2000, 100 adds 20000 and 101 adds 50000, so the tier changes after
		// 10, 50 and 100.
		int[] added = new[] { 0, 1, 10, 11, 50, 51, 100, 101 }.Select(combo =>
		{
			int before = score.now_score;
			score.AdjustScore(combo);
			return score.now_score - before;
		}).ToArray();

		Assert.Equal(new[] { 0, 200, 200, 400, 1000, 2000, 20000, 50000 }, added);
		// A coin gain of int.MaxValue is held at the score ceiling of 999999999.
		score.AddScorePointByCoin(int.MaxValue);
		Assert.Equal(999999999, score.now_score);
	}

	[Fact]
	public void LivesStayBetweenNoneAndFiveAndAContinueGivesOneOnlyWhenNoneAreLeft()
	{
		Play("mapData1", 1);
		var life = Find<MyLife>("MyLife");
		// From the three starting lives, three more stop at five, and one fewer icon than that
		// shows.
		for (int i = 0; i < 3; ++i) life.PlusLife();
		Assert.Equal(5, life.nokori_life);
		Assert.Equal(4, life.life_image.Count(icon => icon.activeSelf));
		// Six losses from five stop at zero instead of going below it.
		for (int i = 0; i < 6; ++i) life.LostLife();
		Assert.True(life.IsZero());
		// The first continue gives a life because none are left; the second finds one and adds
		// nothing.
		life.Continue();
		life.Continue();
		Assert.Equal(1, life.nokori_life);
	}
}
