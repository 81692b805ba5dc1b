/*
 * Fires a named trigger on the first Animator found on this object or its children; Start must run
 * before Action.
 */
using UnityEngine;

public class HopControl : MonoBehaviour {
	private Animator animator;

	void Start ()
	{	
		animator = this.gameObject.GetComponentInChildren<Animator>();
	}

	public void Action ( string actionName )
	{
		animator.SetTrigger (actionName);
	}

	
}
