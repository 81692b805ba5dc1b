/*
 * Fires the "In" and "Out" animator triggers to show and hide an overlay; the Animator is cached
 * in Start.
 */
using UnityEngine;

public class ProfileBlack : MonoBehaviour
{
  private Animator animator;

  private void Start()
  {
    this.animator = this.GetComponent<Animator>();
  }

  public void Show()
  {
    this.animator.SetTrigger("In");
  }

  public void Hide()
  {
    this.animator.SetTrigger("Out");
  }
}
