/*
 * Checks the title, the options and their sub-scenes by sending messages to scene objects and
 * reading printed lines, mixer values, slider values and object states. Volumes saved before Boot
 * decide what the title sets on the mixer and what the option sliders show. OpenOptions goes from
 * the title to the options scene and asserts that it arrived. The later tests cover the tutorial
 * pages and their voices, the profile board and its touch blocker, and the credit link dialog.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Xunit;

public class MenuTests : GameTest
{
	void OpenOptions()
	{
		Run("send SceneTitle OnClickOptionButton", "wait 3");
		Assert.Equal("scene SceneOption", Lines.Last());
	}

	/// <summary>
	/// The object is looked up among all engine objects rather than through GameObject.Find, so
	/// this still reports an object whose own active flag is off.
	/// </summary>
	static bool Active(string name) { return Engine.Objects.First(o => o.name == name).activeSelf; }

	[Fact]
	public void TitleSetsMixerFromSavedVolumesAndItsButtonsLoadWorldAndOptions()
	{
		SaveManager.saveSoundVolumeBgm(0.5f);
		SaveManager.saveSoundVolumeSe(0f);
		Program.Boot();

		// The expected values match 30 × log10 of the saved volume: 0.5 gives -9.03, 0 is held at
		// -80, and the never-saved Voice volume of 1 gives 0. The last five lines are the three
		// mixer lines, the title music and the scene.
		Assert.Equal(new[] { "mixer Bgm -9.03", "mixer Se -80", "mixer Voice 0", "play bgm_title", "scene SceneTitle" }, Lines.Skip(Lines.Count - 5));
		Run("send SceneTitle OnClickStartButton", "wait 3");
		Assert.Equal("scene SceneWorld", Lines.Last(line => line.StartsWith("scene")));
		// Restart runs on the same saves, so the options button is checked from a fresh title.
		Restart();
		OpenOptions();
	}

	[Fact]
	public void OptionsShowSavedVolumesOkSavesAndCancelDoesNot()
	{
		SaveManager.saveSoundVolumeBgm(0.5f);
		SaveManager.saveSoundVolumeSe(0.25f);
		Program.Boot();
		OpenOptions();

		// Voice was never saved, so its slider starts at 1.
		Assert.Equal(new[] { 0.5f, 0.25f, 1f }, new[] { "Bgm", "Se", "Voice" }.Select(s => Find<Slider>("SliderVolume" + s).value));
		Run("send SceneOption OnVolumeChangeVoice 0.1");
		// 0.1 gives 30 × log10(0.1) = -30 on the mixer as soon as the slider moves, before
		// anything is saved.
		Assert.Equal("mixer Voice -30", Lines.Last());
		Run("send SceneOption OnClickOk", "wait 2");
		Assert.Equal("scene SceneTitle", Lines.Last());
		Assert.Equal(0.1f, SaveManager.loadSoundVolumeVoice());
		// Returning to the title must not add a second BgmPlayer next to the one that already
		// exists.
		Assert.Single(Engine.Objects, o => o.name == "BgmPlayer");

		OpenOptions();
		// Cancel returns without saving, so Se stays at the 0.25 saved before Boot, not the 0.9
		// just set.
		Run("send SceneOption OnVolumeChangeSe 0.9", "send SceneOption OnClickCancel", "wait 2");
		Assert.Equal("scene SceneTitle", Lines.Last());
		Assert.Equal(0.25f, SaveManager.loadSoundVolumeSe());
		Assert.Single(Engine.Objects, o => o.name == "BgmPlayer");
	}

	[Fact]
	public void NewsProfileAndCreditLoadTheirScenesAndEachReturnsToOptions()
	{
		Program.Boot();
		OpenOptions();
		// start marks the printed lines, so only the scene lines from here on are compared.
		int start = Lines.Count;

		Run("send SceneOption OnClickNews", "wait 2", "send SceneShop OnClick", "wait 1",
			"send SceneOption OnClickProfile", "wait 2", "send SceneProfile Exit", "wait 2",
			"send SceneOption OnClickCredit", "wait 2", "send SceneCredit OnClickExitButton", "wait 2");

		// Each exit returns to SceneOption, so the scene lines alternate between a sub-scene and
		// the options.
		Assert.Equal(new[] { "scene SceneShop", "scene SceneOption", "scene SceneProfile", "scene SceneOption", "scene SceneCredit", "scene SceneOption" },
			Since(start).Where(l => l.StartsWith("scene ")));
	}

	[Fact]
	public void TutorialWindowFlipsPagesPlaysTheirVoicesAndCloseStopsThem()
	{
		Program.Boot();
		OpenOptions();
		int start = Lines.Count;

		Run("send SceneOption OnClickTutorial");
		// Opening shows page one only and prints its voice before the open animation.
		Assert.Equal(new[] { "play voice_tutorial_p1", "anim TutorialWindow Open" }, Since(start));
		Assert.True(Active("Page1") && !Active("Page2"));
		// Page two's first voice is printed within the 2.9 seconds, and its second is printed
		// after the next 0.1 seconds.
		Run("send TutorialWindow FlipForward", "wait 2.9");
		Assert.True(!Active("Page1") && Active("Page2"));
		Assert.Equal("play voice_tutorial_p2_1", Lines.Last());
		Run("wait 0.1");
		Assert.Equal("play voice_tutorial_p2_2", Lines.Last());
		Run("send TutorialWindow FlipBack");
		Assert.True(Active("Page1") && !Active("Page2"));

		start = Lines.Count;
		// Closing one second after the flip leaves the second page-two voice unprinted and stops
		// the window's audio source.
		Run("send SceneOption OnClickTutorial", "send TutorialWindow FlipForward", "wait 1", "send TutorialWindow Close", "wait 3");
		Assert.Equal(new[] { "play voice_tutorial_p1", "anim TutorialWindow Open", "play voice_tutorial_p2_1", "anim TutorialWindow Close" }, Since(start));
		Assert.False(Find<AudioSource>("TutorialWindow").isPlaying);
	}

	[Fact]
	public void ProfileCharacterUpShowsItsBoardAndCloseFreesTheBlockerLater()
	{
		Program.Boot();
		Run("load SceneProfile");
		// Before any character is chosen, the body material carries an outline width of 0.001 and
		// the face none.
		Assert.Equal(0.001f, Find<SkinnedMeshRenderer>("kohane_body").material.GetFloat("_Outline"));
		Assert.Equal(0f, Find<MeshRenderer>("kohane_face").material.GetFloat("_Outline"));
		int start = Lines.Count;

		// Up animates the character, darkens the background, brings in the board's picture and
		// voice button, and blocks other input by disabling ExitButton and showing TouchBlocker.
		// Only Kohane's board moves; Tobio's picture animator keeps a null state.
		Run("send kohane Up");
		Assert.Equal(new[] { "anim kohane Up", "anim profile_black In", "anim Pict In", "anim SampleVoiceButton In", "play voice_profile_kohane" }, Since(start));
		Assert.Equal("In", Find<Transform>("BoardKohane").FindChild("Pict").GetComponent<Animator>().state);
		Assert.Null(Find<Transform>("BoardTobio").FindChild("Pict").GetComponent<Animator>().state);
		Assert.False(Find<Button>("ExitButton").interactable);
		Assert.True(Active("TouchBlocker"));
		Run("send SampleVoiceButton OnClickSampleVoiceButton");
		// The sample voice name ends in a part that varies, so only its prefix is checked.
		Assert.StartsWith("play voice_sample_kohane_", Lines.Last());

		start = Lines.Count;
		// Close reverses the four animations and enables ExitButton at once, but TouchBlocker
		// stays up until between 1.3 and 1.4 seconds later.
		Run("send BoardKohane OnClickClose", "wait 1.3");
		Assert.Equal(new[] { "anim kohane Back", "anim profile_black Out", "anim Pict Out", "anim SampleVoiceButton Out" }, Since(start));
		Assert.True(Find<Button>("ExitButton").interactable);
		Assert.True(Active("TouchBlocker"));
		Run("wait 0.1");
		Assert.False(Active("TouchBlocker"));
	}

	[Fact]
	public void CreditLinkOpensDialogWithItsSpriteYesOpensTheAddressAndNoOnlyHides()
	{
		Program.Boot();
		Run("load SceneCredit");
		Transform dialog = Find<Transform>("OpenBrowserDialog");
		Image label = Find<Image>("Url");
		// A y of 10000 keeps the dialog off screen, and 0 shows it.
		Assert.Equal(10000f, dialog.localPosition.y);

		// The link's address chooses the label sprite: this address gets url_obdaren, and the
		// other address below gets url_eldetix.
		Run("send SceneCredit OnClickLinkUrlButton http://www.anime.ac.jp/");
		Assert.Equal(0f, dialog.localPosition.y);
		Assert.Equal("url_obdaren", label.sprite.name);
		Run("send OpenBrowserDialog OnClickYes");
		Assert.Equal("url http://www.anime.ac.jp/", Lines.Last());
		Assert.Equal(10000f, dialog.localPosition.y);

		// No hides the dialog without opening anything, so the last line is still the url line
		// printed by the earlier Yes.
		Run("send SceneCredit OnClickLinkUrlButton http://other.example/", "send OpenBrowserDialog OnClickNo");
		Assert.Equal("url_eldetix", label.sprite.name);
		Assert.Equal(10000f, dialog.localPosition.y);
		Assert.Equal("url http://www.anime.ac.jp/", Lines.Last());
	}
}
