/*
 * Pause dialog that slides between its editor position and the screen centre. Its buttons resume
 * play through `SceneHopping`.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseDialog : MonoBehaviour
{
    private RectTransform rt;
    private SceneHopping sceneHopping;
    
	private Vector2 defaultPosition = Vector2.zero;

	void Start () {
        rt = GetComponent<RectTransform>();
        sceneHopping = FindObjectOfType<SceneHopping>();

		// The editor position is captured before `Hide`, so hiding returns the dialog to where it
		// was placed.
		defaultPosition = rt.anchoredPosition;

        Hide();
	}

	public void Show()
    {
        rt.anchoredPosition = Vector2.zero;
    }

    public void Hide()
    {
        rt.anchoredPosition = defaultPosition;
    }

    public void OnClickContinueButton()
    {
        Hide();
        sceneHopping.UnpauseGame();
    }

	public void OnClickRetryButton()
	{
		// Time is unpaused first. With `timeScale` at 0, the `WaitForSeconds` in the scene-loading
		// coroutines would never finish.
		sceneHopping.UnpauseGame();
		sceneHopping.OnClickRetryButton();
	}

    public void OnClickReturnWorldButton()
    {
        sceneHopping.UnpauseGame();
        sceneHopping.OnClickReturnWorldButton();
    }
}
