/*
 * Runs one stage as a state machine: standby, a pre-play phase until the player crosses the start
 * line, play, then goal or game over, with Continue going from game over back to play. Update
 * reads the joystick only in pre-play and play and hides it otherwise. On goal it totals the
 * score, picks a rank from thresholds set through SetRankNeedScores and SetRankAllowDeath, merges
 * the result with the saved best, saves it and sends an analytics event. Game over sends its own
 * event.
 */
using UnityEngine;
using System.Collections.Generic;
using Yuremono;

public class GameMain : MonoBehaviour {
	private GAME_STATE game_state_change;

	/* ダイアログ類 */
	public GoalDialog goalDialog;
	//ゴール画面
	public GameOverDialog gameover_board;

	public HoppingJoypad joystick;

	[SerializeField]
	private PlayerControl playerControl;

	//ダッシュボード系--------------------------------------------------
	[SerializeField]
	private TimeValue timeValue;

	[SerializeField]
	private MyLife life;

	[SerializeField]
	private CoinDisplay coinDisplay;

	public PositionBar positionBar;
	//ダッシュボード系--------------------------------------------------

	private bool isUsedContinue;

	[SerializeField]
	private Animator reachStartLineMessage;

	/// <summary>
	/// Counts continues for analytics; Continue stops counting at int.MaxValue instead of wrapping.
	/// </summary>
	private int countOfContinue = 0;

	private int currentStageNumber = 1;

	[SerializeField]
	private StagePanelRoot StagePanelRoot;

	/// <summary>
	/// Score needed for each rank. It must hold entries for D through S before Goal runs, because
	/// ScoreSum indexes every rank and a missing key throws KeyNotFoundException.
	/// </summary>
	private Dictionary<StagePlayRecord.Rank, long> rankNeedScore = new Dictionary<StagePlayRecord.Rank, long>();

	/// <summary>
	/// Whether each rank may still be given after the player has died at least once.
	/// </summary>
	private Dictionary<StagePlayRecord.Rank, bool> rankAllowDeath = new Dictionary<StagePlayRecord.Rank, bool>();

	void Awake()
	{
	}

	void Start ()
	{
		this.currentStageNumber = SaveManager.loadSelectedStageNumber ();

		isUsedContinue = false;

		Initialize ();
		
	}
	

	void Update ()
	{
		//基本行動パターン(ステート遷移)
		switch (game_state_change) {		
		case GAME_STATE.PLAYINGSTANDBY:
			joystick.Hide();
			break;
		case GAME_STATE.PRE_PLAY:
			joystick.AnywhereJoystick ();
			joystick.Move ();
			break;		
		case GAME_STATE.PLAYINGGAME:
			joystick.AnywhereJoystick ();
			joystick.Move ();
			break;
		case GAME_STATE.GAMEOVER:
			joystick.Hide();
			break;	
		case GAME_STATE.GOAL:
			joystick.Hide();
			break;
		}
	}


	void Initialize ()
	{
		this.game_state_change = GAME_STATE.PLAYINGSTANDBY;

		this.gameover_board.Hide();
	}

	void GameStandby ()
	{
		// Holding Space switches straight to play, without the player, timer and bar start-up done
		// in GameStart.
		if(Input.GetKey (KeyCode.Space)) {
			this.game_state_change = GAME_STATE.PLAYINGGAME;
		}
	}

	public void GamePreStart ()
	{
		this.game_state_change = GAME_STATE.PRE_PLAY;
		this.playerControl.StartPlayGame ();
		positionBar.Play();
	}

	public void OnTriggerEnterStartLine()
	{
		// Only the first crossing during pre-play starts the timer; later crossings during play
		// are ignored.
		if (this.game_state_change == GAME_STATE.PRE_PLAY) {
			this.GameStart ();
			this.reachStartLineMessage.Play("Show");
		}
	}

	private void GameStart ()
	{
		this.game_state_change = GAME_STATE.PLAYINGGAME;
		this.playerControl.StartPlayGame ();
		timeValue.StartGame();	
		positionBar.Play();
	}
	
	public void Goal()
	{
		this.game_state_change = GAME_STATE.GOAL;
		goalDialog.Show ();
		timeValue.Stop ();
		positionBar.Goal();
		// ScoreSum runs after the timer stops, so the leftTime and march_time it reads are final.
		ScoreSum ();


		// Optional components are notified only when present.
		var sceneHopping = this.GetComponent<SceneHopping>();
		if (sceneHopping != null) {
			sceneHopping.OnGoal();
		}


		if (this.StagePanelRoot != null) {
			this.StagePanelRoot.OnGoal();
		}
	}

