/*
 * Sways a UI element sideways. Exec tweens it out by moveVolume and back, twice, with ease-in-out,
 * each leg taking about 0.77 seconds. It then pauses for intervalTimeSecond and restarts itself.
 * iTween sends each interpolated Vector2 to Move, which writes the anchored position.
 */
using UnityEngine;
using System.Collections;

public class CloudAnimation : MonoBehaviour
{
	// === Members ===

	public float moveVolume = 10f;
	public float intervalTimeSecond = 1f;

	// Local values.
	private RectTransform rc;
	private Vector2 originPosition = Vector2.zero;
	private Vector2 targetPosition = Vector2.zero;


	// === Methods ===

	void Start ()
	{
		this.rc = this.GetComponent<RectTransform>();
		this.originPosition = this.rc.anchoredPosition;
		// The target is computed once from the starting position, so changing moveVolume after
		// Start has no effect; with the default 10, an element at x swings between x and x+10.
		this.targetPosition = new Vector2 ( this.originPosition.x + this.moveVolume, this.originPosition.y );

		StartCoroutine ( this.Exec () );
	}


	private IEnumerator Exec ()
	{
		float time = 0.76666665f;
		// Each leg starts from the current position instead of the previous endpoint, so a leg
		// that ends short is absorbed instead of accumulating.
		iTween.ValueTo (
			this.rc.gameObject,
			iTween.Hash (
				"from", this.rc.anchoredPosition,
				"to", this.targetPosition,
				"easeType", iTween.EaseType.easeInOutQuad,
				"time", time,
				"onupdatetarget", this.gameObject,
				"onupdate", "Move"
			)
		);
		yield return new WaitForSeconds ( time );

		iTween.ValueTo (
			this.rc.gameObject,
			iTween.Hash (
				"from", this.rc.anchoredPosition,
				"to", this.originPosition,
				"easeType", iTween.EaseType.easeInOutQuad,
				"time", time,
				"onupdatetarget", this.gameObject,
				"onupdate", "Move"
			)
		);
		yield return new WaitForSeconds ( time );

		iTween.ValueTo (
			this.rc.gameObject,
			iTween.Hash (
				"from", this.rc.anchoredPosition,
				"to", this.targetPosition,
				"easeType", iTween.EaseType.easeInOutQuad,
				"time", time,
				"onupdatetarget", this.gameObject,
				"onupdate", "Move"
			)
		);
		yield return new WaitForSeconds ( time );

		iTween.ValueTo (
			this.rc.gameObject,
			iTween.Hash (
				"from", this.rc.anchoredPosition,
				"to", this.originPosition,
				"easeType", iTween.EaseType.easeInOutQuad,
				"time", time,
				"onupdatetarget", this.gameObject,
				"onupdate", "Move"
			)
		);

		yield return new WaitForSeconds ( time );
		yield return new WaitForSeconds ( this.intervalTimeSecond );

		StartCoroutine ( Exec () );
	}


	public void Move ( Vector2 position ) {
		this.rc.anchoredPosition = position;
	}
}
