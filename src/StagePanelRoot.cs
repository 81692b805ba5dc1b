/*
 * After the goal, destroys every child `Panel` except goal panels, spreading the work over frames.
 */
using System.Collections;
using UnityEngine;

public class StagePanelRoot : MonoBehaviour
{
	void Start ()
	{
	}
    
	public void OnGoal()
	{
		StartCoroutine(DestroyPanels());
	}

	IEnumerator DestroyPanels()
	{
		Panel[] panels = transform.GetComponentsInChildren<Panel>();
		yield return null;
        
		int counter = 0;
		foreach (Panel p in panels)
		{
			Panel.KIND kind = p.GetKind();
			if (kind != Panel.KIND.GOAL)
			{
				DestroyObject(p.gameObject);
			}
			counter++;
			
			// The counter passes 30 after every 31 panels, so each frame handles at most 31.
			if (counter > 30)
			{
				yield return null;
				counter = 0;
			}
		}
	}
}
