using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Yuremono;

public static partial class Scenes
{
	static void RegisterPlay()
	{
		Engine.RegisterScene("ScenePlayingGame", Play);
	}

	static void Play()
	{
		Make.LoadingCanvas();
		AudioSource bgm = Make.Node("Bgm").Audio("bgm_stage");
		bgm.volume = 0.3f;
		bgm.playOnAwake = true;
		GameObject camera = Make.Node("Main Camera", null, false);
		camera.tag = "MainCamera";
		camera.Add<Camera>();
		Make.Node("WithCamera", null, false).Add<WithCamera>().mainCamera = camera;
		var stagePanelRoot = Make.Node("StagePanelRoot", null, false).Add<StagePanelRoot>();

		// The dashboard.
		var score = Make.Number("Score", null, 9, false).gameObject.Add<Score>();
		var coinDisplay = Make.Number("CoinDisplay", null, 7, false).gameObject.Add<CoinDisplay>();
		var life = Make.Node("MyLife").Add<MyLife>();
		life.life_image = Enumerable.Range(1, MyLife.life_max).Select(i => Make.Node("LifeIcon" + i, life.transform)).ToArray();
		GameObject positionBar = Make.Node("PositionBar");
		Make.Number("PictureNumber", positionBar.transform, 3, false);
		Make.Node("PlayerSymbol", positionBar.transform).Image("player_symbol");
		GameObject combo = Make.Number("ChainingComboCount", null, 3, false).gameObject;
		combo.Animator();
		combo.Add<ChainingComboCount>();
		GameObject playingUi = Make.Node("PlayingUi");
		playingUi.Animator();
		GameObject timeAdd = Make.Node("TimeAddDisplay");
		timeAdd.Animator();
		var timeAddDisplay = timeAdd.Add<TimeAddDisplay>().Placeholders();
		timeAddDisplay.sign = Make.Node("Sign", timeAdd.transform).Image();
		timeAddDisplay.number = Make.Number("Number", timeAdd.transform, 3, false);
		var timeValue = Make.Node("TimeValue").Add<TimeValue>();
		timeValue.time_value_second = Make.Number("Second", timeValue.transform, 3, false);
		timeValue.time_value_third = Make.Number("Third", timeValue.transform, 1);
		timeValue.timeAddDisplay = timeAddDisplay;

		// The girl: her body, voice, model, effects and the hop beside her.
		GameObject kohane = Make.Node("Kohane", null, false).At(0f, 3f, 0f);
		kohane.Add<Rigidbody>().mass = 35f;
		var box = kohane.Add<BoxCollider>();
		box.size = new Vector3(0.5f, 1f, 0.5f);
		box.center = new Vector3(0f, 0.5f, 0f);
		kohane.Audio();
		kohane.Add<KohaneVoiceManager>().Placeholders();
		kohane.Add<KohaneModelSwitcher>().costumes = new[] { "Bouken", "Shifuku", "Witch", "Ouka" }.Select(Costume).ToArray();
		GameObject speaker = Make.Node("KohaneSeSpeaker", kohane.transform, false);
		speaker.Audio();
		speaker.Add<KohaneSeSpeaker>().Placeholders();
		GameObject hop = Make.Node("HopControl", kohane.transform, false);
		Make.Node("hop", hop.transform, false).Animator();
		hop.Add<HopControl>();
		GameObject effects = Make.Node("Effects", kohane.transform, false);
		foreach (string name in new[] { "ef_speed_up_01", "ef_jump_up_01", "ef_Time_up_01", "ef_speed_down_01", "ef_Jump_down_01", "ef_Time_down_01", "ef_float_par_01", "ef_Fastfwd_01" })
		{
			Make.Node(name, effects.transform, false).Add<ParticleSystem>();
		}
		GameObject screenEffect = Make.Node("DoubleArrowScreenEffect");
		effects.Add<KohaneEffectController>().Set("doubleArrowScreenEffect", screenEffect.Animator());
		var player = kohane.Add<PlayerControl>();
		player.timeValue = timeValue;
		player.playingUi = playingUi.Add<PlayingUi>();
		player.Set("score", score).Set("coinDisplay", coinDisplay).Set("effect", effects.GetComponent<KohaneEffectController>());
		timeValue.playerControl = player;

		// The dialogs.
		var goalDialog = GoalDialog(player, bgm);
		GameObject gameOver = Make.Node("GameOverDialog");
		gameOver.Audio();
		gameOver.Animator("In", 1f, "CallGameOverVoice", "In", 1.5f, "ShowButtonsByNetworkState");
		GameObject continueButton = Make.Node("ContinueButton", gameOver.transform);
		continueButton.Add<Button>();
		Make.Node("ReturnWorldButton", gameOver.transform).Add<Button>();
		var gameOverDialog = gameOver.Add<GameOverDialog>().Placeholders().Set("buttonContinue", continueButton).Set("kohane", player);
		var pauseDialog = Make.Node("PauseDialog").At(0f, 1136f).Add<PauseDialog>();
		GameObject pauseButton = Make.Node("PauseButton");
		pauseButton.Add<Button>();
		GameObject shareButton = Make.Node("ShareButton");
		shareButton.Add<Button>();
		GameObject stageOpen = Make.Node("StageOpenDialog");
		Make.Node("StageOpenDialogCore", stageOpen.transform).Image();
		Make.Node("StageOpenVoice", stageOpen.transform).Audio("voice_stage_open");
		Make.Node("StageOpenVoiceRes", stageOpen.transform).Audio("voice_stage_open_res");
		var stageOpenDialog = stageOpen.Add<StageOpenDialog>();
		GameObject startLineMessage = Make.Node("ReachStartLineMessage");
		startLineMessage.Image("start_line_message");

		// The joystick and the stage's own objects.
		GameObject main = Make.Node("GameMain");
		var joypad = main.Add<HoppingJoypad>();
		joypad.joystick = Make.Node("Joystick");
		joypad.joystick.Image("joystick");
		joypad.joystick_back = Make.Node("JoystickBack");
		joypad.joystick_back.Image("joystick_back");
		var gameMain = main.Add<GameMain>();
		gameMain.goalDialog = goalDialog;
		gameMain.gameover_board = gameOverDialog;
		gameMain.joystick = joypad;
		gameMain.positionBar = positionBar.Add<PositionBar>();
		gameMain.Set("playerControl", player).Set("timeValue", timeValue).Set("life", life).Set("coinDisplay", coinDisplay)
			.Set("reachStartLineMessage", startLineMessage.Animator()).Set("StagePanelRoot", stagePanelRoot);
		var sceneHopping = main.Add<SceneHopping>();
		sceneHopping.pauseDialog = pauseDialog;
		sceneHopping.Set("shareButton", shareButton).Set("gameoverDialog", gameOver).Set("pauseButton", pauseButton);
		main.Add<StageLoader>()
			.Set("prefabPanels", PanelPrefabs())
			.Set("stagePanelRoot", stagePanelRoot.transform)
			.Set("gameMain", gameMain)
			.Set("playerControl", player)
			.Set("stageOpenDialog", stageOpenDialog);
	}

