/*
 * Adds time to the player when ridden. After the flower-replacement and position calls, it draws
 * one value from a weighted table and passes it to PlayerControl.AddTime.
 */
using UnityEngine;

public class PanelTimeUp : Panel
{
    public float[] addTime;
    /// <summary>
    /// Chances matching addTime by index; if they add up to less than 1, the leftover share adds 0
    /// seconds.
    /// </summary>
    public float[] addTimeProbability;

    void    Start()
    {
        kind = KIND.TIME_UP;
    }

    public override void    OnRidden(GameObject player)
    {
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
        LotteryPlusTime (player);
    }

    private void    LotteryPlusTime(GameObject player)
    {
        float addTime = 0;
        // The draw walks the slots, subtracting each missed chance. For example, with chances
        // {0.25, 0.75} and a draw of 0.1, slot 0 hits at once and addTime[0] is given.
        float rand = Random.Range(0.0f, 1.0f);
        for (int i = 0; i < this.addTimeProbability.Length; i++) {
            if (rand < this.addTimeProbability [i]) {
                // 確率が下回っていたら与える時間を変更
                addTime = this.addTime [i];
                break;
            } else {
                // 下回っていなかったら，当たっていなかったら当選確率を引く
                rand -= this.addTimeProbability [i];
            }
        }
        // プレイヤー所持時間を所定の値だけ増やす
        player.GetComponent<PlayerControl> ().AddTime (addTime);
    }
}
