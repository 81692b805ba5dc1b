/*
 * Keeps the countdown for a run and draws it as whole seconds plus tenths. Elapsed time in
 * march_time grows only after StartGame, and bonus time in get_time comes through AddTime.
 * UpdateLeftTime derives leftTime as limit minus elapsed plus bonus, capped at 999.9. Stop leaves
 * both handled states, so Update only redraws. Continue restarts the clock and tops the remaining
 * time up to at least 50 seconds.
 */
using System;
using UnityEngine;

public class TimeValue : MonoBehaviour
{
  private static readonly float MaxValue = 999.9f;
  private static readonly float MaxAddValue = 999.9f;
  private static readonly float MinAddValue = -TimeValue.MaxAddValue;
  private static readonly float RecoveryTimeAtContinue = 50f;
  public float time_limit = 256f;
  public PictureNumber time_value_second;
  public PictureNumber time_value_third;
  public float march_time;
  public float leftTime;
  public float change_time;
  private float get_time;
  /// <summary>
  /// STANDBY recomputes leftTime without advancing elapsed time; STOP does neither.
  /// </summary>
  private TIME_TYPE time_type;
  public PlayerControl playerControl;
  public TimeAddDisplay timeAddDisplay;

  private void Start()
  {
    this.march_time = 0.0f;
    this.time_type = TIME_TYPE.STANDBY;
    this.get_time = 0.0f;
    this.change_time = 0.0f;
  }

  private void Update()
  {
    switch (this.time_type)
    {
      case TIME_TYPE.STANDBY:
        this.UpdateLeftTime();
        break;
      case TIME_TYPE.START:
        this.UpdateLeftTime();
        // Elapsed time stops growing once leftTime has gone negative.
        if (this.leftTime >= 0.0f)
        {
          float deltaTime = Time.deltaTime;
          // Saturates march_time at float.MaxValue instead of overflowing.
          if (deltaTime > float.MaxValue - this.march_time)
          {
            this.march_time = float.MaxValue;
            break;
          }
          this.march_time += deltaTime;
          break;
        }
        break;
    }
    if (this.leftTime >= 0.0f)
    {
      this.time_value_second.SetValue((int) System.Math.Truncate(this.leftTime));
      // Draws the tenths digit; for example, leftTime 12.37 shows 12 and 3.
      this.time_value_third.SetValue((int) ((double) this.leftTime % 1.0 * 10.0));
    }
    else
    {
      // Negative time is shown as 0.0.
      this.time_value_second.SetValue(0);
      this.time_value_third.SetValue(0);
    }
  }

  public void StartGame()
  {
    this.time_type = TIME_TYPE.START;
  }

  public void Stop()
  {
    this.time_type = TIME_TYPE.STOP;
  }

  public void AddTime(float time)
  {
    if (time > float.MaxValue - this.get_time)
      this.get_time = float.MaxValue;
    else
      this.get_time += time;
    float shownTime = time;
    // Only the popup value is clamped to plus or minus 999.9, while the full amount goes into
    // get_time. Truncation drops the fraction, so 12.8 shows as 12.
    if (shownTime > TimeValue.MaxAddValue)
      shownTime = TimeValue.MaxAddValue;
    if (shownTime < TimeValue.MinAddValue)
      shownTime = TimeValue.MinAddValue;
    this.timeAddDisplay.Show((int) System.Math.Truncate(shownTime));
  }

  public void Continue()
  {
    this.StartGame();
    // With 50 or more seconds left, Continue only restarts the clock.
    if (this.leftTime >= TimeValue.RecoveryTimeAtContinue)
      return;
    // Shortage is the amount needed to reach 50. At leftTime -20 it is 70, added as 20 then 50
    // with two popups; at leftTime 10 a single 40 is added.
    float shortage = TimeValue.RecoveryTimeAtContinue - this.leftTime;
    if (shortage > TimeValue.RecoveryTimeAtContinue)
    {
      this.AddTime(shortage - TimeValue.RecoveryTimeAtContinue);
      this.AddTime(TimeValue.RecoveryTimeAtContinue);
    }
    else
      this.AddTime(shortage);
  }

  private void UpdateLeftTime()
  {
    float remaining = 0.0f;
    // When march_time exceeds float.MaxValue minus time_limit, remaining is pinned to
    // float.MinValue instead of computing the subtraction.
    if (this.march_time > Mathf.Abs(float.MinValue + this.time_limit))
      remaining = float.MinValue;
    else
      remaining = this.time_limit - this.march_time;
    // A negative remainder can take any bonus without overflow; a positive one is checked so the
    // sum saturates at float.MaxValue.
    if (remaining < 0.0f)
      this.leftTime = remaining + this.get_time;
    else if (this.get_time > float.MaxValue - remaining)
      this.leftTime = float.MaxValue;
    else
      this.leftTime = remaining + this.get_time;
    // For example, a limit of 256 with 10 seconds elapsed and a 30-second bonus gives 276. Values
    // above 999.9 are clamped, while negative values pass through.
    if (this.leftTime <= TimeValue.MaxValue)
      return;
    this.leftTime = TimeValue.MaxValue;
  }
}
