/*
 * World-map stage button. On start it unlocks itself if it is stage 1 or if the saved record of
 * the stage before it has a rank, and it hides the lock icon when unlocked. It picks a clear-rank
 * sprite from this stage's own record, or hides the icon. A click opens the stage dialog only when
 * the stage is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSymbol : MonoBehaviour
{
	// Member values.
	private Button button;
	private GameObject lockerIcon;
	private GameObject clearRankIcon;
	public Sprite rankIconS;
	public Sprite rankIconA;
	public Sprite rankIconB;
	public Sprite rankIconC;
	public Sprite rankIconD;
	[SerializeField] private StageSelectDialog stageSelectDialog;
	public int number = 1;
	private bool locked = true;


	// === Methods ===

	void Start ()
	{
		this.button = this.transform.FindChild ("Button").GetComponent<Button>();
		this.lockerIcon = this.transform.FindChild ("Locker").gameObject;
		this.clearRankIcon = this.transform.FindChild ("ClearRank").gameObject;

		// Decide locked.
		if ( this.number <= 1 )
		{
			this.locked = false;
		}
		else
		{
			StagePlayRecord record = SaveManager.loadStageRecord ( this.number - 1 );
			string rank = StagePlayRecord.Rank2String ( record.rank );
			if ( rank != string.Empty ) {
				this.locked = false;
			}
		}

		if ( !this.locked )
		{
			this.lockerIcon.SetActive (false);
			// Nothing here disables the button for locked stages; OnClick checks locked as well,
			// so clicking a locked stage does nothing.
			this.button.interactable = true;
		}


		// Decide rank.
		StagePlayRecord stageRecord = SaveManager.loadStageRecord (this.number);
		switch ( stageRecord.rank )
		{
			case StagePlayRecord.Rank.S:
				this.clearRankIcon.GetComponent<Image>().sprite = this.rankIconS;
				break;
			case StagePlayRecord.Rank.A:
				this.clearRankIcon.GetComponent<Image>().sprite = this.rankIconA;
				break;
			case StagePlayRecord.Rank.B:
				this.clearRankIcon.GetComponent<Image>().sprite = this.rankIconB;
				break;
			case StagePlayRecord.Rank.C:
				this.clearRankIcon.GetComponent<Image>().sprite = this.rankIconC;
				break;
			case StagePlayRecord.Rank.D:
				this.clearRankIcon.GetComponent<Image>().sprite = this.rankIconD;
				break;
			default:
				this.clearRankIcon.SetActive (false);
				break;
		}
	}


	public void OnClick ()
	{
		if ( !this.locked ) {
			this.stageSelectDialog.Show ( this.number );
		}
	}
}
