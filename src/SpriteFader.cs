/*
 * Fades Image alpha on this object, or on it and all its children, by tweening one value with
 * iTween and writing it into every collected Image; the same call fades out when endAlpha is
 * lower.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpriteFader : MonoBehaviour {

	private List<Image> sprites = new List<Image>();

	/// <summary>
	/// フェードイン
	/// </summary>
	/// <param name="startAlpha">開始時のアルファ値</param>
	/// <param name="endAlpha">終了時のアルファ値</param>
	/// <param name="time">フェードインに掛ける時間（秒）</param>
	/// <param name="recursive">子を含めるときはtrue</param>
	public void FadeIn(float startAlpha, float endAlpha, float time, bool recursive ) {
		sprites = new List<Image>();

		if( recursive == true ) {
			// Passing true also collects inactive children, so images that become active later
			// already carry the faded alpha.
			Image[] images = this.GetComponentsInChildren<Image>( true );
			foreach( Image image in images ) {
				sprites.Add( image );
			}
		} else {
			Image image = this.GetComponent<Image>();
			if( image != null ) {
				sprites.Add( image );
			}
		}

		if( sprites.Count > 0 ) {
			foreach( Image sprite in sprites ) {
				Color changeColor = sprite.color;

				// Setting the start alpha before the tween begins avoids a frame that still shows
				// the old alpha.
				changeColor.a = startAlpha;

				sprite.color = changeColor;
			}

			iTween.ValueTo( this.gameObject, iTween.Hash( "from", startAlpha, "to", endAlpha, "time", time, "onupdate", "FadeValueChange" ) );
		}
	}

	// アルファ値の変更
	private void FadeValueChange( float value ) {
		foreach( Image sprite in sprites ) {
			Color changeColor = sprite.color;

			changeColor.a = value;

			sprite.color = changeColor;
		}
	}
}