	/// <summary>A costume's model: it shows which costume it is, and sways its hair on a small spring-bone chain.</summary>
	static GameObject Costume(string costume)
	{
		GameObject model = Make.Node("Kohane" + costume, null, false);
		model.Animator();
		Make.Node("costume_" + costume.ToLowerInvariant(), model.transform, false).Add<SkinnedMeshRenderer>().material = new Material(new Shader("Toon/Lit Outline"));
		GameObject hair = Make.Node("Hair", model.transform, false).At(0f, 1.2f, 0f);
		GameObject tip = Make.Node("HairTip", hair.transform, false).At(-0.3f, 0f, 0f);
		hair.Add<YureBone>().child = tip.transform;
		model.Add<YureManager>();
		return Make.Prefab(model);
	}

	static GoalDialog GoalDialog(PlayerControl player, AudioSource bgm)
	{
		GameObject dialog = Make.Node("GoalDialog");
		dialog.Audio("jingle_goal");
		dialog.Animator(
			"Open", 1.5f, "FinishGoalCall",
			"ShowScoreBoard", 0.3f, "FadeInLifePoint",
			"ShowScoreBoard", 0.3f, "PlaySeShowScore",
			"ShowScoreBoard", 0.6f, "FadeInTimePoint",
			"ShowScoreBoard", 0.9f, "FadeInComboPoint",
			"ShowScoreBoard", 1.2f, "ShowStageNumber",
			"ShowScoreBoard", 1.5f, "DownBgmVolume",
			"ShowScoreBoard", 1.6f, "PlaySeShowRank",
			"ShowScoreBoard", 1.9f, "ShowNewRecordBadge",
			"ShowScoreBoard", 2.2f, "ShowNextStageButton",
			"ShowScoreBoard", 3f, "RecoverBgmVolume");
		Make.Node("GoalCall", dialog.transform).Image("goal_call");
		Transform board = Make.Node("GoalScoreBoard", dialog.transform).transform;
		Transform lifeRow = Make.Node("Life", board).transform, timeRow = Make.Node("Time", board).transform, comboRow = Make.Node("Combo", board).transform;
		var goal = dialog.Add<GoalDialog>().Placeholders();
		goal.kohane = player;
		goal.lifeDisplay = Make.Number("LifeCount", lifeRow, 1);
		goal.lifeScoreDisplay = Make.Number("LifePoint", lifeRow, 5, false);
		goal.timeSecondDisplay = Make.Number("PointSecond", timeRow, 3, false);
		goal.timeThirdDisplay = Make.Number("PointThird", timeRow, 1);
		goal.timeScoreDisplay = Make.Number("TimeScore", timeRow, 6, false);
		goal.comboDisplay = Make.Number("ComboCount", comboRow, 3, false);
		goal.comboScoreDisplay = Make.Number("ComboPoint", comboRow, 6, false);
		goal.totalScoreDisplay = Make.Number("TotalScore", board, 9, false);
		foreach (PictureNumber faded in new[] { goal.lifeScoreDisplay, goal.timeSecondDisplay, goal.timeThirdDisplay, goal.comboScoreDisplay }) faded.gameObject.Add<SpriteFader>();
		goal.rankDisplay = Make.Node("Rank", board).Image();
		GameObject stageNumber = Make.Node("StageNumberBoard", board);
		stageNumber.Add<SpriteFader>();
		GameObject oneDigits = Make.Node("OneDigits", stageNumber.transform), twoDigits = Make.Node("TwoDigits", stageNumber.transform);
		stageNumber.Add<GoalStageNumberBoard>()
			.Set("oneDigits", oneDigits).Set("twoDigits", twoDigits)
			.Set("numberSprites", Enumerable.Range(0, 10).Select(i => Make.Sprite(i.ToString())).ToArray())
			.Set("oneDigitsD1", Make.Node("D1", oneDigits.transform).Image())
			.Set("twoDigitsD1", Make.Node("D1", twoDigits.transform).Image())
			.Set("twoDigitsD10", Make.Node("D10", twoDigits.transform).Image());
		goal.nextStageButton = Make.Node("NextStageButton", dialog.transform);
		goal.nextStageButton.Add<Button>();
		goal.nextStageButton.SetActive(false);
		GameObject badge = Make.Node("NewRecordBadge", dialog.transform);
		badge.SetActive(false);
		goal.Set("newRecordBadge", badge.Animator())
			.Set("sePlayerShowScore", Make.Node("SeShowScore", dialog.transform).Audio("se_show_score"))
			.Set("sePlayerShowRank", Make.Node("SeShowRank", dialog.transform).Audio("se_show_rank"))
			.Set("sePlayerShowRankS", Make.Node("SeShowRankS", dialog.transform).Audio("se_show_rank_s"))
			.Set("sceneBgm", bgm);
		GameObject toggle = Make.Node("GoalDialogShowToggle");
		toggle.Add<Button>();
		toggle.Add<GoalDialogShowToggle>().Set("togglableObjects", new[] { (RectTransform)board, (RectTransform)goal.nextStageButton.transform });
		return goal;
	}

