/*
 * Parallax for the world map: the main scroll's vertical position moves the background at 0.3
 * times its value and the far clouds at 0.5 times.
 */
using UnityEngine;

public class WorldScroll : MonoBehaviour
{
	// Parameterso
	[SerializeField] private UnityEngine.UI.ScrollRect bg;
	[SerializeField] private UnityEngine.UI.ScrollRect farCloud;


	// === Methods ===

	public void OnScrollValueChanged ( Vector2 v ) {
		this.bg.verticalNormalizedPosition = v.y * 0.3f;
		this.farCloud.verticalNormalizedPosition = v.y * 0.5f;
	}
}
