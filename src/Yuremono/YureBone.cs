/*
 * Simulates one swaying bone: each frame its tip moves by Verlet integration under stiffness
 * toward the rest direction, velocity damping and a constant force, is held at rest length, and
 * the bone turns to point at it. Stepping is done by the YureManager found on this object or an
 * ancestor.
 */
using UnityEngine;

namespace Yuremono
{
	public class YureBone : MonoBehaviour {
		
		/// <summary>
		/// ボーンが元の方向に伸びようとする力
		/// </summary>
		[Tooltip("ボーンが元の方向に伸びようとする力")]
		public float stiffnessForce = 0.01f;
		
		/// <summary>
		/// 揺れの減衰力
		/// </summary>
		[Tooltip("揺れの減衰力")]
		public float dragForce = 0.4f;
		
		/// <summary>
		/// 常にボーンに掛かる力（重力など）
		/// </summary>
		[Tooltip("常にボーンに掛かる力（重力など）")]
		public Vector3 springForce = new Vector3(0.0f, -0.0001f, 0.0f);

		/// <summary>
		/// 次のボーン
		/// </summary>
		[Tooltip("次のボーン")]
		public Transform child;
		
		public Vector3 boneAxis = new Vector3(-1.0f, 0.0f, 0.0f);

		float springLength;
		Quaternion localRotation;
		Vector3 currTipPos, prevTipPos;

		YureManager manager;

		void Awake() {
			localRotation = transform.localRotation;
			Transform trm = transform;
			while(true) {
				YureManager man = trm.GetComponent<YureManager>();
				if(man==null){
					trm = trm.parent;
					if(trm==null) {
						Debug.LogError(gameObject.name + " : YureManagerが見つかりません。");
						break;
					}
				} else {
					manager = man;
					break;
				}
			}
		}
		
		void Start(){
			springLength = Vector3.Distance(transform.position, child.position);
			currTipPos = child.position;
			prevTipPos = child.position;
		}

		public void UpdateSpring(){
			Vector3 temp = prevTipPos;
			prevTipPos = currTipPos;
			
			// Restoring the rest rotation first makes stiffness pull toward the rest pose and
			// stops rotations from piling up frame after frame.
			transform.localRotation = localRotation;
			Vector3 stiffness = (transform.rotation * boneAxis) * stiffnessForce;

			//移動には前回と今回の移動分が影響する
			Vector3 externalForce = (temp - currTipPos) * dragForce;

			//バネ運動のようにローカル軸の回転先を中心に運動する
			Vector3 force = stiffness + externalForce + springForce;

			// Verlet step: new tip = current + (current − previous) + force, so velocity comes
			// from the last two positions.
			currTipPos = 2 * currTipPos - temp + force;

			ResizeBone();

			Vector3 rotateAxis = transform.TransformDirection(boneAxis);
			
			//boneの回転
			Quaternion rotation = Quaternion.FromToRotation(rotateAxis, currTipPos - transform.position);
			transform.rotation = rotation * transform.rotation;
		}
		
		private void ResizeBone(){
			Vector3 normalizeVec = (currTipPos - transform.position);
			// Rescales the offset to springLength; for example, length 1 with the tip 2 away
			// halves it.
			currTipPos = (normalizeVec * (springLength / normalizeVec.magnitude)) + transform.position;
		}
	}
}