	public void OnEnterGoalArea()
	{
		// Stops the clock on entering the goal area, before Goal itself runs.
		timeValue.Stop();
	}



	public void SceneReset ()
	{
		this.gameover_board.Hide ();
	}
	
	public void GameOver ()
	{
		this.game_state_change = GAME_STATE.GAMEOVER;
		this.gameover_board.Show ();
		this.playerControl.GameOver ();
		this.timeValue.Stop();
		this.SendAnalyticsDataAtGameOver(
			this.currentStageNumber,
			this.life.nokori_life,
			this.timeValue.march_time,
			this.playerControl.longestCombo,
			this.coinDisplay.coin,
			this.countOfContinue
			);
	}
	
	/// <summary>
	/// ポイント集計する
	/// </summary>
	void ScoreSum ()
	{
		//タイムによるスコア加点
		float left_time = this.timeValue.leftTime;
		// Remaining seconds are rounded before scoring: 12.6 s gives 13 × 500 = 6500 points.
		int time_score = (int)Mathf.Round(left_time) * 500;
		this.goalDialog.SetTime (left_time, time_score);

		//命によるスコア加点
		int left_hp = life.nokori_life;
		int hp_score = left_hp * 2000;
		this.goalDialog.SetLife (left_hp, hp_score);
		
		//コンボによるスコア加点
		int combo_max = playerControl.longestCombo;
		int combo_score = combo_max * 200;
		int mid_score = GameObject.FindObjectOfType<Score> ().now_score;
		this.goalDialog.SetCombo (combo_max, combo_score);

		int point = time_score;
		// Each addition is skipped if it would pass int.MaxValue; for example, 6500 for time +
		// 6000 for 3 lives + 2000 for a 10 combo + 5000 in-play score = 19500.
		point = (int.MaxValue - point) >= hp_score ? point + hp_score : point;
		point = (int.MaxValue - point) >= combo_score ? point + combo_score : point;
		point = (int.MaxValue - point) >= mid_score ? point + mid_score : point;
		
		this.goalDialog.SetTotalScore (point);

		// ゲームオーバー回数に応じたランクまで降下
		StagePlayRecord.Rank rank = StagePlayRecord.Rank.D;
		// Ranks are tested from D upward, and each passing test overwrites the last, so the
		// highest passing rank wins. A failed middle tier does not block higher ones: if a player
		// who died meets the A and B scores, and B forbids death while A allows it, the rank is A.
		if (point >= this.rankNeedScore[StagePlayRecord.Rank.D]) {
			if (this.rankAllowDeath [StagePlayRecord.Rank.D] || playerControl.CountOfDead() == 0U) {
				rank = StagePlayRecord.Rank.D;
			}
		}
		if (point >= this.rankNeedScore[StagePlayRecord.Rank.C]) {
			if (this.rankAllowDeath [StagePlayRecord.Rank.C] || playerControl.CountOfDead() == 0U) {
				rank = StagePlayRecord.Rank.C;
			}
		}
		if (point >= this.rankNeedScore[StagePlayRecord.Rank.B]) {
			if (this.rankAllowDeath [StagePlayRecord.Rank.B] || playerControl.CountOfDead() == 0U) {
				rank = StagePlayRecord.Rank.B;
			}
		}
		if (point >= this.rankNeedScore[StagePlayRecord.Rank.A]) {
			if (this.rankAllowDeath [StagePlayRecord.Rank.A] || playerControl.CountOfDead() == 0U) {
				rank = StagePlayRecord.Rank.A;
			}
		}
		// S also requires that no continue was used in this run.
		if (point >= this.rankNeedScore[StagePlayRecord.Rank.S] && !isUsedContinue) {
			if (this.rankAllowDeath [StagePlayRecord.Rank.S] || playerControl.CountOfDead() == 0U) {
				rank = StagePlayRecord.Rank.S;
			}
		}

		this.goalDialog.SetRank ( StagePlayRecord.Rank2String( rank ) );

		var record = new StagePlayRecord();
		record.combo = playerControl.longestCombo;
		record.life = left_hp;
		record.rank = rank;
		record.time = timeValue.march_time;
		record.totalScore = point;

		var prevRecord = SaveManager.loadStageRecord(this.currentStageNumber);
		// The new-record flag compares only total score with the saved record, before the fields
		// are merged.
		this.goalDialog.SetNewRecord(record.totalScore > prevRecord.totalScore);

		// Each field keeps its own best, so a saved record can mix values from different runs:
		// higher combo, life and score, higher rank enum value, and shorter time.
		record.combo = record.combo > prevRecord.combo ? record.combo : prevRecord.combo;
		record.life = record.life > prevRecord.life ? record.life : prevRecord.life;
		record.rank = record.rank > prevRecord.rank ? record.rank : prevRecord.rank;
		// A saved time of zero or less counts as no time yet, so the new time is taken.
		record.time = record.time < prevRecord.time || prevRecord.time <= 0 ? record.time : prevRecord.time;
		record.totalScore = record.totalScore > prevRecord.totalScore ? record.totalScore : prevRecord.totalScore;

		SaveManager.saveStageRecord(this.currentStageNumber, record);

		// Coins from this run are added to the saved coin total whether or not the record
		// improved.
		SaveManager.addCoinCount(coinDisplay.coin);

		// The hi score sent is the merged best, not this run's score.
		this.SendAnalyticsDataAtGoal(
			this.currentStageNumber,
			left_hp,
			this.timeValue.march_time,
			combo_max,
			point,
			coinDisplay.coin,
			(int)playerControl.CountOfDead(),
			this.countOfContinue,
			record.totalScore
			);
	}

	
	public void Continue ()
	{
		// Continue is accepted only from game over; in any other state it does nothing.
		if (this.game_state_change != GAME_STATE.GAMEOVER) {
			return;
		}

		//ゲームオーバー画面消す
		this.gameover_board.Hide ();
		this.game_state_change = GAME_STATE.PLAYINGGAME;
		//プレイヤー復活
		this.timeValue.Continue ();
		this.playerControl.Continue ();

		// Marks the run so that ScoreSum can no longer award S.
		this.isUsedContinue = true;

		if (this.countOfContinue < int.MaxValue) {
			++this.countOfContinue;
		}
	}

