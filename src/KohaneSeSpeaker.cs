/*
 * Chooses a sound effect for the kind of panel the heroine lands on and plays it from the
 * AudioSource on the same object. Power-up kinds share one clip, penalty kinds share another, and
 * all arrows share a third. Kinds with no special sound fall back to the normal jump. Every call
 * overwrites the clip on that single shared source, so Start must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class KohaneSeSpeaker : MonoBehaviour {
  AudioSource audioSource;
  public AudioClip seNormalJump;  // 通常パネルのジャンプ音
  public AudioClip seArrow;       // 矢印パネルの矢印音
  public AudioClip seFall1;       // 穴に落ちる音（黒いやつ
  public AudioClip seFall2;       // 穴に落ちる音（白いやつ
  public AudioClip seLifeUp;      // ライフが増える音
  public AudioClip seCoin;        // コインを拾った音
  public AudioClip sePowerUp;     // メカに乗って強くなった音
  public AudioClip sePowerDown;   // メカから降りて弱くなった音
  public AudioClip seBroom;       // ほうきパネルの音
  public AudioClip sePanelSkull;
  public AudioClip sePanelIce;

  public Dictionary<Panel.KIND, AudioClip> ses;

  void Start () {
    audioSource = GetComponent<AudioSource>();
    // Sets the normal jump sound as the starting clip, so the source holds a clip before the first
    // landing.
    audioSource.clip = seNormalJump;
  }

  public void Jump(Panel.KIND panelKind){
    // The delay stays zero for every kind except PITFALL.
    float delaySec = 0.0f;
    switch(panelKind){
      case Panel.KIND.NORMAL:
        audioSource.clip = seNormalJump;
        break;
      case Panel.KIND.JUMP_UP:
        audioSource.clip = sePowerUp;
        break;
      case Panel.KIND.JUMP_DOWN:
        audioSource.clip = sePowerDown;
        break;
      case Panel.KIND.SPEED_UP:
        audioSource.clip = sePowerUp;
        break;
      case Panel.KIND.SPEED_DOWN:
        audioSource.clip = sePowerDown;
        break;
      case Panel.KIND.ARROW_RANDOM:
      case Panel.KIND.ARROW_LEFT:
      case Panel.KIND.ARROW_UP:
      case Panel.KIND.ARROW_DOWN:
      case Panel.KIND.ARROW_RIGHT:
      case Panel.KIND.ARROW_DOUBLE_UP:
        audioSource.clip = seArrow;
        break;
      case Panel.KIND.TIME_UP:
        audioSource.clip = sePowerUp;
        break;
      case Panel.KIND.TIME_DOWN:
        audioSource.clip = sePowerDown;
        break;
      case Panel.KIND.LIFE:
        audioSource.clip = seLifeUp;
        break;
      case Panel.KIND.DOKURO:
        audioSource.clip = sePanelSkull;
        break;
      case Panel.KIND.Ice:
        audioSource.clip = sePanelIce;
        break;
      case Panel.KIND.COIN:
        audioSource.clip = seCoin;
        break;
      case Panel.KIND.LV_UP:
        audioSource.clip = sePowerUp;
        break;
      // Boss panels, BATU, START and GOAL get no sound of their own and reuse the plain jump. The
      // default branch covers MAX and any other unlisted value the same way.
      case Panel.KIND.MIDIUM_BOSS:
      case Panel.KIND.BIG_BOSS:
        audioSource.clip = seNormalJump;
        break;
      case Panel.KIND.BROOM:
        audioSource.clip = seBroom;
        break;
      case Panel.KIND.RETURN:
        audioSource.clip = seArrow;
        break;
      case Panel.KIND.BATU:
      case Panel.KIND.START:
      case Panel.KIND.GOAL:
        audioSource.clip = seNormalJump;
        break;
      // A pitfall plays the white fall sound half a second late. A blank square plays the same
      // clip immediately.
      case Panel.KIND.PITFALL:
        audioSource.clip = seFall2;
        delaySec = 0.5f;
        break;
      case Panel.KIND.BLANK:
        audioSource.clip = seFall2;
        delaySec = 0.0f;
        break;
      default:
        audioSource.clip = seNormalJump;
        break;
    }
    // PlayDelayed takes seconds, so 0.5 waits half a second and 0 plays at once.
    audioSource.PlayDelayed(delaySec);
  }
}
