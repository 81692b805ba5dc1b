/*
 * Shows the player's progress from the start panel to the goal panel in two ways: a symbol moved
 * along a circular arc and a number from 0 to 100. Start puts the symbol at the beginning of the
 * arc. Play launches Exec, which first polls until the scene objects exist. Exec then samples the
 * player's z position every 0.03 seconds until Goal sets the goaled flag, after which it snaps to
 * 100 and stops.
 */
using System;
using System.Collections;
using UnityEngine;

public class PositionBar : MonoBehaviour
{
  private GameObject goalField;
  private GameObject startField;
  private GameObject player;
  private PictureNumber pictNumber;
  private RectTransform playerSymbol;
  private bool goaled;

  private void Start()
  {
    pictNumber = transform.FindChild("PictureNumber").GetComponent<PictureNumber>();
    playerSymbol = transform.FindChild("PlayerSymbol").GetComponent<RectTransform>();
    this.UpdateFacePosition(0.0f);
    this.pictNumber.SetValue(0);
  }

  private IEnumerator Exec()
  {
    while (this.goalField == null)
    {
      this.goalField = GameObject.Find("PanelGoal");
      yield return new WaitForSeconds(0.1f);
    }
    while (this.startField == null)
    {
      this.startField = GameObject.Find("PanelStart");
      yield return new WaitForSeconds(0.1f);
    }
    while (this.player == null)
    {
      this.player = GameObject.Find("Kohane");
      yield return new WaitForSeconds(0.1f);
    }
    float startPosition = this.startField.transform.position.z;
    float goalPosition = this.goalField.transform.position.z;
    // Shifts the goal and the player by the same absolute start z. For example, with start z -10,
    // goal z 90 and player z 40, the goal becomes 100 and the player 50, so per is 0.5.
    goalPosition += Mathf.Abs(startPosition);
    while (true)
    {
      float playerPosition = this.player.transform.position.z;
      playerPosition += Mathf.Abs(startPosition);
      float per = playerPosition / goalPosition;
      // Clamps per to the range 0 to 1, so standing behind the start or beyond the goal never
      // moves the symbol off the arc.
      per = Mathf.Max(0.0f, per);
      per = Mathf.Min(1f, per);
      this.UpdateFacePosition(per);
      this.pictNumber.SetValue((int) System.Math.Truncate(per * 100f));
      yield return new WaitForSeconds(0.03f);
      // Goaled is checked after the wait, so one more regular sample is drawn before the bar snaps
      // to 100 and the loop ends.
      if (this.goaled)
      {
        this.UpdateFacePosition(1f);
        this.pictNumber.SetValue(100);
        break;
      }
    }
    yield return null;
  }

  private void UpdateFacePosition(float per)
  {
    // Maps per onto an arc of 55 degrees with radius 130 around the anchor: 0 gives 290 degrees, 1
    // gives 345 degrees, and 0.5 gives 317.5 degrees.
    float angle = 290f + 55f * per;
    float radian = angle * Mathf.Deg2Rad;
    float radius = 130f;
    this.playerSymbol.anchoredPosition = new Vector2(radius * Mathf.Cos(radian), radius * Mathf.Sin(radian));
  }

  public void Play()
  {
    this.StartCoroutine("Exec");
  }

  public void Goal()
  {
    this.goaled = true;
  }
}
