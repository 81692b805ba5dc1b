/*
 * Wraps the AudioSource on the same object so other components or UI events can start its clip at
 * once or after a delay; Start must run before either call.
 */
using UnityEngine;

/// <summary>
/// 音楽再生関数集
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioSourcePlayer : MonoBehaviour {

	/// <summary>
	/// 再生するオーディオソース
	/// </summary>
	AudioSource AudioSource_play;

	void Start () {
		AudioSource_play = GetComponent<AudioSource>();
	}

	/// <summary>
	/// 音楽を再生する関数。
	/// </summary>
	public void Play()
	{
		AudioSource_play.Play();
	}

	/// <summary>
	/// 音楽を再生する関数。引数で遅延時間を指定可能
	/// </summary>
	public void PlayDelayed(float delay)
	{
		AudioSource_play.PlayDelayed(delay);
	}
}
