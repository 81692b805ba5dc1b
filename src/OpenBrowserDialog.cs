/*
 * Asks before opening an external link: Show stores the address, picks one of two label sprites
 * for it and slides the window on screen. Yes opens the stored address, and both buttons slide the
 * window away.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenBrowserDialog : MonoBehaviour {
	Image urlLabel;

	[SerializeField]
	Sprite urlImageEldeTix;

	[SerializeField]
	Sprite urlImageObdaRen;

	string url = string.Empty;

	void Start()
	{
		urlLabel = this.transform.FindChild("Window/Url").GetComponent<Image>();
		this.Hide();
	}
	
	public void Show(string url)
	{
		this.url = url;

		// One specific address gets its own sprite; every other address falls back to the second
		// one.
		switch (url) {
		case "http://www.anime.ac.jp/":
			urlLabel.sprite = this.urlImageObdaRen;
			break;
		default:
			urlLabel.sprite = this.urlImageEldeTix;
			break;
		}

		urlLabel.SetNativeSize();

		Vector3 position = this.transform.localPosition;
		
		this.transform.localPosition = new Vector3(position.x, 0, position.z);
	}
	
	public void Hide()
	{
		Vector3 position = this.transform.localPosition;
		
		this.transform.localPosition = new Vector3(position.x, 10000, position.z);
	}

	public void OnClickYes()
	{
		Application.OpenURL(this.url);
		this.Hide();
	}

	public void OnClickNo()
	{
		this.Hide();
	}
}
