/*
 * Collects every YureBone on this object and its descendants, depth first so parents come before
 * children, and steps them in LateUpdate after animation has posed the bones.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Yuremono
{
	public class YureManager : MonoBehaviour {
		
		List<YureBone> springBones = new List<YureBone>();
		
		void Awake(){
			SettingSpringSub(gameObject.transform);
		}
		
		void LateUpdate(){
			for(int i=0; i<springBones.Count; i++){
				springBones[i].UpdateSpring();
			}
		}
		
		void SettingSpringSub(Transform trm) {
			YureBone[] _springBones = trm.GetComponents<YureBone>();
			for(int i=0; i<_springBones.Length; i++) {
				springBones.Add(_springBones[i]);
			}
			for(int i=0; i<trm.childCount; i++){
				SettingSpringSub(trm.GetChild(i));
			}
		}
	}
}
