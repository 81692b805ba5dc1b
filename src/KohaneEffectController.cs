/*
 * Plays the heroine's particle bursts for power-ups, penalties, the broom and the double arrow.
 * Start looks up one named child per effect and caches every ParticleSystem beneath it. PlayEffect
 * then picks the cached array by enum value and plays each system in it. PlayEffect must run after
 * Start, because the arrays stay null until then.
 */
using UnityEngine;

public class KohaneEffectController : MonoBehaviour {
  public enum EffectType{
    SpeedUp,
    SpeedDown,
    JumpUp,
    JumpDown,
    TimeUp,
    TimeDown,
    Broom,
    DoubleArrow,
  }

  ParticleSystem[] speedUpEffects;
  ParticleSystem[] jumpUpEffects;
  ParticleSystem[] timeUpEffects;
  ParticleSystem[] speedDownEffects;
  ParticleSystem[] jumpDownEffects;
  ParticleSystem[] timeDownEffects;
  ParticleSystem[] broomEffects;
  ParticleSystem[] doubleArrowEffects;
  [SerializeField]Animator doubleArrowScreenEffect;

  void Start(){
    // Child names must match exactly, including their mixed capitals. A missing child makes
    // FindChild return null, and the chained GetComponentsInChildren call then throws.
    speedUpEffects = transform.FindChild("ef_speed_up_01").GetComponentsInChildren<ParticleSystem>();
    jumpUpEffects = transform.FindChild("ef_jump_up_01").GetComponentsInChildren<ParticleSystem>();
    timeUpEffects = transform.FindChild("ef_Time_up_01").GetComponentsInChildren<ParticleSystem>();

    speedDownEffects = transform.FindChild("ef_speed_down_01").GetComponentsInChildren<ParticleSystem>();
    jumpDownEffects = transform.FindChild("ef_Jump_down_01").GetComponentsInChildren<ParticleSystem>();
    timeDownEffects = transform.FindChild("ef_Time_down_01").GetComponentsInChildren<ParticleSystem>();

    broomEffects = transform.FindChild("ef_float_par_01").GetComponentsInChildren<ParticleSystem>();

    doubleArrowEffects = transform.FindChild("ef_Fastfwd_01").GetComponentsInChildren<ParticleSystem>();
  }

  public void PlayEffect(EffectType effectType){
    ParticleSystem[] effects = null;
    switch(effectType){
      case EffectType.JumpDown:effects = jumpDownEffects;break;
      case EffectType.JumpUp:effects = jumpUpEffects;break;
      case EffectType.SpeedDown:effects = speedDownEffects;break;
      case EffectType.SpeedUp:effects = speedUpEffects;break;
      case EffectType.TimeDown:effects = timeDownEffects;break;
      case EffectType.TimeUp:effects = timeUpEffects;break;
      case EffectType.Broom:effects = broomEffects;break;
      // Only DoubleArrow adds a screen-wide effect: it plays the "Show" state on the Animator
      // assigned in the inspector, along with its particles.
      case EffectType.DoubleArrow:
        effects = doubleArrowEffects;
        doubleArrowScreenEffect.Play("Show");
        break;
      // This is reached only by a value outside the enum, such as a cast integer. It returns early
      // so the null array is never looped over.
      default:
        Debug.LogError("Unkown Player Effect: " + effectType);
        return;
    }
    foreach(var effect in effects){
      effect.Play();
    }
  }
}
