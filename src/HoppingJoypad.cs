/*
 * Turns a mouse or touch drag into a stick value. A press anywhere places the knob and its
 * background at that point. While the press is held, Move follows the pointer, keeps the knob
 * within 100 pixels of the anchor and publishes value with each axis in −1 to 1. Release or Hide
 * clears everything.
 */
using UnityEngine;

public class HoppingJoypad : MonoBehaviour {
	//アナログスティックの値の最大値
	private const float JOY_MOVE_VALUE_MAX_X = 100f;
	private const float JOY_MOVE_VALUE_MAX_Y = 100f;
	
	//アナログスティックの値の最低値
	private const float JOY_MOVE_VALUE_MIN_X = -100f;
	private const float JOY_MOVE_VALUE_MIN_Y = -100f;

	//スライドさせるスティックのオブジェクト
	public GameObject joystick;

	//スティックの背景のオブジェクト
	public GameObject joystick_back;

	//アナログスティックの値
	private Vector3 joy_move_value = Vector3.zero;

	//最初にクリックされた場所を格納しておく変数
	public Vector3 joy_click_pos = Vector3.zero;

	
	//外部からは値を代入できず、読み込むだけの設定にできる
	public bool touched { get; private set; }

	public Vector2 value { get; private set; }
	
	void Start ()
	{	
		//スティックの背景を非表示状態にしておく
		joystick.SetActive (false);	
		joystick_back.SetActive (false);
		value = Vector2.zero;
		touched = false;
	}

	public void AnywhereJoystick() {
		if (Input.GetMouseButtonDown (0)) {
			// A press while already held is ignored, so the anchor stays put.
			if(!touched) {
				joystick.SetActive (true);	
				joystick_back.SetActive (true);
				joy_click_pos = Input.mousePosition;
				joystick.transform.position = joy_click_pos;
				joystick_back.transform.position = joy_click_pos;
				touched = true;
			}
		} else if (Input.GetMouseButtonUp (0)) {
			joystick.SetActive (false);	
			joystick_back.SetActive (false);
			touched = false;
			joy_click_pos = Vector3.zero;
			joy_move_value = Vector3.zero;
			value = Vector2.zero;
		}
	}

	public void Move () {
		if (touched == false) {
			return;
		}

		joystick.transform.position = Input.mousePosition;

		//アナログスティックの値を格納(クリックされた位置からの座標になる)
		joy_move_value.x = joystick.transform.position.x - joy_click_pos.x;
		joy_move_value.y = joystick.transform.position.y - joy_click_pos.y;
		
		//アナログスティックの動く位置を格納しておく一時変数
		Vector3 tmp_pos = joystick.transform.position;
		
		//アナログスティックの可動域
		float range = 100;
		float distance = Vector3.Distance(joystick.transform.position, joy_click_pos);
		// Only the drawn knob is held to the circle; for example, a drag of (150, 50) puts the
		// knob about 100 away at the same angle.
		if(distance > range) {
			//アナログスティックのアンカーポイントからの角度を求める
			float angle = Mathf.Atan2(joy_move_value.y, joy_move_value.x);
			
			distance = range;
			
			tmp_pos.x = distance * Mathf.Cos(angle) + joy_click_pos.x;
			tmp_pos.y = distance * Mathf.Sin(angle) + joy_click_pos.y;
		}
		
		joystick.transform.position = tmp_pos;

		//アナログスティックの値が最大値を超えていた場合、最大値に変更してやる
		if (joy_move_value.x > JOY_MOVE_VALUE_MAX_X) {
			joy_move_value.x = JOY_MOVE_VALUE_MAX_X;
		}
		
		//アナログスティックの値が最低値を下回っていた場合、最低値に変更してやる
		if (joy_move_value.x < JOY_MOVE_VALUE_MIN_X) {
			joy_move_value.x = JOY_MOVE_VALUE_MIN_X;
		}
		
		//アナログスティックの値が最大値を超えていた場合、最大値に変更してやる
		if (joy_move_value.y > JOY_MOVE_VALUE_MAX_Y) {
			joy_move_value.y = JOY_MOVE_VALUE_MAX_Y;
		}
		
		//アナログスティックの値が最低値を下回っていた場合、最低値に変更してやる
		if (joy_move_value.y < JOY_MOVE_VALUE_MIN_Y) {
			joy_move_value.y = JOY_MOVE_VALUE_MIN_Y;
		}
		
		//ゲーム側に渡す値を計算して別の値に格納
		value = new Vector2(joy_move_value.x / JOY_MOVE_VALUE_MAX_X, joy_move_value.y / JOY_MOVE_VALUE_MAX_Y);
	}
	
	/// <summary>
	/// Resets the same state as a release, so the next press starts a fresh anchor.
	/// </summary>
	public void Hide ()
	{
		joystick.SetActive (false);	
		joystick_back.SetActive (false);
		touched = false;
		joy_click_pos = Vector3.zero;
		joy_move_value = Vector3.zero;
		value = Vector2.zero;
	}

}
