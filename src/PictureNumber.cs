/*
 * Renders an integer as a row of digit sprites. On first use it creates one prefab instance per
 * digit under the child named Number. SetValue clamps the value to a counter-stop limit, then
 * gives each image the sprite for one decimal place, ones place first. A repeated call with the
 * same value returns early.
 */
using UnityEngine;
using UnityEngine.UI;

public class PictureNumber : MonoBehaviour
{
	// Parameters.
	[SerializeField] private GameObject prefabDigit;	// Single digit object.
	private GameObject numbersCase;	// Object that sets under this GameObject.
	[SerializeField] private Sprite[] numberImages;

	/** Member values. **/
	
	// Initialize.
	private Image[] digits;	// Digit Objects are placed under this list.
	private bool initialized = false;

	// Provision to count.
	[SerializeField] private bool isFillZeroPrefix = true;
	[SerializeField] private bool enableCounterStop = true;	// Can set a count upper limit.
	[SerializeField] private bool isCounterStopValueAuto = true;	// Stop at max value in the digit.
	[SerializeField] private int counterStopValue = 999999999;	// Manual Value. If digit is 5, set 99999.
	[SerializeField] private int digit = 1;	// How many digits would like to place.
	/// <summary>
	/// int.MinValue marks that nothing has been drawn yet, so the first SetValue always draws, even
	/// for 0.
	/// </summary>
	private int currentValue = int.MinValue;



	// === Methods ===

	void Start ()
	{
		if ( this.digit < 1 ) {
			this.digit = 1;
		}

		this.Initialize ();
		this.SetValue (0);
	}


	private void Initialize ()
	{
		if ( this.initialized ) {
			return;
		}

		this.numbersCase = this.gameObject.transform.FindChild("Number").gameObject;
		this.digits = new Image[this.digit];
		// Filled from the highest index down, so digits[0], the ones place, is created last and
		// ends up as the last child.
		for ( int i = this.digit - 1; i >= 0; --i ) {
			GameObject digitObject = Instantiate (this.prefabDigit, Vector3.zero, Quaternion.identity) as GameObject;
			digitObject.GetComponent<RectTransform>().SetParent ( this.numbersCase.GetComponent<RectTransform>() );
			digitObject.transform.localScale = Vector3.one;
			this.digits[i] = digitObject.GetComponent<Image>();
		}
		this.initialized = true;
	}


	public void SetValue ( int value )
	{
		if ( !this.initialized ) {
			this.Initialize ();
		}

		// ERROR value;
		if ( this.currentValue == int.MinValue ) {
		}
		else {
			if ( this.currentValue == value ) {
				return;
			}
		}

		/** Update values. GUI update. **/
		this.currentValue = value;

		int v = value;
		if ( this.enableCounterStop )
		{
			if ( this.isCounterStopValueAuto )
			{
				// With the automatic stop, the limit is all nines for the digit count: 3 digits
				// give 10^3 - 1 = 999, so 1234 shows as 999.
				int max = 1;
				for ( int i = 0; i < this.digit; ++i ) {
					max *= 10;
				}
				max -= 1;

				if ( v > max ) {
					v = max;
				}
			}
			else
			{
				if ( v > this.counterStopValue ) {
					v = this.counterStopValue;
				}
			}
		}

		for ( int i = 0; i < this.digit; ++i )
		{	// digit that the game object has.
			this.digits[i].gameObject.SetActive (true);

			this.digits[i].sprite = this.numberImages[v % 10];
			// Without zero fill, higher places are hidden once the remaining value reaches 0: 42
			// in 4 digits shows 4 and 2 and hides the two upper places; the ones place always
			// stays visible.
			if ( !this.isFillZeroPrefix && i > 0 && v == 0 ) {	// below postion - remove element.
				this.digits[i].gameObject.SetActive (false);
			}

			v /= 10;
		}
	}
}
