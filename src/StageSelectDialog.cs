/*
 * Stage dialog on the world map. Show fills in the stage number, best score, best time and rank
 * icon from the saved record, loads the stage thumbnails from Resources and plays the In
 * animation. The start button stores the chosen map data name and stage number and plays a random
 * entry voice. A coroutine then removes world-map objects and loads the play scene. The rank
 * button passes the current stage number to the threshold dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Analytics;

public class StageSelectDialog : MonoBehaviour
{
	// Parameters.
	[SerializeField] private PictureNumber numberLabel;
	[SerializeField] private PictureNumber bestScore;
	[SerializeField] private PictureNumber bestTimeMin;
	[SerializeField] private PictureNumber bestTimeSecond;
	[SerializeField] private PictureNumber bestTimeThird;
	[SerializeField] private Image clearRankIcon;
	[SerializeField] private Sprite[] rankSprites;
	[SerializeField] private AudioClip[] voiceEnter;
	[SerializeField] private StageSelectDialogRankProvision rankProvision;
	[SerializeField] private Image[] thumbnails;

	// Member values.
	private Animator animator;
	private AudioSource audioSource;
	/// <summary>
	/// The stage last passed to Show; the start and rank buttons read it, so Show must run before
	/// either of them.
	/// </summary>
	private int number = 1;



	// === Methods ===

	void Start ()
	{
		this.animator = this.gameObject.GetComponent<Animator>();
		this.audioSource = this.GetComponent<AudioSource>();
	}


	public void Show ( int stageNumber )
	{
		this.number = stageNumber;
		
		this.numberLabel.SetValue ( stageNumber );

		StagePlayRecord record = SaveManager.loadStageRecord (stageNumber);
		this.bestScore.SetValue (record.totalScore);
		// The recorded seconds are split into minutes, seconds and hundredths: 83.456 s gives 1,
		// 23 and 45. Minutes only runs 0 to 59, so whole hours are not shown.
		System.TimeSpan totalSeconds = System.TimeSpan.FromSeconds ( record.time );
		this.bestTimeMin.SetValue ( totalSeconds.Minutes );
		this.bestTimeSecond.SetValue ( totalSeconds.Seconds );
		this.bestTimeThird.SetValue ( totalSeconds.Milliseconds / 10 );

		// Alpha is reset to opaque because an unranked record in an earlier Show makes the icon
		// transparent instead of clearing its sprite.
		this.clearRankIcon.color = Color.white;
		switch ( StagePlayRecord.Rank2String (record.rank) )
		{
			case "S":
				this.clearRankIcon.sprite = this.rankSprites[0];
				break;
			case "A":
				this.clearRankIcon.sprite = this.rankSprites[1];
				break;
			case "B":
				this.clearRankIcon.sprite = this.rankSprites[2];
				break;
			case "C":
				this.clearRankIcon.sprite = this.rankSprites[3];
				break;
			case "D":
				this.clearRankIcon.sprite = this.rankSprites[4];
				break;
			default:
				this.clearRankIcon.color = new Color (1f, 1f, 1f, 0f);
				break;
		}

		// Display thumbnail.  
		for ( int i = 0; i < this.thumbnails.Length; ++i )
		{
			// Thumbnails are named by stage and slot index; if no resource is found, the slot
			// keeps its previous sprite.
			Sprite[] ss = Resources.LoadAll<Sprite>("StageThumbnail/thumbnail_stage_" + stageNumber + "_" + i);
			if ( ss != null && ss.Length > 0 )
			{
				this.thumbnails[i].sprite = ss[0];
			}
		}

		this.transform.localPosition = new Vector3 (0f, 0f, 0f);
		this.animator.SetTrigger ("In");
	}


	public void Hide ()
	{
		this.animator.SetTrigger ("Out");
	}


	public void OnClickCloseButton ()
	{
		this.Hide ();
	}


	public void OnClickRankProvisionShowButton ()
	{
		this.rankProvision.Show (this.number);
	}


	public void OnClickStartButton ()
	{
		string[] mapDatas = {
			"mapData1", "mapData2", "mapData3", "mapData4", "mapData5",
			"mapData6", "mapData7", "mapData8", "mapData9", "mapData10",
		};

		// Stage numbers start at 1, so stage 1 stores mapData1.
		SaveManager.saveSelectedStage (mapDatas [this.number - 1]);
		SaveManager.saveSelectedStageNumber ( this.number );

		this.audioSource.clip = this.voiceEnter [Random.Range (0, this.voiceEnter.Length)];
		this.audioSource.Play ();

		base.StartCoroutine ("LoadPlayScene");
	}


	private IEnumerator LoadPlayScene () {

		yield return new WaitForSeconds ( 1f );

		// Those objects have DIDAttachBehiaviour, The Attached Scene is Playing-scene.
		GameObject worldScroll = GameObject.Find ("WorldScroll");
		GameObject worldFarCloud = GameObject.Find ("WorldFarCloud");
		GameObject worldBgScroll = GameObject.Find ("WorldBgScroll");
		GameObject simpleLoadingCanvas = GameObject.Find ("SimpleLoadingCanvas");

		Destroy (worldScroll);
		Destroy (worldFarCloud);
		Destroy (worldBgScroll);
		Destroy (simpleLoadingCanvas);

		// Unlike the other loaders, this one shows no loading overlay; the object named
		// SimpleLoadingCanvas was destroyed above.
		AsyncOperation state = Application.LoadLevelAsync ( "ScenePlayingGame" );
		state.allowSceneActivation = false;
		while ( state.progress < 0.9f ) {
			yield return null;
		}

		yield return new WaitForSeconds ( 2f );
		state.allowSceneActivation = true;

		yield return state;
	}
}
