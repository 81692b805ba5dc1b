/*
 * Plays a 30-frame stage intro on a UI Image, then hands control to the game. Setup loads the
 * frames for one stage from Resources, one per frame, and sets Setuped when done. Show moves the
 * dialog on screen, plays a voice and its reply, and steps through the frames at about 30 per
 * second. It then calls GameMain.GamePreStart and destroys the dialog two seconds later. Frames
 * not yet loaded are still null, so Show is meant to follow Setuped.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StageOpenDialog : MonoBehaviour
{
  private const int ANIMATION_LENGTH = 30;
  private RectTransform rc;
  private UnityEngine.UI.Image image;
  private Sprite[] sprites;
  private bool setuped;
  private AudioSource startVoice;
  private AudioSource startVoiceRes;

  public bool Setuped
  {
    get
    {
      return this.setuped;
    }
    private set
    {
      this.setuped = value;
    }
  }

  private void Start()
  {
    // Show also fills rc when it is missing, so either method may run first.
    if (this.rc == null)
      this.rc = this.GetComponent<RectTransform>();
    this.image = this.transform.FindChild("StageOpenDialogCore").GetComponent<UnityEngine.UI.Image>();
    this.sprites = new Sprite[ANIMATION_LENGTH];
    this.setuped = false;
    this.startVoice = this.transform.FindChild("StageOpenVoice").GetComponent<AudioSource>();
    this.startVoiceRes = this.transform.FindChild("StageOpenVoiceRes").GetComponent<AudioSource>();
  }

  public void Setup(int stageNumber)
  {
    this.StartCoroutine(this.Setuping(stageNumber));
  }

  private IEnumerator Setuping(int stageNumber)
  {
    int number = stageNumber;
    // Stage numbers outside 0 to 10 fall back to stage 1's frames.
    if (stageNumber < 0 || stageNumber > 10)
      number = 1;
    for (int i = 0; i < ANIMATION_LENGTH; ++i)
    {
      // For stage 3, frame 7, the path is StageOpenSprite/stage_03/stage_03_0007.
      string str = number.ToString().PadLeft(2, '0');
      string path = "StageOpenSprite/stage_" + str + "/stage_" + str + "_" + i.ToString().PadLeft(4, '0');
      this.sprites[i] = Resources.Load<Sprite>(path);
      // Yields after each load, so loading is spread over 30 frames instead of one.
      yield return null;
    }
    this.setuped = true;
  }

  public void Show()
  {
    if (this.rc == null)
      this.rc = this.GetComponent<RectTransform>();
    this.rc.anchoredPosition = Vector2.zero;
    this.StartCoroutine(this.Showing());
  }

  public void Hide()
  {
    // Moves the dialog 1136 units along x, away from the on-screen position that Show sets.
    this.rc.anchoredPosition = new Vector2(1136f, 0.0f);
  }

  private IEnumerator Showing()
  {
    yield return null;
    this.startVoice.Play();
    // The reply starts 1.8 seconds after the first voice.
    this.startVoiceRes.PlayDelayed(1.8f);
    for (int i = 0; i < ANIMATION_LENGTH; ++i)
    {
      this.image.sprite = this.sprites[i];
      yield return new WaitForSeconds(0.0333333351f);
    }
    // Only the image child is removed here; the dialog object itself remains for two more seconds.
    UnityEngine.Object.Destroy(this.image.gameObject);
    GameMain gameMain = UnityEngine.Object.FindObjectOfType<GameMain>();
    gameMain.GamePreStart();
    yield return new WaitForSeconds(2f);
    UnityEngine.Object.Destroy(this.gameObject);
    this.Hide();
  }
}
