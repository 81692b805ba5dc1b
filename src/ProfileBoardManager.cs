/*
 * Keeps one ProfileBoard per character key, plus a touch blocker that stops input while a board is
 * open. Show opens a board and enables the blocker at once. Hide starts the board's out animation
 * and releases the blocker only 1.4 seconds later, through MonitorClose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProfileBoardManager : MonoBehaviour
{
  /// <summary>
  /// Keys are the lowercase names that Show and Hide accept. ProfileCharacter passes its GameObject
  /// name, so those objects must be named kohane, tobio or hop.
  /// </summary>
  private Dictionary<string, ProfileBoard> boards = new System.Collections.Generic.Dictionary<string, ProfileBoard>();
  private GameObject touchBlocker;

  private void Start()
  {
    this.boards["kohane"] = this.transform.FindChild("BoardKohane").GetComponent<ProfileBoard>();
    this.boards["tobio"] = this.transform.FindChild("BoardTobio").GetComponent<ProfileBoard>();
    this.boards["hop"] = this.transform.FindChild("BoardHop").GetComponent<ProfileBoard>();
    this.touchBlocker = this.transform.FindChild("TouchBlocker").gameObject;
    // Starts disabled, so input reaches the scene until a board is shown.
    this.touchBlocker.SetActive(false);
  }

  public void Show(string character)
  {
    // Only the three keys filled in Start are accepted; any other name is logged instead of
    // causing a dictionary lookup failure.
    switch (character)
    {
      case "kohane":
      case "tobio":
      case "hop":
        this.boards[character].Show();
        this.touchBlocker.SetActive(true);
        break;
      default:
        Debug.LogError("ProfileBoardManager::Show, unkown character : " + character);
        break;
    }
  }

  public void Hide(string character)
  {
        switch (character)
        {
            case "kohane":
            case "tobio":
            case "hop":
                this.boards[character].Hide();
                this.StartCoroutine(this.MonitorClose());
                break;
            default:
                Debug.LogError("ProfileBoardManager::Hide, unkown character : " + character);
                break;
        }
    }

  private IEnumerator MonitorClose()
  {
    // Keeps touches blocked for 1.4 seconds after Hide; each call to Hide starts its own timer.
    yield return new WaitForSeconds(1.4f);
    this.touchBlocker.SetActive(false);
  }
}