	/// <summary>
	/// Stores the caller's dictionary reference, so later changes the caller makes to it are seen
	/// here.
	/// </summary>
	public void SetRankNeedScores (Dictionary<StagePlayRecord.Rank, long>  rankNeedScore)
	{
		this.rankNeedScore = rankNeedScore;
	}

	public void SetRankAllowDeath (Dictionary<StagePlayRecord.Rank, bool>  rankAllowDeath)
	{
		this.rankAllowDeath = rankAllowDeath;
	}

	/// <summary>
	/// ゴールした時の解析情報を送信
	/// </summary>
	/// <param name="stageNumber">ステージ番号</param>
	/// <param name="leftoverLife">残機</param>
	/// <param name="elapsedTime">経過時間</param>
	/// <param name="longestCombo">最長コンボ</param>
	/// <param name="totalScore">総合点</param>
	/// <param name="gotCoin">獲得コイン</param>
	/// <param name="lostLife">失った命</param>
	/// <param name="continueCount">コンティニューした回数</param>
	private void SendAnalyticsDataAtGoal(int stageNumber, int leftoverLife, float elapsedTime, int longestCombo, int totalScore, int gotCoin, int lostLife, int continueCount, int hiScore)
	{
		// Event and key names form the reported data, so renaming any of them separates new
		// reports from old ones.
		string customEventName = "kohanechan.goal";
		Dictionary<string, object> eventValues = new Dictionary<string, object>();
		eventValues ["stage number"] = stageNumber;
		eventValues ["leftover life"] = leftoverLife;
		eventValues ["elapsed time"] = elapsedTime;
		eventValues ["longest combo"] = longestCombo;
		eventValues ["total score"] = totalScore;
		eventValues ["got coin"] = gotCoin;
		eventValues ["lost life"] = lostLife;
		eventValues ["continue count"] = continueCount;
		eventValues ["hi score"] = hiScore;
		UnityEngine.Analytics.Analytics.CustomEvent( customEventName, eventValues );
	}

	/// <summary>
	/// ゲームオーバーになった時の解析情報を送信
	/// </summary>
	/// <param name="stageNumber">ステージ番号</param>
	/// <param name="leftoverLife">残機</param>
	/// <param name="elapsedTime">経過時間</param>
	/// <param name="longestCombo">最長コンボ</param>
	/// <param name="gotCoin">獲得コイン</param>
	/// <param name="continueCount">コンティニューした回数</param>
	private void SendAnalyticsDataAtGameOver(int stageNumber, int leftoverLife, float elapsedTime, int longestCombo, int gotCoin, int continueCount)
	{
		string customEventName = "kohanechan.gameover";
		Dictionary<string, object> eventValues = new Dictionary<string, object>();
		eventValues ["stage number"] = stageNumber;
		eventValues ["leftover life"] = leftoverLife;
		eventValues ["elapsed time"] = elapsedTime;
		eventValues ["longest combo"] = longestCombo;
		eventValues ["got coin"] = gotCoin;
		eventValues ["continue count"] = continueCount;
		UnityEngine.Analytics.Analytics.CustomEvent( customEventName, eventValues );
	}
}
