/*
 * Runs the debug stage select screen: it cycles and saves the costume, lists downloaded stages,
 * downloads and deletes stage files, and launches the play scene. PullStage fetches maplist.json
 * from the stage server and saves it to persistent storage. PullStages then reads that saved copy
 * back, downloads each listed file beside it, and reloads the debug room scene.
 * LoadDownloadedStages reads the same local list on start and builds one button per entry.
 */
using System;
using System.Collections;
using System.IO;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;

public class StageSelect : MonoBehaviour
{
  /// <summary>
  /// Base address for both the list and each stage file; names from the list are appended to it.
  /// </summary>
  private const string TEST_STAGE_DATA_BASE_URL = "http://stages.example/";
  public KohaneModelSwitcher.Costume costume;
  public GameObject prefabStageButton;
  private UnityEngine.UI.Text costumeSwitchText;

  private void Start()
  {
    this.costume = SaveManager.loadCurrentCostume();
    this.costumeSwitchText = GameObject.Find("CostumeSwitch").GetComponentInChildren<UnityEngine.UI.Text>();
    this.costumeSwitchText.text = "Costume: " + this.costume;
    this.StartCoroutine("LoadDownloadedStages");
  }

  public void OnCostumeSwitch()
  {
    // Cycles Bouken, Shifuku, Witch, Ouka and back to Bouken; any other value is kept as it is but
    // still saved.
    switch (this.costume)
    {
      case KohaneModelSwitcher.Costume.Bouken:
        this.costume = KohaneModelSwitcher.Costume.Shifuku;
        break;
      case KohaneModelSwitcher.Costume.Shifuku:
        this.costume = KohaneModelSwitcher.Costume.Witch;
        break;
      case KohaneModelSwitcher.Costume.Witch:
        this.costume = KohaneModelSwitcher.Costume.Ouka;
        break;
      case KohaneModelSwitcher.Costume.Ouka:
        this.costume = KohaneModelSwitcher.Costume.Bouken;
        break;
      default:
        break;
    }
    SaveManager.saveCurrentCostume(this.costume);
    this.costumeSwitchText.text = "Costume: " + this.costume;
  }

  public void OnClickPullStage()
  {
    NowLoadingSimple.Show();
    this.StartCoroutine("PullStage");
  }

  public void OnClickDeleteStage()
  {
    this.StartCoroutine(this.DeleteStage());
  }

  private IEnumerator PullStage()
  {
    WWW www = new WWW(TEST_STAGE_DATA_BASE_URL + "maplist.json");
    // Waits for the list download to finish; the error is checked before anything is written.
    yield return www;
    while (www.progress < 0.9f)
      yield return null;
    if (!string.IsNullOrEmpty(www.error))
    {
      Debug.LogError("www.error:" + www.error);
      NowLoadingSimple.Hide();
      // When the list download fails, nothing is written and the debug room is reloaded.
      Application.LoadLevel("SceneDebugRoom");
    }
    else
    {
      // Both PullStages and LoadDownloadedStages read this saved copy.
      File.WriteAllBytes(Application.persistentDataPath + "/maplist.json", www.bytes);
      // This coroutine ends only after every stage file has been handled.
      yield return this.StartCoroutine("PullStages");
    }
  }

