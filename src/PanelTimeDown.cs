/*
 * Changes the player's time when ridden. After the flower-replacement and position calls, it draws
 * one value from a weighted table and passes it to PlayerControl.AddTime.
 */
using UnityEngine;

public class PanelTimeDown : Panel
{
    public float[] addTime;
    /// <summary>
    /// Per-slot chances matching addTime by index; addTime needs at least this many entries.
    /// </summary>
    public float[] addTimeProbability;

    void    Start()
    {
        kind = KIND.TIME_DOWN;
    }

    public override void    OnRidden(GameObject player)
    {
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
        LotteryMinusTime (player);
    }

    private void    LotteryMinusTime(GameObject player)
    {
        // The value is passed to AddTime as it stands and is not negated here, so any decrease has
        // to come from the sign of the configured addTime values; a missed draw passes 0.
        float minusTime = 0f;
        // Each missed chance is subtracted from the draw. For example, with chances {0.7, 0.3} and
        // a draw of 0.8, slot 0 misses and leaves 0.1, which is below 0.3, so addTime[1] is
        // chosen.
        float rand = Random.Range(0.0f, 1.0f);
        for (int i = 0; i < addTimeProbability.Length; i++) {
            if (rand < addTimeProbability[i]) {
                // 確率が下回っていたら与える時間を変更
                minusTime = addTime[i];
                break;
            } else {
                // 下回っていなかったら，当たっていなかったら当選確率を引く
                rand -= addTimeProbability[i];
            }
        }
        // プレイヤー所持時間を所定の値だけ変える
        player.GetComponent<PlayerControl>().AddTime(minusTime);
    }
}
