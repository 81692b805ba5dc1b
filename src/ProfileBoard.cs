/*
 * Animates a character's profile picture and its sample voice button in and out together. The
 * close click goes to the assigned ProfileCharacter, whose Back hides this board through the board
 * manager.
 */
using UnityEngine;

public class ProfileBoard : MonoBehaviour
{
  private GameObject board;
  private GameObject voice;
  /// <summary>
  /// Must be assigned in the inspector, because OnClickClose calls its Back with no null check.
  /// </summary>
  public ProfileCharacter targetCharacter;

  private void Start()
  {
    this.board = this.transform.FindChild("Pict").gameObject;
    this.voice = this.transform.FindChild("SampleVoiceButton").gameObject;
  }

  public void Show()
  {
    this.board.GetComponent<Animator>().SetTrigger("In");
    this.voice.GetComponent<Animator>().SetTrigger("In");
  }

  public void Hide()
  {
    this.board.GetComponent<Animator>().SetTrigger("Out");
    this.voice.GetComponent<Animator>().SetTrigger("Out");
  }

  public void OnClickClose()
  {
    this.targetCharacter.Back();
  }
}
