/*
 * Shows the saved coin count, when the scene starts, through the PictureNumber component on the
 * same object.
 */
using UnityEngine;

public class CoinNumber : MonoBehaviour
{
	// Member values.
	private PictureNumber pictureNumber;


	// === Methods ===

	void Start ()
	{
		this.pictureNumber = this.gameObject.GetComponent<PictureNumber> ();
		this.pictureNumber.SetValue (SaveManager.loadCoinCount ());
	}
}
