/*
 * Serves as the base for floor panels. It holds the panel's kind, a hook that derived panels
 * override to react when the player rides them, and shared helpers. ReplaceToFlowerPanel swaps
 * this panel for a random flower prefab at the same spot and destroys itself. GetPanelPosition
 * stores this panel's position on the player's PlayerControl as the recovery point. PlayEffect
 * spawns the optional particle prefab at the panel.
 */
using UnityEngine;

public class Panel : MonoBehaviour {
  public enum KIND
  {
    NORMAL,		// 通常
    JUMP_UP,	// 強さが上がる
    JUMP_DOWN,  // 強さが下がる
    SPEED_UP,	// 動く速度が上がる
    SPEED_DOWN, // 動く速度が下がる
    ARROW_RANDOM,	        // どこかに飛ばされる
    ARROW_LEFT,     // 左に歩かされる
    ARROW_UP,	      // 上に歩かされる
    ARROW_DOWN,     // 下に歩かされる
    ARROW_RIGHT,    // 右に歩かされる
    ARROW_DOUBLE_UP,  // 上上に進む
    TIME_UP,        // 制限時間が延びる
    TIME_DOWN,      // 制限時間が減る
    LIFE,           //ライフが増える
    DOKURO,         //どくろ
    Ice,            //氷。スリップ
    COIN,     // ボーナスアップ
    LV_UP,    // レベルアップ

    MIDIUM_BOSS,
    BIG_BOSS,

    BROOM,      // 踏むとゴールへ直通する箒

    RETURN,

    BATU,
    START,
    GOAL,
    PITFALL,
    BLANK,

    MAX
  }

  /// <summary>
  /// Nothing in this class assigns kind, so it reads NORMAL (value 0) unless a derived panel sets
  /// it.
  /// </summary>
  protected Panel.KIND kind;

	[SerializeField]
	protected GameObject prefabBatuPanel;
	[SerializeField]
	protected GameObject[] prefabFlowerPanels;

  [SerializeField]
  private GameObject prefabParticle;

  // パネルの種類を取得
  public Panel.KIND GetKind()
  {
    return kind;
  }

  public virtual void OnRidden(GameObject player) {}

  protected void ReplaceToFlowerPanel() {
    if( prefabFlowerPanels.Length == 0 ) {
      // 色が設定されていなかったら何も変化させない
      return ;
    }
    // ランダムで色決める
    int index = Random.Range( 0, prefabFlowerPanels.Length );
    // With four flower prefabs, the index is 0 to 3; the upper bound of Random.Range is never
    // returned.
    GameObject prefab = prefabFlowerPanels[index];
    // A null slot in the array leaves the original panel in place instead of removing it.
    if(prefab != null){
      GameObject panel = Instantiate( prefab, gameObject.transform.position, Quaternion.identity ) as GameObject;
      // The replacement takes this panel's world position and parent and resets its local
      // rotation, so it sits in the same slot. The original is then destroyed at the end of the
      // frame.
      panel.transform.parent = transform.parent;
      panel.transform.localRotation = Quaternion.identity;
      Destroy( gameObject );
    }
  }

  public virtual void GetPanelPosition( GameObject player ){
    PlayerControl control = player.GetComponent<PlayerControl>();
    control.recoveryPanelPosition = transform.position;
  }

  protected virtual void PlayEffect(){
    if( prefabParticle == null ) return;
    // The rotation comes from the prefab's own local rotation. The scale is forced to one so the
    // effect is not scaled by the panel.
    GameObject e = Instantiate(prefabParticle, transform.position, prefabParticle.transform.localRotation) as GameObject;
    e.transform.localScale = Vector3.one;
    // The effect is parented to the panel's parent rather than the panel itself, so it keeps
    // playing even if this panel destroys itself.
    e.transform.SetParent(transform.parent);
    ParticleSystem[] ps = e.transform.GetComponentsInChildren<ParticleSystem>();
    foreach(var pp in ps){
      pp.Play();
    }
  }
}
