using System.Collections.Generic;
using UnityEngine;

public class GoalDialogShowToggle : MonoBehaviour
{
	[SerializeField]
	private RectTransform[] togglableObjects;

	private bool isShow = true;

	private Dictionary<RectTransform, object> objectsOriginalAnchoredPositions = new Dictionary<RectTransform, object>();
	
	private Dictionary<RectTransform, object> objectsOriginalScales = new Dictionary<RectTransform, object>();

	void Start ()
	{
	}

    public void OnClick()
    {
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
				rt.anchoredPosition = (Vector2)objectsOriginalAnchoredPositions[rt];
				rt.transform.localScale = (Vector3)objectsOriginalScales[rt];
			}
		}
		
		isShow = !isShow;
    }
}
