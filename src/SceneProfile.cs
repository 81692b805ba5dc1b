/*
 * Returns from the profile screen to the options scene. A loading indicator is shown, the load is
 * held until progress reaches 0.9, and the switch happens after half a second more.
 */
using System.Collections;
using UnityEngine;

public class SceneProfile : MonoBehaviour
{
  public void Exit()
  {
    this.StartCoroutine(this.LoadScene("SceneOption"));
  }

  private IEnumerator LoadScene(string scene)
  {
    NowLoadingSimple.Show();
    AsyncOperation state = Application.LoadLevelAsync(scene);
    state.allowSceneActivation = false;
    while (state.progress < 0.9f)
      yield return new WaitForSeconds(0.1f);
    yield return new WaitForSeconds(0.5f);
    state.allowSceneActivation = true;
    yield return state;
  }
}
