/*
 * Keeps a running coin total, capped at `MaxValue`, and mirrors it on a `PictureNumber`.
 */
using UnityEngine;

public class CoinDisplay : MonoBehaviour {

    PictureNumber currentCoinDisplay;

    public static readonly int MaxValue = 9999999;
    
    public int coin { get; private set; }

	void Start () {
        coin = 0;
        currentCoinDisplay = GetComponent<PictureNumber>();
        currentCoinDisplay.SetValue(0);
    }

    public void AddCoin(int coin)
    {
        // The cap is tested by subtraction so that adding cannot overflow. For example, 9999990
        // plus 20 stores 9999999.
        if (MaxValue - this.coin < coin)
        {
            this.coin = MaxValue;
        }
        else
        {
            this.coin += coin;
        }

        currentCoinDisplay.SetValue(this.coin);
    }
}
