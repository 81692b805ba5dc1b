/*
 * Runs the options screen. Saved volumes for BGM, sound effects and voice are loaded into three
 * sliders; slider changes are pushed to the audio mixer and saved when leaving for most scenes. A
 * static field keeps one BgmPlayer alive across scene loads, and each start destroys any other
 * object with that name. Leaving goes through LoadScene, which preloads the target, runs an
 * optional callback, then activates it. Both ways back to the title erase the persistent BGM
 * player first.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SceneOption : MonoBehaviour
{
  /// <summary>
  /// Static so the surviving BgmPlayer is remembered across scene loads; EraseBgm resets it to
  /// null.
  /// </summary>
  private static AudioSource bgmPlayer = null;
  [SerializeField]
  private AudioMixer mixer;
  private float volumeBgm;
  private float volumeSe;
  private float volumeVoice;
  private Slider sliderVolumeBgm;
  private Slider sliderVolumeSe;
  private Slider sliderVolumeVoice;
  [SerializeField]
  private TutorialWindow tutorialWindow;

  private void Start()
  {
    this.volumeBgm = SaveManager.loadSoundVolumeBgm();
    this.volumeSe = SaveManager.loadSoundVolumeSe();
    this.volumeVoice = SaveManager.loadSoundVolumeVoice();
    this.sliderVolumeBgm = GameObject.Find("SliderVolumeBgm").GetComponent<Slider>();
    this.sliderVolumeSe = GameObject.Find("SliderVolumeSe").GetComponent<Slider>();
    this.sliderVolumeVoice = GameObject.Find("SliderVolumeVoice").GetComponent<Slider>();
    this.sliderVolumeBgm.value = this.volumeBgm;
    this.sliderVolumeSe.value = this.volumeSe;
    this.sliderVolumeVoice.value = this.volumeVoice;
    // Only a visit with no remembered player adopts this scene's BgmPlayer and marks it to survive
    // loads; later visits keep the existing one.
    if (SceneOption.bgmPlayer == null)
    {
      SceneOption.bgmPlayer = GameObject.Find("BgmPlayer").GetComponent<AudioSource>();
      UnityEngine.Object.DontDestroyOnLoad(SceneOption.bgmPlayer.gameObject);
    }
    // Any other object named BgmPlayer, for example one that came with reloading this scene, is
    // destroyed so only the kept player remains.
    foreach (AudioSource audioSource in UnityEngine.Object.FindObjectsOfType<AudioSource>())
    {
      if (audioSource.gameObject.name == "BgmPlayer" && audioSource.gameObject != SceneOption.bgmPlayer.gameObject)
        UnityEngine.Object.Destroy(audioSource.gameObject);
    }
  }

  public void OnClickOk()
  {
    this.SaveProperties();
    this.StartCoroutine(this.LoadScene("SceneTitle", new SceneOption.OnFinishLoadScene(this.EraseBgm)));
  }

  /// <summary>
  /// Leaves without calling SaveProperties, so the stored volumes are not overwritten.
  /// </summary>
  public void OnClickCancel()
  {
    this.StartCoroutine(this.LoadScene("SceneTitle", new SceneOption.OnFinishLoadScene(this.EraseBgm)));
  }

  public void OnClickNews()
  {
    this.SaveProperties();
    this.StartCoroutine(this.LoadScene("SceneShop", null));
  }

  public void OnClickProfile()
  {
    this.SaveProperties();
    this.StartCoroutine(this.LoadScene("SceneProfile", null));
  }

  public void OnClickCredit()
  {
    this.SaveProperties();
    this.StartCoroutine(this.LoadScene("SceneCredit", null));
  }

  public void OnClickTutorial()
  {
    this.tutorialWindow.Open(false);
  }

  public void OnVolumeChangeBgm(float v)
  {
    this.volumeBgm = v;
    // Keeps the raw slider value for saving, and sends its Utility.ConvertDb result to the mixer's
    // exposed Bgm parameter.
    this.mixer.SetFloat("Bgm", Utility.ConvertDb(v));
  }

  public void OnVolumeChangeSe(float v)
  {
    this.volumeSe = v;
    this.mixer.SetFloat("Se", Utility.ConvertDb(v));
  }

  public void OnVolumeChangeVoice(float v)
  {
    this.volumeVoice = v;
    this.mixer.SetFloat("Voice", Utility.ConvertDb(v));
  }

  /// <summary>
  /// Saves the raw slider values, not the converted mixer values.
  /// </summary>
  private void SaveProperties()
  {
    SaveManager.saveSoundVolumeBgm(this.volumeBgm);
    SaveManager.saveSoundVolumeSe(this.volumeSe);
    SaveManager.saveSoundVolumeVoice(this.volumeVoice);
  }

  private IEnumerator LoadScene(string scene, SceneOption.OnFinishLoadScene proc = null)
  {
    NowLoadingSimple.Show();
    AsyncOperation state = Application.LoadLevelAsync(scene);
    // With activation held, the old scene stays up while the new one loads, and progress stops at
    // 0.9; that is why the loop waits for 0.9 and not 1.
    state.allowSceneActivation = false;
    while (state.progress < 0.9f)
      yield return new WaitForSeconds(0.1f);
    yield return new WaitForSeconds(0.5f);
    // Runs before activation, so EraseBgm destroys the persistent player while the options scene
    // is still shown.
    if (proc != null)
      proc();
    state.allowSceneActivation = true;
    yield return state;
  }

  private void EraseBgm()
  {
    // A missing player is only logged, and the static field is cleared either way.
    if (SceneOption.bgmPlayer == null)
      Debug.LogError("SceneOption: bgmPlayer nothing!");
    else
      UnityEngine.Object.DestroyObject(SceneOption.bgmPlayer.gameObject);
    SceneOption.bgmPlayer = null;
  }

  private delegate void OnFinishLoadScene();
}
