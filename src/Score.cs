/*
 * Holds the running score, capped at 999999999, and shows it through a PictureNumber. Combo hits
 * add a tiered amount and coins add ten points each. Both paths go through AddScore, which stops
 * at the cap instead of overflowing.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
  private static readonly int MaxValue = 999999999;

  public int now_score;
  private PictureNumber scoreValueDisplay;

  private void Start()
  {
    this.now_score = 0;
    this.scoreValueDisplay = this.GetComponent<PictureNumber>();
    this.scoreValueDisplay.SetValue(0);
  }

  public void AdjustScore(int comboCount)
  {
    int addScore = 0;
    // Combos of 1 to 10 give 200 and 11 to 20 give 400, rising to 20000 for 91 to 100 and 50000
    // above 100. Zero or negative combos give nothing; for example, a combo of 55 adds 2000.
    if (comboCount <= 0)
    {
      addScore = 0;
    }
    else if (comboCount <= 10)
    {
      addScore = 200;
    }
    else if (comboCount <= 20)
    {
      addScore = 400;
    }
    else if (comboCount <= 30)
    {
      addScore = 600;
    }
    else if (comboCount <= 40)
    {
      addScore = 800;
    }
    else if (comboCount <= 50)
    {
      addScore = 1000;
    }
    else if (comboCount <= 60)
    {
      addScore = 2000;
    }
    else if (comboCount <= 70)
    {
      addScore = 4000;
    }
    else if (comboCount <= 80)
    {
      addScore = 6000;
    }
    else if (comboCount <= 90)
    {
      addScore = 10000;
    }
    else if (comboCount <= 100)
    {
      addScore = 20000;
    }
    else
    {
      addScore = 50000;
    }
    this.AddScore(addScore);
    this.scoreValueDisplay.SetValue(this.now_score);
  }

  public void AddScorePointByCoin(int coin)
  {
    int addScore = 0;
    // Comparing against MaxValue / 10 before multiplying keeps coin * 10 from overflowing int. For
    // example, 100000000 coins exceeds 99999999, so the cap itself is added.
    if (coin > Score.MaxValue / 10)
      addScore = Score.MaxValue;
    else
      addScore = coin * 10;
    this.AddScore(addScore);
    this.scoreValueDisplay.SetValue(this.now_score);
  }

  private void AddScore(int addScore)
  {
    // Tests the headroom by subtraction so a sum past the cap is never computed; at 999999000,
    // adding 2000 sets the score to 999999999.
    if (addScore > Score.MaxValue - this.now_score)
      this.now_score = Score.MaxValue;
    else
      this.now_score += addScore;
  }
}
