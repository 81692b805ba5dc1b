/*
 * Drives the game-over panel. It slides the panel on or off screen, plays a voice clip chosen from
 * the player's `causeOfDeath`, and shows the continue button only when the network is reachable.
 * `Show` and `Hide` move the panel through its anchored position, with `Show` also firing the "In"
 * animator trigger. Voice clips share one `AudioSource`, so each new clip replaces the one before.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverDialog : MonoBehaviour
{
    private RectTransform rt;
    private AudioSource audioSource;
	
	[SerializeField] private GameObject buttonContinue;
    
    [SerializeField] private AudioClip voiceGameOverKohaneSorry;
    [SerializeField] private AudioClip voiceGameOverByTimeUp;
    [SerializeField] private AudioClip voiceGameOverByFall;
    [SerializeField] private AudioClip voiceGameOverBySkullPanel;

    [SerializeField] private PlayerControl kohane;

	void Start () {
        rt = GetComponent<RectTransform>();
        audioSource = GetComponent<AudioSource>();

		Hide();
	}

    /// <summary>
    /// `rt` is fetched lazily here and in `Hide`, because either may run before `Start` has cached
    /// it.
    /// </summary>
    public void Show()
    {
        if (rt == null)
        {
            rt = GetComponent<RectTransform>();
        }
		rt.anchoredPosition = new Vector2(0, 0);
        GetComponent<Animator>().SetTrigger("In");
    }

	public void Hide()
	{
        if (rt == null)
        {
            rt = GetComponent<RectTransform>();
        }
        // An x of -1136 places the panel off-screen to the left.
        rt.anchoredPosition = new Vector2(-1136, 0);
	}

    public void CallGameOverVoice()
    {
        switch (kohane.causeOfDeath)
        {
            case PlayerControl.CauseOfDeath.Fall:
                audioSource.clip = voiceGameOverByFall;
                audioSource.Play();
                break;
            case PlayerControl.CauseOfDeath.SkullPanel:
                audioSource.clip = voiceGameOverBySkullPanel;
                audioSource.Play();
                break;
            case PlayerControl.CauseOfDeath.TimeUp:
                // A time-up plays two clips in sequence through a coroutine instead of one clip
                // directly.
                StartCoroutine(CallGameOverVoiceTimeUp());
                break;
            default:
                Debug.LogError("CallGameOverVoice: Unknown cause of death.");
                break;
        }
    }
    
    private IEnumerator CallGameOverVoiceTimeUp()
    {
        audioSource.clip = voiceGameOverKohaneSorry;
        audioSource.Play();
                
        // This waits 1.876 seconds of scaled time before swapping in the second clip on the same
        // source.
        yield return new WaitForSeconds(1.876f);
        
        audioSource.clip = voiceGameOverByTimeUp;
        audioSource.Play();
    }

	public void ShowButtonsByNetworkState()
	{
		// The continue button is enabled only for carrier or local-area reachability. The continue
		// flow in `SceneHopping` depends on showing an ad.
		switch (Application.internetReachability)
		{
			case NetworkReachability.NotReachable:
				buttonContinue.SetActive(false);
				break;

			case NetworkReachability.ReachableViaCarrierDataNetwork:
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				buttonContinue.SetActive(true);
				break;

			default:
				buttonContinue.SetActive(false);
				break;
		}
	}
}
