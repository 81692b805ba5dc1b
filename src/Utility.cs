/*
 * Maps a linear 0 to 1 volume to decibels: 0.5 gives about −9 dB, values at or below zero give −80
 * and values at or above 1 give 0.
 */
using UnityEngine;

public class Utility
{
	/// <summary>
	/// 画面の音量はリニア値減衰で聞こえてこないので専用に
	/// </summary>
	/// <returns>The normalized db.</returns>
	/// <param name="v">V.</param>
	public static float ConvertDb(float v)
	{
		float ret = 0f;
		
		if (v <= 0.0f) {
			ret = -80.0f;
		} else if(v >= 1.0f) {
			ret = 0f;
		} else {
			ret = Mathf.Clamp(30 * Mathf.Log10(v), -80.0f, 0.0f);
		}

		return ret;
		
	}

}
