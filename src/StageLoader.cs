/*
 * Builds the selected stage when the play scene starts. It reads the stage's map data, mapDataN
 * from Resources or a stage pulled in the debug room ("dl:NAME", saved as NAME.json under
 * persistentDataPath), and lays its panel rows out under the stage panel root, the start row
 * furthest back and the goal row at z 0, each panel named after its prefab. It then hands GameMain
 * the rank thresholds and death rules, tells the player the stage is loaded and shows the
 * stage-open dialog once that is set up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;

public class StageLoader : MonoBehaviour
{
	// Parameters.
	[SerializeField] private GameObject[] prefabPanels;
	[SerializeField] private Transform stagePanelRoot;
	[SerializeField] private GameMain gameMain;
	[SerializeField] private PlayerControl playerControl;
	[SerializeField] private StageOpenDialog stageOpenDialog;
	[SerializeField] private float panelInterval = 2f;

	private static readonly StagePlayRecord.Rank[] ranks = {
		StagePlayRecord.Rank.S, StagePlayRecord.Rank.A, StagePlayRecord.Rank.B, StagePlayRecord.Rank.C, StagePlayRecord.Rank.D,
	};


	// === Methods ===

	void Start ()
	{
		base.StartCoroutine ( this.Load () );
	}


	private IEnumerator Load ()
	{
		// One frame passes first, so the player and the dialog have run their own Start.
		yield return null;

		string stage = SaveManager.loadSelectedStage ();
		var node = Json.Deserialize ( this.ReadMapData (stage) ) as Dictionary<string, object>;
		var rows = node["rows"] as List<object>;
		this.LayOutPanels ( rows );
		// The girl starts above the middle of the start row.
		this.playerControl.transform.position = new Vector3 ( 0f, 3f, ( 1 - rows.Count ) * this.panelInterval );
		this.SetRanks ( node );
		this.playerControl.OnFinishLoadStage ();

		this.stageOpenDialog.Setup ( SaveManager.loadSelectedStageNumber () );
		while ( !this.stageOpenDialog.Setuped ) {
			yield return null;
		}
		this.stageOpenDialog.Show ();
	}


	private string ReadMapData ( string stage )
	{
		if ( stage.StartsWith ("dl:") ) {
			return File.ReadAllText ( Application.persistentDataPath + "/" + stage.Substring (3) + ".json" );
		}
		TextAsset asset = Resources.Load (stage) as TextAsset;
		return asset.text;
	}


	private void LayOutPanels ( List<object> rows )
	{
		for ( int row = 0; row < rows.Count; ++row )
		{
			var panels = rows[row] as List<object>;
			for ( int column = 0; column < panels.Count; ++column )
			{
				GameObject prefab = System.Array.Find ( this.prefabPanels, p => p.name == (string)panels[column] );
				if ( prefab == null ) {
					continue;	// An empty name leaves a hole.
				}
				Vector3 position = new Vector3 (
					( column - ( panels.Count - 1 ) * 0.5f ) * this.panelInterval,
					0f,
					( row - ( rows.Count - 1 ) ) * this.panelInterval );
				GameObject panel = Instantiate ( prefab, position, Quaternion.identity ) as GameObject;
				panel.name = prefab.name;
				panel.transform.parent = this.stagePanelRoot;
			}
		}
	}


	private void SetRanks ( Dictionary<string, object> node )
	{
		var needScores = new Dictionary<StagePlayRecord.Rank, long>();
		var allowDeath = new Dictionary<StagePlayRecord.Rank, bool>();
		var rankNode = node.ContainsKey ("rank") ? node["rank"] as Dictionary<string, object> : null;
		var deathNode = node.ContainsKey ("allowDeath") ? node["allowDeath"] as Dictionary<string, object> : null;
		foreach ( StagePlayRecord.Rank rank in ranks )
		{
			string key = StagePlayRecord.Rank2String (rank);
			// Without a rank section the thresholds are the ones the rank dialog shows: 99999, and
			// 0 for D.
			needScores[rank] = rankNode != null ? (long)rankNode[key] : ( rank == StagePlayRecord.Rank.D ? 0 : 99999 );
			allowDeath[rank] = deathNode == null || (bool)deathNode[key];
		}
		this.gameMain.SetRankNeedScores ( needScores );
		this.gameMain.SetRankAllowDeath ( allowDeath );
	}
}
