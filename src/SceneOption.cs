using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SceneOption : MonoBehaviour
{
  private static AudioSource bgmPlayer = (AudioSource) null;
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
    if ((UnityEngine.Object) SceneOption.bgmPlayer == (UnityEngine.Object) null)
    {
      SceneOption.bgmPlayer = GameObject.Find("BgmPlayer").GetComponent<AudioSource>();
      UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object) SceneOption.bgmPlayer.gameObject);
    }
    foreach (AudioSource audioSource in UnityEngine.Object.FindObjectsOfType<AudioSource>())
    {
      if (audioSource.gameObject.name == "BgmPlayer" && (UnityEngine.Object) audioSource.gameObject != (UnityEngine.Object) SceneOption.bgmPlayer.gameObject)
        UnityEngine.Object.Destroy((UnityEngine.Object) audioSource.gameObject);
    }
  }

  public void OnClickOk()
  {
    this.SaveProperties();
    this.StartCoroutine(this.LoadScene("SceneTitle", new SceneOption.OnFinishLoadScene(this.EraseBgm)));
  }

  public void OnClickCancel()
  {
    this.StartCoroutine(this.LoadScene("SceneTitle", new SceneOption.OnFinishLoadScene(this.EraseBgm)));
  }

  public void OnClickNews()
  {
    this.SaveProperties();
    this.StartCoroutine(this.LoadScene("SceneShop", (SceneOption.OnFinishLoadScene) null));
  }

  public void OnClickProfile()
  {
    this.SaveProperties();
    this.StartCoroutine(this.LoadScene("SceneProfile", (SceneOption.OnFinishLoadScene) null));
  }

  public void OnClickCredit()
  {
    this.SaveProperties();
    this.StartCoroutine(this.LoadScene("SceneCredit", (SceneOption.OnFinishLoadScene) null));
  }

  public void OnClickTutorial()
  {
    this.tutorialWindow.Open(false);
  }

  public void OnVolumeChangeBgm(float v)
  {
    this.volumeBgm = v;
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
    state.allowSceneActivation = false;
    while ((double) state.progress < 0.899999976158142)
      yield return (object) new WaitForSeconds(0.1f);
    yield return (object) new WaitForSeconds(0.5f);
    if (proc != null)
      proc();
    state.allowSceneActivation = true;
    yield return (object) state;
  }

  private void EraseBgm()
  {
    if ((UnityEngine.Object) SceneOption.bgmPlayer == (UnityEngine.Object) null)
      Debug.LogError((object) "SceneOption: bgmPlayer nothing!");
    else
      UnityEngine.Object.DestroyObject((UnityEngine.Object) SceneOption.bgmPlayer.gameObject);
    SceneOption.bgmPlayer = (AudioSource) null;
  }

  private delegate void OnFinishLoadScene();
}
