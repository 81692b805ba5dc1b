/*
 * Spins its object by rotateSpeed degrees on each physics step, so the speed is per fixed step,
 * not per second.
 */
using UnityEngine;

public class RotateAnimation : MonoBehaviour {

	public Vector3 rotateSpeed;
	
	void FixedUpdate () {
		transform.Rotate (rotateSpeed);
	}
}