	/// <summary>One prefab a panel class, named as the map data names it.</summary>
	static GameObject[] PanelPrefabs()
	{
		var particle = Effect("ef_panel_01");
		GameObject floor = Panel<PanelFloor>("PanelFloor");
		var flowers = new[] { "red", "blue", "yellow", "pink" }.Select(color =>
		{
			GameObject flower = Panel<PanelFlower>("PanelFlower", "flower_" + color);
			flower.GetComponent<PanelFlower>().Set("panelOfAfterFlowering", floor.GetComponent<PanelFloor>());
			return flower;
		}).ToArray();
		GameObject blank = Panel<PanelBlank>("PanelBlank", null);
		GameObject start = Panel<PanelStart>("PanelStart");
		var startLine = Make.Node("StartLine", start.transform, false).At(0f, 1f, 1.1f).Add<BoxCollider>();
		startLine.size = new Vector3(2f, 4f, 0.2f);
		startLine.gameObject.Add<StartLine>();
		GameObject goal = Panel<PanelGoal>("PanelGoal");
		goal.tag = "Goal";
		var goalCollider = goal.GetComponent<BoxCollider>();
		// Up to 1.6, just above the height the girl floats at after reaching the goal, so that she
		// lands on it there and gets out of it when she hops.
		goalCollider.size = new Vector3(2f, 2.6f, 2f);
		goalCollider.center = new Vector3(0f, 0.3f, 0f);
		GameObject area = Make.Node("GoalArea", goal.transform, false);
		area.tag = "Finish";
		var areaCollider = area.Add<BoxCollider>();
		areaCollider.size = new Vector3(2f, 20f, 1.5f);
		areaCollider.center = new Vector3(0f, 10f, 0f);

		var panels = new List<GameObject> { floor, flowers[0], blank, start, goal,
			Panel<PanelJumpUp>("PanelJumpUp"), Panel<PanelJumpDown>("PanelJumpDown"), Panel<PanelSpeedUp>("PanelSpeedUp"),
			Panel<PanelSpeedDown>("PanelSpeedDown"), Panel<PanelArrowUp>("PanelArrowUp"), Panel<PanelArrowDown>("PanelArrowDown"),
			Panel<PanelArrowLeft>("PanelArrowLeft"), Panel<PanelArrowRight>("PanelArrowRight"), Panel<PanelLeftMove>("PanelLeftMove"),
			Panel<PanelDoubleArrowUp>("PanelDoubleArrowUp"), Panel<PanelLife>("PanelLife"), Panel<PanelDokuro>("PanelDokuro"),
			Panel<PanelLevelUp>("PanelLevelUp"), Panel<PanelBroom>("PanelBroom"), Panel<PanelReturn>("PanelReturn") };
		GameObject random = Panel<PanelArrowRandom>("PanelArrowRandom");
		random.GetComponent<PanelArrowRandom>().Set("prefabParticleForward", Effect("ef_arrow_forward")).Set("prefabParticleBack", Effect("ef_arrow_back"))
			.Set("prefabParticleLeft", Effect("ef_arrow_left")).Set("prefabParticleRight", Effect("ef_arrow_right"));
		GameObject popUpCoin = Make.Node("PopUpCoin", null, false);
		popUpCoin.Add<RotateAnimation>().rotateSpeed = new Vector3(0f, 10f, 0f);
		var coin = Panel<PanelCoin>("PanelCoin").GetComponent<PanelCoin>();
		coin.prefabPopUpCoin = Make.Prefab(popUpCoin);
		coin.gettableCoinCount = new[] { 1, 5, 10 };
		coin.gettableCoinCountProbability = new[] { 0.6f, 0.3f, 0.1f };
		var timeUp = Panel<PanelTimeUp>("PanelTimeUp").GetComponent<PanelTimeUp>();
		timeUp.addTime = new[] { 5f, 10f, 20f };
		timeUp.addTimeProbability = new[] { 0.6f, 0.3f, 0.1f };
		var timeDown = Panel<PanelTimeDown>("PanelTimeDown").GetComponent<PanelTimeDown>();
		timeDown.addTime = new[] { -5f, -10f, -20f };
		timeDown.addTimeProbability = new[] { 0.6f, 0.3f, 0.1f };
		var ice = Panel<PanelIce>("PanelIce").GetComponent<PanelIce>();
		ice.modelIceBreak = Model("IceBreak");
		ice.prefabPanelBlank = blank;
		GameObject pitfall = Panel<PanelPitfall>("PanelPitfall");
		GameObject seFall = Make.Node("Se", pitfall.transform, false);
		seFall.Audio("se_pitfall_open");
		var pit = pitfall.GetComponent<PanelPitfall>().Set("sePlayer", seFall);
		pit.modelPitfallOpen = Model("PitfallOpen");
		pit.prefabPanelBlank = blank;
		pit.closedPitfall = pitfall.transform.FindChild("Model").gameObject;
		panels.AddRange(new[] { random, coin.gameObject, timeUp.gameObject, timeDown.gameObject, ice.gameObject, pitfall });
		foreach (Panel p in panels.Select(o => o.GetComponent<Panel>()))
		{
			if (p is PanelFlower || p is PanelBlank || p is PanelFloor || p is PanelStart || p is PanelGoal) continue;
			p.Set("prefabFlowerPanels", flowers).Set("prefabParticle", particle);
		}
		return panels.ToArray();
	}

	/// <summary>A panel prefab: tagged Panel, a trigger box two metres square, and its model.</summary>
	static GameObject Panel<T>(string name, string model = "model") where T : Panel
	{
		GameObject panel = Make.Node(name, null, false);
		panel.tag = "Panel";
		panel.Add<BoxCollider>().size = new Vector3(2f, 1f, 2f);
		if (model != null) Make.Node("Model", panel.transform, false).Add<MeshRenderer>().material = new Material(new Shader(name + "_" + model));
		panel.Add<T>();
		return Make.Prefab(panel);
	}

	/// <summary>A breaking or opening panel model: its animator is below the root.</summary>
	static GameObject Model(string name)
	{
		GameObject model = Make.Node(name, null, false);
		Make.Node(name + "Mesh", model.transform, false).Animator();
		return Make.Prefab(model);
	}

	static GameObject Effect(string name)
	{
		GameObject effect = Make.Node(name, null, false);
		effect.Add<ParticleSystem>();
		return Make.Prefab(effect);
	}
}
