using UnityEngine;
using UnityEngine.UI;
using UnityStub;

public static partial class Scenes
{
	static void RegisterWorld()
	{
		Engine.RegisterScene("SceneWorld", World);
		Engine.RegisterScene("SceneDebugRoom", DebugRoom);
	}

	static readonly string[] ranks = { "S", "A", "B", "C", "D" };

	/// <summary>The world map: the scroll with its ten stage symbols, its parallax layers, the stage dialogs.</summary>
	static void World()
	{
		Make.LoadingCanvas();
		var bg = Make.Node("WorldBgScroll").Add<ScrollRect>();
		Make.Node("Bg", bg.transform).Image("world_bg");
		var farCloud = Make.Node("WorldFarCloud").Add<ScrollRect>();
		Make.Cloud("WorldCloudFar", 0f, 300f, true).transform.SetParent(farCloud.transform, false);
		Make.Cloud("WorldCloudLeft", -250f, 150f).transform.SetParent(farCloud.transform, false);
		Make.Cloud("WorldCloudRight", 250f, 50f).transform.SetParent(farCloud.transform, false);
		GameObject scroll = Make.Node("WorldScroll");
		scroll.Add<ScrollRect>();
		scroll.Add<WorldScroll>().Set("bg", bg).Set("farCloud", farCloud);
		GameObject content = Make.Node("Content", scroll.transform);

		GameObject dialog = Make.Node("StageSelectDialog").At(0f, 2000f);
		dialog.Animator();
		dialog.Audio();
		GameObject close = Make.Node("CloseButton", dialog.transform);
		close.Add<Button>();
		Sprite[] rankSprites = System.Array.ConvertAll(ranks, rank => Make.Sprite("rank_" + rank.ToLowerInvariant()));
		var thumbnails = new[] { Make.Node("Thumbnail0", dialog.transform).Image("thumbnail_none"), Make.Node("Thumbnail1", dialog.transform).Image("thumbnail_none") };

		GameObject provision = Make.Node("StageSelectDialogRankProvision");
		provision.Animator("Out", 0.5f, "OnFinishOut");
		Make.Node("RankCloseButton", provision.transform).Add<Button>();
		var rankProvision = provision.Add<StageSelectDialogRankProvision>().Set("baseDialogCloseButton", close);
		foreach (string rank in ranks) rankProvision.Set("score" + rank, Make.Number("Score" + rank, provision.transform, 6, false));

		var stageSelectDialog = dialog.Add<StageSelectDialog>()
			.Set("numberLabel", Make.Number("StageNumber", dialog.transform, 2, false))
			.Set("bestScore", Make.Number("BestScore", dialog.transform, 7, false))
			.Set("bestTimeMin", Make.Number("BestTimeMin", dialog.transform, 2))
			.Set("bestTimeSecond", Make.Number("BestTimeSecond", dialog.transform, 2))
			.Set("bestTimeThird", Make.Number("BestTimeThird", dialog.transform, 2))
			.Set("clearRankIcon", Make.Node("ClearRank", dialog.transform).Image())
			.Set("rankSprites", rankSprites)
			.Set("voiceEnter", new[] { Make.Clip("voice_stage_enter_1"), Make.Clip("voice_stage_enter_2"), Make.Clip("voice_stage_enter_3") })
			.Set("rankProvision", rankProvision)
			.Set("thumbnails", thumbnails);

		for (int number = 1; number <= 10; ++number)
		{
			GameObject symbol = Make.Node("StageSymbol" + number, content.transform).At(0f, number * 150f);
			Make.Node("Button", symbol.transform).Image("stage_symbol").gameObject.Add<Button>().interactable = false;
			Make.Node("Locker", symbol.transform).Image("stage_locker");
			Make.Node("ClearRank", symbol.transform).Image();
			var stageSymbol = symbol.Add<StageSymbol>().Set("stageSelectDialog", stageSelectDialog).Set("number", number);
			for (int i = 0; i < ranks.Length; ++i) stageSymbol.Set("rankIcon" + ranks[i], rankSprites[i]);
		}

		Make.Number("CoinNumber", null, 7, false).gameObject.Add<CoinNumber>();
		Make.Node("SceneWorld").Add<SceneWorld>().Set("tutorialWindow", TutorialWindow());
	}

	/// <summary>The debug room: costume switch, downloaded stages as buttons, the selected stage's name.</summary>
	static void DebugRoom()
	{
		Make.LoadingCanvas();
		Make.Node("Text", Make.Node("CostumeSwitch").Add<Button>().transform).Add<Text>();
		Make.Node("Contens");
		Make.Node("SelectedStageName").Add<Text>();
		GameObject stageButton = Make.Node("StageButton");
		stageButton.Add<Button>();
		stageButton.Add<StageSelectNodeButton>();
		Make.Node("Text", stageButton.transform).Add<Text>();
		Make.Node("StageSelect").Add<StageSelect>().prefabStageButton = Make.Prefab(stageButton);
	}
}
