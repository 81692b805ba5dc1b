/*
 * Title screen logic: on start it writes the saved BGM, SE and voice volumes into the audio mixer.
 * Each of its two button handlers runs a nearly identical coroutine that shows a loading overlay
 * and preloads the next scene with activation held back. The coroutine then waits two more
 * seconds, activates the scene and hides the overlay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class SceneTitle : MonoBehaviour
{
	// Parameters.
	[SerializeField] private AudioMixer mixer;


	// === Methods ===

	private void Start ()
	{
		this.SetupSoundVolumes();
	}


	public void OnClickStartButton ()
	{
		// Started by method name, so StopCoroutine with the same string could stop it; the option
		// handler passes an IEnumerator instead.
		base.StartCoroutine ("LoadSceneWorld");
	}


	public void OnClickOptionButton()
	{
		base.StartCoroutine (this.LoadSceneOption ());
	}


	private IEnumerator LoadSceneWorld ()
	{
		NowLoadingSimple.Show ();
		AsyncOperation state = Application.LoadLevelAsync ("SceneWorld");
		state.allowSceneActivation = false;
		// While activation is disallowed, Unity halts progress at 0.9, so this loop ends once
		// loading is done and polls about once per frame until then.
		while ( state.progress < 0.9f) {
			yield return new WaitForSeconds ( 0f );
		}

		yield return new WaitForSeconds ( 2f );
		state.allowSceneActivation = true;

		NowLoadingSimple.Hide ();

		yield return state;
	}


	private IEnumerator LoadSceneOption ()
	{
		NowLoadingSimple.Show ();
		AsyncOperation state = Application.LoadLevelAsync ("SceneOption");
		state.allowSceneActivation = false;
		while ( state.progress < 0.9f) {
			yield return new WaitForSeconds ( 0f );
		}

		yield return new WaitForSeconds ( 2f );
		state.allowSceneActivation = true;

		NowLoadingSimple.Hide ();

		yield return state;
	}


	private void SetupSoundVolumes ()
	{
		float volumeBgm = SaveManager.loadSoundVolumeBgm ();
		float volumeSe = SaveManager.loadSoundVolumeSe ();
		float volumeVoice = SaveManager.loadSoundVolumeVoice ();

		// The names must match parameters exposed on the mixer asset, and each saved volume is
		// passed through Utility.ConvertDb first.
		this.mixer.SetFloat ("Bgm", Utility.ConvertDb(volumeBgm));
		this.mixer.SetFloat ("Se", Utility.ConvertDb(volumeSe));
		this.mixer.SetFloat ("Voice", Utility.ConvertDb(volumeVoice));
	}
}
