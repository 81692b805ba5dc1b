/*
 * Scrolls a cloud layer rightward forever. Each Exec pass snaps the layer back to its start
 * position and has iTween tween a Vector2 over six seconds to 1136 units to the right. Each value
 * is delivered to Move.
 */
using UnityEngine;
using System.Collections;

public class BackgroundScrollCloud : MonoBehaviour
{
	// Member values.
	private RectTransform rc;
	private Vector2 originPosition = Vector2.zero;
	private Vector2 targetPosition = Vector2.zero;


	// === Methods ===

	void Start ()
	{
		this.rc = this.GetComponent<RectTransform>();
		this.originPosition = this.rc.anchoredPosition;
		this.targetPosition = new Vector2 ( this.originPosition.x + 1136f, this.originPosition.y );

		StartCoroutine ( this.Exec () );
	}


	private IEnumerator Exec ()
	{
		float time = 6f;
		this.GetComponent<RectTransform>().anchoredPosition = this.originPosition;
		iTween.ValueTo (
			this.rc.gameObject,
			iTween.Hash (
				"from", this.rc.anchoredPosition,
				"to", this.targetPosition,
				"time", time,
				"onupdatetarget", this.gameObject,
				"onupdate", "Move")
			);
		yield return new WaitForSeconds ( time );
		// Exec restarts itself after the tween's duration instead of looping the tween, so the
		// snap-back at the top of Exec produces the wraparound.
		StartCoroutine ( Exec () );
	}


	public void Move ( Vector2 position ) {
		this.rc.anchoredPosition = position;
	}
}
