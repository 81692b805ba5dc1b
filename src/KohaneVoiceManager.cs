/*
 * Plays the heroine's voice lines. Each public method loads one clip into the shared AudioSource
 * and plays it, cutting off whatever line was set before. Jump and ForcedlyFall pick from several
 * clips; the others each play a single fixed clip. Start must run before any call, because the
 * source is fetched there.
 */
using UnityEngine;

public class KohaneVoiceManager : MonoBehaviour {
  AudioSource audioSource;
  public AudioClip[] voiceJump;         // パネルに乗ったときの声 chu!
  public AudioClip[] voiceForcedlyFall; // 落ちた時の声
  public AudioClip voiceFinishPose;     // ゴールしたときの声
  public AudioClip voiceNewRecord;      // 記録を更新したときの声
  public AudioClip voicePanelNegative;
  public AudioClip voicePowerUp;
  public AudioClip voiceDash;           // ダッシュするときの声

  public AudioClip voiceReadyGo;
  public AudioClip voicePanelSkull;
  public AudioClip voiceArrow;
  public AudioClip voiceArrowRandom;

  public AudioClip voiceIce;
  public AudioClip voiceLifeUp;

  public AudioClip voice;

  void Start(){
    audioSource = GetComponent<AudioSource>();
  }

  public void Jump(){
    audioSource.clip = voiceJump[Random.Range(0, voiceJump.Length)];
    audioSource.Play();
  }

  public void ForcedlyFall(){
    // The integer form of Random.Range excludes its upper bound. With three fall clips, the index
    // is 0, 1 or 2, so every clip can be chosen.
    audioSource.clip = voiceForcedlyFall[Random.Range(0, voiceForcedlyFall.Length)];
    audioSource.Play();
  }

  public void FinishPose() {
    audioSource.clip = voiceFinishPose;
    audioSource.Play();
  }

  public void NewRecord() {
    audioSource.clip = voiceNewRecord;
    audioSource.Play();
  }

  public void PanelNegative() {
    audioSource.clip = voicePanelNegative;
    audioSource.Play();
  }

  public void PowerUp() {
    audioSource.clip = voicePowerUp;
    audioSource.Play();
  }

  public void Dash() {
    audioSource.clip = voiceDash;
    audioSource.Play();
  }

  public void ReadyGo(){
    audioSource.clip = voiceReadyGo;
    audioSource.Play();
  }

  public void PanelSkull() {
    audioSource.clip = voicePanelSkull;
    audioSource.Play();
  }

  public void Arrow() {
    audioSource.clip = voiceArrow;
    audioSource.Play();
  }

  public void ArrowRandom() {
    audioSource.clip = voiceArrowRandom;
    audioSource.Play();
  }

  public void PanelIce() {
    audioSource.clip = voiceIce;
    audioSource.Play();
  }

  public void PanelLifeUp() {
    audioSource.clip = voiceLifeUp;
    audioSource.Play();
  }
}
