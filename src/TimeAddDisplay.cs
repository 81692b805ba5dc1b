/*
 * Pops up a signed time change. The magnitude goes to a PictureNumber, and the sign picks both the
 * plus or minus sprite and the ShowUp or ShowDown animation. Zero counts as positive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeAddDisplay : MonoBehaviour
{
  public Sprite signPlus;
  public Sprite signMinus;
  public PictureNumber number;
  public UnityEngine.UI.Image sign;
  private Animator animator;

  private void Start()
  {
    this.animator = this.GetComponent<Animator>();
  }

  public void Show(int time)
  {
    this.number.SetValue(System.Math.Abs(time));
    if (time >= 0)
    {
      this.sign.sprite = this.signPlus;
      this.animator.SetTrigger("ShowUp");
    }
    else
    {
      this.sign.sprite = this.signMinus;
      this.animator.SetTrigger("ShowDown");
    }
  }
}
