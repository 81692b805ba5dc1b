/*
 * Paged tutorial window. Open resets to the first page and, when opened from the world map, shows
 * only on the first visit according to a saved flag. Flip activates only the current page and
 * starts that page's voice once per opening, tracked in playedVoice. Close and every page change
 * stop both voice coroutines and the AudioSource, so clips never overlap.
 */
using UnityEngine;
using System.Collections;

public class TutorialWindow : MonoBehaviour
{
	// Parameters.
	[SerializeField] private GameObject[] pages;
	[SerializeField] private AudioClip voiceP1;
	[SerializeField] private AudioClip voiceP2_1;
	[SerializeField] private AudioClip voiceP2_2;

	// Member values.
	private int pageNumber = 0;
	private RectTransform rc;
	private Animator animator;
	private AudioSource audioSource;
	/// <summary>
	/// One flag per voiced page, with the same indices as pages; the voice coroutines set them and
	/// Open clears them, so voices replay on every opening.
	/// </summary>
	private bool[] playedVoice = new bool[2];
	
	
	// === Methods ===

	void Start () {
		this.rc = this.GetComponent<RectTransform> ();
		this.animator = this.GetComponent<Animator>();
		this.audioSource = this.GetComponent<AudioSource>();
		this.pageNumber = 0;
		for ( int i = 0; i < this.pages.Length; ++i ) {
			this.pages[i].SetActive(i == this.pageNumber);
			this.playedVoice[i] = false;
		}
	}
	

	public void Open ( bool isInWorld = false )
	{
		this.pageNumber = 0;
		for ( int i = 0; i < this.pages.Length; ++i ) {
			this.playedVoice[i] = false;	// Init.
		}

		// Rule for displying tutorial in world.
		if ( isInWorld )
		{
			// The flag is saved before the window opens, so the world-map tutorial appears at most
			// once even if the player closes it at once.
			if ( SaveManager.loadPlayedTutorialInWorld () ) {
				return;
			}
			SaveManager.savePlayedTutorialInWorld ();
		}

		this.Flip ();
		this.animator.SetTrigger ( "Open" );
	}


	public void Close ()
	{
		this.animator.SetTrigger("Close");

		// These coroutines were started by name, which is what lets StopCoroutine(string) stop
		// them.
		this.StopCoroutine ("PlayVoiceP1");
		this.StopCoroutine ("PlayVoiceP2");
		this.audioSource.Stop ();
	}


	public void FlipForward ()
	{
		this.pageNumber++;
		this.Flip();
	}


	public void FlipBack ()
	{
		this.pageNumber--;
		this.Flip();
	}


	private void Flip ()
	{
		for ( int i = 0; i < this.pages.Length; ++i ) {
			this.pages[i].SetActive(i == this.pageNumber);
			if ( i == this.pageNumber )
			{
				this.StopCoroutine ("PlayVoiceP1");
				this.StopCoroutine ("PlayVoiceP2");
				this.audioSource.Stop ();
				this.PlayVoice(i);
			}
		}
	}

	private void PlayVoice (int page)
	{
		if ( !this.playedVoice[page] )
		{
			switch ( page )
			{
			case 0:
				this.StartCoroutine ("PlayVoiceP1");
				break;
			case 1:
				this.StartCoroutine ("PlayVoiceP2");
				break;
			default:
				Debug.LogError ("Tutorial PlayVoice: Unkwon Page!");
				break;
			}
		}
	}

	private IEnumerator PlayVoiceP1 () {
		this.playedVoice [0] = true;

		this.audioSource.clip = this.voiceP1;
		this.audioSource.Play ();

		yield return null;
	}


	private IEnumerator PlayVoiceP2 () {
		this.playedVoice [1] = true;

		this.audioSource.clip = this.voiceP2_1;
		this.audioSource.Play ();

		// Page two plays its first clip and switches to the second after three seconds; leaving
		// the page earlier stops the coroutine before the switch.
		yield return new WaitForSeconds ( 3f );
		this.audioSource.clip = this.voiceP2_2;
		this.audioSource.Play ();

		yield return null;
	}
}
