/*
 * Hides the in-play UI by firing the animator's "Hide" trigger.
 */
using UnityEngine;

public class PlayingUi : MonoBehaviour
{
	private Animator animator;

	void Start ()
	{
	    animator = GetComponent<Animator>();
	}
    
	public void Hide()
	{
        animator.SetTrigger("Hide");
	}
}
