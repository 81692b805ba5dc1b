using UnityEngine;
using UnityEngine.UI;
using UnityStub;

/// <summary>
/// Each scene of the game, built in code as its scene file would hold it, registered under the
/// name the scripts load it by.
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("SceneWarmUp", WarmUp);
		Engine.RegisterScene("SceneTitle", Title);
		Engine.RegisterScene("SceneOption", Option);
		Engine.RegisterScene("SceneShop", Shop);
		Engine.RegisterScene("SceneProfile", Profile);
		Engine.RegisterScene("SceneCredit", Credit);
		RegisterWorld();
		RegisterPlay();
	}

	static void WarmUp()
	{
		Make.LoadingCanvas();
		GameObject rich = Make.Node("NowLoadingRich");
		rich.Audio("voice_now_loading");
		rich.Animator("Entry", 0f, "Show", "In", 0.1f, "PlayVoice", "In", 2f, "Close", "Out", 0.5f, "Erase");
		rich.Add<NowLoadingRich>();
		Make.Node("SceneWarmUp").Add<SceneWarmUp>();
	}

	static void Title()
	{
		Make.LoadingCanvas();
		Make.Node("BgmPlayer").Audio("bgm_title").playOnAwake = true;
		GameObject startSe = Make.Node("StartSe");
		startSe.Audio("se_start");
		startSe.Add<AudioSourcePlayer>();
		Make.Cloud("TitleCloudFar", 0f, 200f, true);
		Make.Cloud("TitleCloudLeft", -300f, 120f);
		Make.Cloud("TitleCloudRight", 300f, 80f);
		Make.Node("SceneTitle").Add<SceneTitle>().Set("mixer", Make.Mixer);
	}

	static void Option()
	{
		Make.LoadingCanvas();
		Make.Node("BgmPlayer").Audio("bgm_option").playOnAwake = true;
		Make.Node("SliderVolumeBgm").Add<Slider>();
		Make.Node("SliderVolumeSe").Add<Slider>();
		Make.Node("SliderVolumeVoice").Add<Slider>();
		Make.Node("SceneOption").Add<SceneOption>()
			.Set("mixer", Make.Mixer)
			.Set("tutorialWindow", TutorialWindow());
	}

	/// <summary>The two-page tutorial window, shared by the options and the world map.</summary>
	static TutorialWindow TutorialWindow()
	{
		GameObject window = Make.Node("TutorialWindow");
		window.Animator();
		window.Audio();
		GameObject page1 = Make.Node("Page1", window.transform);
		page1.Image("tutorial_page1");
		GameObject page2 = Make.Node("Page2", window.transform);
		page2.Image("tutorial_page2");
		return window.Add<TutorialWindow>()
			.Set("pages", new[] { page1, page2 })
			.Set("voiceP1", Make.Clip("voice_tutorial_p1"))
			.Set("voiceP2_1", Make.Clip("voice_tutorial_p2_1"))
			.Set("voiceP2_2", Make.Clip("voice_tutorial_p2_2"));
	}

	static void Shop()
	{
		Make.LoadingCanvas();
		Make.Node("SceneShop").Add<SceneShop>();
	}

	static void Profile()
	{
		Make.LoadingCanvas();
		Make.Node("SceneProfile").Add<SceneProfile>();
		Make.Node("ExitButton").Add<Button>();
		GameObject black = Make.Node("profile_black");
		black.Image("profile_black");
		black.Animator();
		black.Add<ProfileBlack>();
		GameObject boards = Make.Node("Boards");
		var outline = new Shader("Toon/Lit Outline");
		foreach (string character in new[] { "kohane", "tobio", "hop" })
		{
			GameObject model = Make.Node(character, null, false);
			model.Animator();
			model.Audio("voice_profile_" + character);
			Make.Node(character + "_body", model.transform, false).Add<SkinnedMeshRenderer>().material = new Material(outline);
			Make.Node(character + "_face", model.transform, false).Add<MeshRenderer>().material = new Material(new Shader("Standard"));
			var profileCharacter = model.Add<ProfileCharacter>();

			string title = char.ToUpperInvariant(character[0]) + character.Substring(1);
			GameObject board = Make.Node("Board" + title, boards.transform);
			Make.Node("Pict", board.transform).Image("profile_" + character).gameObject.Animator();
			GameObject sample = Make.Node("SampleVoiceButton", board.transform);
			sample.Animator();
			sample.Audio();
			sample.Add<ProfileSampleVoice>().voices = new[] { Make.Clip("voice_sample_" + character + "_1"), Make.Clip("voice_sample_" + character + "_2") };
			board.Add<ProfileBoard>().targetCharacter = profileCharacter;
		}
		Make.Node("TouchBlocker", boards.transform);
		boards.Add<ProfileBoardManager>();
	}

	static void Credit()
	{
		Make.LoadingCanvas();
		Make.Node("SceneCredit").Add<SceneCredit>();
		GameObject dialog = Make.Node("OpenBrowserDialog");
		Make.Node("Url", Make.Node("Window", dialog.transform).transform).Image();
		dialog.Add<OpenBrowserDialog>()
			.Set("urlImageEldeTix", Make.Sprite("url_eldetix"))
			.Set("urlImageObdaRen", Make.Sprite("url_obdaren"));
	}
}