  private IEnumerator PullStages()
  {
    WWW filereader = new WWW("file://" + Application.persistentDataPath + "/maplist.json");
    while (filereader.progress < 0.9f)
      yield return new WaitForSeconds(0.01f);
    if (!string.IsNullOrEmpty(filereader.error))
    {
      Debug.LogError("maplist error:" + filereader.error);
      NowLoadingSimple.Hide();
      Application.LoadLevel("SceneDebugRoom");
    }
    else
    {
      // Expects a JSON object whose "list" key holds an array of file names.
      System.Collections.Generic.Dictionary<string, object> dictionary = Json.Deserialize(filereader.text) as System.Collections.Generic.Dictionary<string, object>;
      IList list = dictionary["list"] as IList;
      foreach (object fileName in list)
      {
        string targetPath = Application.persistentDataPath + "/" + fileName;
        // A name that resolves outside the persistent data folder, such as ../other.json, is
        // logged and skipped.
        if (!StageSelect.IsInsideFolder(Application.persistentDataPath, targetPath))
        {
          Debug.LogError(fileName + " error: invalid stage file name");
          continue;
        }
        WWW www = new WWW(TEST_STAGE_DATA_BASE_URL + fileName);
        yield return www;
        while (www.progress < 0.9f)
          yield return new WaitForSeconds(0.01f);
        if (!string.IsNullOrEmpty(www.error))
        {
          Debug.Log(fileName + " error:" + www.error);
          NowLoadingSimple.Hide();
          Application.LoadLevel("SceneDebugRoom");
          // Any failed stage download ends the loop and reloads the scene; files already saved
          // stay on disk.
          yield break;
        }
        else
        {
          // Overwrites any existing file of the same name.
          File.WriteAllBytes(targetPath, www.bytes);
        }
      }
      NowLoadingSimple.Hide();
      Application.LoadLevel("SceneDebugRoom");
      yield return null;
    }
  }

  private static bool IsInsideFolder(string baseFolder, string path)
  {
    // Trailing separators are trimmed and one is appended. A base of /p/data becomes /p/data/, so
    // /p/data2/x does not match, and the base folder itself does not count as inside.
    string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
    string full = Path.GetFullPath(path);
    // GetFullPath has already resolved any .. segments; the ordinal comparison is case-sensitive.
    return full.StartsWith(root, StringComparison.Ordinal);
  }

  private IEnumerator LoadDownloadedStages()
  {
    GameObject stageListViewContentsBox = GameObject.Find("Contens");
    WWW filereader = new WWW("file://" + Application.persistentDataPath + "/maplist.json");
    while (filereader.progress < 0.9f)
      yield return new WaitForSeconds(0.01f);
    // With no saved list, the screen shows no downloaded stages.
    if (!string.IsNullOrEmpty(filereader.error))
      yield break;
    System.Collections.Generic.Dictionary<string, object> dictionary = Json.Deserialize(filereader.text) as System.Collections.Generic.Dictionary<string, object>;
    IList list = dictionary["list"] as IList;
    // Each entry is cast to string, so the list must hold only strings.
    foreach (string name in list)
    {
      var button = Instantiate(this.prefabStageButton, Vector3.zero, Quaternion.identity) as GameObject;
      button.transform.SetParent(stageListViewContentsBox.GetComponent<RectTransform>());
      // Scale is reset after parenting, because SetParent keeps world scale by default.
      button.transform.localScale = new Vector3(1f, 1f, 1f);
      UnityEngine.UI.Text buttonText = button.GetComponentInChildren<UnityEngine.UI.Text>();
      // An entry stage1.json becomes the label dl:stage1.
      buttonText.text = "dl:" + name.Replace(".json", string.Empty);
    }
  }

  public void OnClickDebugGroomParameter()
  {
    Application.LoadLevel("SceneDebugRoomGroomParameter");
  }

  public void OnClickStartButton()
  {
    this.StartCoroutine("LoadPlayScene");
  }

  public void OnClickReturnWorldButton()
  {
    Application.LoadLevel("SceneWorld");
  }

  private IEnumerator LoadPlayScene()
  {
    AsyncOperation state = Application.LoadLevelAsync("ScenePlayingGame");
    state.allowSceneActivation = false;
    // Holds activation until the load reaches 0.9, then waits two more seconds before switching.
    while (state.progress < 0.9f)
      yield return new WaitForSeconds(0.0f);
    yield return new WaitForSeconds(2f);
    state.allowSceneActivation = true;
    yield return state;
  }

  private IEnumerator DeleteStage()
  {
    File.Delete(Application.persistentDataPath + "/maplist.json");
    // Besides the list itself, only files whose names start with mapData are removed; other
    // downloaded names stay.
    string[] files = Directory.GetFiles(Application.persistentDataPath, "mapData*");
    foreach (string str in files)
      File.Delete(str);
    Application.LoadLevel("SceneDebugRoom");
    yield return null;
  }
}
