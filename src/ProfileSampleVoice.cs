/*
 * Plays one clip, chosen at random from the voices array, on this object's AudioSource.
 */
using System;
using UnityEngine;

public class ProfileSampleVoice : MonoBehaviour
{
  public AudioClip[] voices;

  public void OnClickSampleVoiceButton()
  {
    AudioSource audioSource = this.GetComponent<AudioSource>();
    int length = this.voices.Length;
    if (length <= 0)
      return;
    // The integer Range excludes its upper bound, so with three clips the index is 0, 1 or 2.
    int index = UnityEngine.Random.Range(0, length);
    audioSource.clip = this.voices[index];
    audioSource.Play();
  }
}
