/*
 * World-map scene controller: at start it opens the tutorial window by the world-map rule, once the
 * window's own Start has run. One button jumps straight to the debug room scene. The back button
 * returns to the title through a loading overlay, held scene activation and a two-second delay.
 */
using UnityEngine;
using System.Collections;

public class SceneWorld : MonoBehaviour
{
	// Parameters.
	[SerializeField] private TutorialWindow tutorialWindow;


	// === Methods ===

	void Start ()
	{
		base.StartCoroutine (this.OpenTutorial());
	}


	private IEnumerator OpenTutorial ()
	{
		// Waits a frame, so the window's own Start has run before it opens.
		yield return null;
		this.tutorialWindow.Open (true);
	}


	void Update ()
	{
	}


	public void OnClickKohaneRoom ()
	{
		Application.LoadLevel ("SceneDebugRoom");
	}


	public void OnClickBackButton ()
	{
		base.StartCoroutine (this.LoadSceneTitle());
	}


	private IEnumerator LoadSceneTitle ()
	{
		NowLoadingSimple.Show ();
		AsyncOperation state = Application.LoadLevelAsync ("SceneTitle");
		state.allowSceneActivation = false;
		while ( state.progress < 0.9f) {
			yield return null;
		}
		
		yield return new WaitForSeconds ( 2f );
		state.allowSceneActivation = true;

		NowLoadingSimple.Hide ();
		
		yield return state;
	}
}
