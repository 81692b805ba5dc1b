/*
 * Awards coins when ridden. It spawns a coin pop-up, runs the shared effect, flower-replacement
 * and position calls, and then draws a coin amount from a weighted table and passes it to the
 * player's PlayerControl.GiveCoin.
 */
using UnityEngine;

public class PanelCoin : Panel
{

    /// <summary>
    /// Entry i is paid out when the draw lands in slot i of gettableCoinCountProbability, so this
    /// array needs at least as many entries as that one.
    /// </summary>
    public int[] gettableCoinCount;

    /// <summary>
    /// Per-slot chances; if they add up to less than 1, any remainder pays zero coins.
    /// </summary>
    public float[] gettableCoinCountProbability;


    void    Start()
    {
        kind = KIND.COIN;
    }

    public override void OnRidden(GameObject player)
    {
        // コイン獲得アニメーションを生成
        GameObject popupCoin= Instantiate (prefabPopUpCoin, transform.position, Quaternion.identity) as GameObject;
        // The pop-up is parented to the panel's parent, not to this panel, so it is not tied to
        // this panel object.
        popupCoin.transform.parent = this.transform.parent;


        PlayEffect ();
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);

        // コインの獲得枚数を抽選
        LotteryCoinCount (player);
    }

    private void    LotteryCoinCount(GameObject player)
    {
        int addCoin = 0; // 与えるコインの枚数
        // Walks the slots, subtracting each missed chance. For example, with chances {0.5, 0.3,
        // 0.2}, counts {1, 5, 10} and a draw of 0.65, slot 0 misses and leaves 0.15, which is
        // below 0.3, so 5 coins are given.
        float rand = Random.Range(0.0f, 1.0f);
        for (int i = 0; i < gettableCoinCountProbability.Length; i++) {
            if (rand < gettableCoinCountProbability[i]) {
                // 確率が下回っていたら与えるコインを変更
                addCoin = gettableCoinCount[i];
                break;
            } else {
                // 下回っていなかったら，当たっていなかったら当選確率を引く
                rand -= gettableCoinCountProbability[i];
            }
        }
        // コイン所持数を所定の値だけ増やす
        player.GetComponent<PlayerControl>().GiveCoin(addCoin);
    }

    /// <summary>
    /// Prefab for the coin pop-up spawned in OnRidden; it must be assigned.
    /// </summary>
    public GameObject prefabPopUpCoin;
}
