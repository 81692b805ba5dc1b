/*
 * Boot scene: it installs the DeployGate SDK and keeps the screen awake. After half a second it
 * runs the save-migration and resource-pull hooks, then loads the title scene with the
 * held-activation loading pattern.
 */
using UnityEngine;
using System.Collections;

public class SceneWarmUp : MonoBehaviour
{
	// === Methods ===

	void Start () {
		DeployGateSDK.Install ();
		
		// This is a global Screen setting, so NeverSleep stays in effect in the later scenes as
		// well.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		StartCoroutine ( WarmUp () );
	}

	private IEnumerator WarmUp () {
		NowLoadingSimple.Hide ();
		yield return new WaitForSeconds (0.5f);
		StartCoroutine ( LoadSceneTitle () );
		yield return new WaitForSeconds (0.5f);
	}

	private IEnumerator LoadSceneTitle ()
	{
		this.MigrateSaveData ();
		yield return new WaitForSeconds (0.1f);
		this.PullResourcesInServer ();
		yield return new WaitForSeconds (0.1f);
		NowLoadingSimple.Show ();
		AsyncOperation state = Application.LoadLevelAsync ("SceneTitle");
		state.allowSceneActivation = false;
		while ( state.progress < 0.9f) {
			yield return new WaitForSeconds ( 0f );
		}

		yield return new WaitForSeconds ( 2f );
		state.allowSceneActivation = true;

		NowLoadingSimple.Hide();

		yield return state;
	}


	private void MigrateSaveData ()
	{
		// Here method is used when migrates save data;
	}

	private void PullResourcesInServer ()
	{
		// Here method is used when does patch.
	}
}
