/*
 * Rank-threshold dialog. Show reads the stage's mapData JSON from Resources, writes the S to D
 * threshold scores into five PictureNumbers, hides the stage dialog's close button and plays In.
 * OnFinishOut shows that button again, so the stage dialog cannot be closed while this one is
 * open.
 */
using UnityEngine;

public class StageSelectDialogRankProvision : MonoBehaviour
{
	// Parameters.
	[SerializeField] private PictureNumber scoreS;
	[SerializeField] private PictureNumber scoreA;
	[SerializeField] private PictureNumber scoreB;
	[SerializeField] private PictureNumber scoreC;
	[SerializeField] private PictureNumber scoreD;
	[SerializeField] private GameObject baseDialogCloseButton;

	// Member values.
	private Animator animator;

	void Start ()
	{
		this.animator = this.GetComponent<Animator>();
	}


	public void Show ( int stageNumber )
	{
		string mapDataFileName = "mapData" + stageNumber.ToString ();
		TextAsset asset = Instantiate (Resources.Load (mapDataFileName)) as TextAsset;
		string t = asset.text;
		var node = MiniJSON.Json.Deserialize ( t ) as System.Collections.Generic.Dictionary<string, object>;

		if ( node.ContainsKey ("rank") )
		{
			var ranknode = node["rank"] as System.Collections.Generic.Dictionary<string, object>;
			// MiniJSON returns whole numbers as long, so each boxed value is unboxed as long
			// before it is narrowed to int.
			this.scoreS.SetValue ( (int)(long)ranknode["S"] );
			this.scoreA.SetValue ( (int)(long)ranknode["A"] );
			this.scoreB.SetValue ( (int)(long)ranknode["B"] );
			this.scoreC.SetValue ( (int)(long)ranknode["C"] );
			this.scoreD.SetValue ( (int)(long)ranknode["D"] );
		}
		else
		{
			// Without a rank section, every threshold shows 99999 except D, which shows 0.
			this.scoreS.SetValue ( 99999 );
			this.scoreA.SetValue ( 99999 );
			this.scoreB.SetValue ( 99999 );
			this.scoreC.SetValue ( 99999 );
			this.scoreD.SetValue ( 00000 );
		}

		this.baseDialogCloseButton.SetActive (false);

		this.animator.SetTrigger ("In");
	}


	public void OnClickCloseButton ()
	{
		this.animator.SetTrigger ("Out");
	}


	public void OnFinishOut ()
	{
		this.baseDialogCloseButton.SetActive (true);
	}
}
