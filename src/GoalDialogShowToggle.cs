/*
 * Toggles a set of UI objects between visible and hidden on each click. Hiding records each
 * object's anchored position and scale, then moves it far away and shrinks it to zero. Showing
 * restores the recorded values.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoalDialogShowToggle : MonoBehaviour
{
	[SerializeField]
	private RectTransform[] togglableObjects;

	private bool isShow = true;

	private Dictionary<RectTransform, Vector2> objectsOriginalAnchoredPositions = new Dictionary<RectTransform, Vector2>();
	
	private Dictionary<RectTransform, Vector3> objectsOriginalScales = new Dictionary<RectTransform, Vector3>();

	void Start ()
	{
	}

    public void OnClick()
    {
		// `isShow` starts true, so the first click hides. The restore branch reads only values
		// recorded by an earlier hide, so the dictionaries are always filled before they are read.
		if (isShow)
		{
			foreach (var rt in togglableObjects)
			{
				objectsOriginalAnchoredPositions[rt] = rt.anchoredPosition;
				objectsOriginalScales[rt] = rt.transform.localScale;
				
				rt.anchoredPosition = new Vector2(10000, 10000);
				rt.transform.localScale = Vector3.zero;
			}
		}
		else
		{
			foreach (var rt in togglableObjects)
			{
				rt.anchoredPosition = objectsOriginalAnchoredPositions[rt];
				rt.transform.localScale = objectsOriginalScales[rt];
			}
		}
		
		isShow = !isShow;
    }
}
