/*
 * Handles scene-level actions for the play scene: retry, next stage, return to the world, the
 * debug back button, pause, rewarded-ad continue, and screenshot sharing. Pausing works through
 * `Time.timeScale`, with `isPause` guarding against reopening the dialog. Scene loads run as
 * coroutines that hold activation until loading reaches 0.9 progress and a delay has passed.
 * `OnGoal` removes the pause and game-over controls once the stage is cleared.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;

public class SceneHopping:MonoBehaviour
{
	private bool isPause;
	
	public PauseDialog pauseDialog;

    private GameMain gameMain;

    [SerializeField]
    private GameObject shareButton;

	[SerializeField]
	private GameObject gameoverDialog;

    [SerializeField] private GameObject pauseButton;

	void Start ()
	{
		isPause = false;

        gameMain = FindObjectOfType<GameMain>();
	}
	
	public void OnClickBackButton()
	{
		Application.LoadLevel("SceneDebugRoom");
	}
    
	public void OnClickRetryButton()
	{
		StartCoroutine("LoadScenePlay");
	}

    public void OnClickContinueButton()
    {
        // If no ad is ready, the click does nothing. Only a finished ad calls `gameMain.Continue`,
        // while a failed or skipped ad leaves the game over.
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions();
            options.resultCallback = (result =>
            {
                switch (result)
                {
                    case ShowResult.Failed:
                        break;
                    case ShowResult.Finished:
                        gameMain.Continue();
                        break;
                    case ShowResult.Skipped:
                        break;
                    default:
                        Debug.LogError("SceneHopping#OnClickContinueButton: Unknown");
                        break;
                }
            });

            Advertisement.Show("rewardedVideo", options);
        }
    }

    public void OnClickReturnWorldButton()
    {
        StartCoroutine(LoadSceneWorld());
    }
    
	public void OnClickNextStageButton()
	{
		string[] files = new string[] {"mapData1","mapData2","mapData3","mapData4","mapData5","mapData6","mapData7","mapData8","mapData9","mapData10"};
		int selectedStageNumber = SaveManager.loadSelectedStageNumber();
        
		// The next number is clamped to 1..10 and used as a 1-based index into `files`. An unset 0
		// becomes stage 1, and stage 10 becomes 11, which clamps back to 10 and reloads
		// `mapData10`.
		selectedStageNumber ++;
		if (selectedStageNumber < 1)
		{
			selectedStageNumber = 1;
		}
		else if (selectedStageNumber > 10)
		{
			selectedStageNumber = 10;
		}
		
		SaveManager.saveSelectedStage(files[selectedStageNumber -1]);
		SaveManager.saveSelectedStageNumber(selectedStageNumber);
		StartCoroutine("LoadScenePlay");
	}

    public void OnClickGamePauseButton()
    {
		if (!isPause)
		{
			pauseDialog.Show();
			PauseGame();
		}
    }
    
	public void PauseGame()
	{
		Time.timeScale = 0f;
		isPause = true;
	}
    
	public void UnpauseGame()
	{
		Time.timeScale = 1f;
		isPause = false;
	}

	private IEnumerator LoadScenePlay()
	{
		// This delay uses scaled time, so it stalls if `timeScale` is still 0.
		yield return new WaitForSeconds(1f);

		var async = Application.LoadLevelAsync("ScenePlayingGame");
		async.allowSceneActivation = false;
		// With activation held, async loading stops at 0.9 progress. The loop therefore waits
		// there instead of for 1.0, then lets 2 more seconds pass before the switch.
		while (async.progress < 0.9f)
		{
			yield return null;
		}

		yield return new WaitForSeconds(2f);

		async.allowSceneActivation = true;

		yield return async;
	}

	private  IEnumerator LoadSceneWorld()
	{
		NowLoadingSimple.Show();
		
		var async = Application.LoadLevelAsync("SceneWorld");
		async.allowSceneActivation = false;
		while (async.progress < 0.9f)
		{
			yield return null;
		}

		yield return new WaitForSeconds(1f);

		async.allowSceneActivation = true;
		
		// The loading indicator is hidden as soon as activation is allowed.
		NowLoadingSimple.Hide();
		
		yield return async;
	}

    public void OnClickShareButton()
    {
        StartCoroutine(Share());
    }

    public void OnGoal()
    {
        // Removes the pause dialog, game-over dialog and pause button after the goal.
        DestroyObject(pauseDialog.gameObject);
        DestroyObject(gameoverDialog.gameObject);
        DestroyObject(pauseButton.gameObject);
    }
    
    private IEnumerator Share()
    {
        var fileName = "image.png";
        var imagePath = Application.persistentDataPath + "/" + fileName;

        var shareButtonRectTransform = shareButton.GetComponent<RectTransform>();
        var sharedButtonOriginPosition = shareButtonRectTransform.anchoredPosition;
        // The share button is moved off-screen for one frame so it is not in the screenshot, then
        // put back.
        shareButtonRectTransform.anchoredPosition = new Vector2(-1136, 0);
        
        yield return new WaitForEndOfFrame();
        
        // The old file is deleted so the polling loop below waits for the new capture. That loop
        // checks every 0.1 seconds for a file that exists and is non-empty.
        File.Delete(imagePath);
        Application.CaptureScreenshot(fileName);

        shareButtonRectTransform.anchoredPosition = sharedButtonOriginPosition;
        
        NowLoadingSimple.Show();

        while (true)
        {
            yield return new WaitForSeconds(.1f);
            var fi = new FileInfo(imagePath);
            if(fi.Exists && fi.Length > 0)
                break;
        }
        
        // Sharing happens only on Android and iPhone. Other platforms just hide the loading
        // indicator.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                SocialConnector.Share("ステージ " + SaveManager.loadSelectedStageNumber() + " クリア！ #こはね #ホッピングガールこはねちゃん ", "https://play.google.com/store/apps/details?id=com.example.hoppinggirl", imagePath);
                break;
        }
        
        NowLoadingSimple.Hide();
    }
}
