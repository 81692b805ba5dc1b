/*
 * Breaks apart when ridden and leaves a blank panel behind. OnRidden plays the effect and starts
 * the Break coroutine. Break removes the visible child objects, shows a break animation model for
 * 0.17 seconds, then puts a blank panel at the same position and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class PanelIce : Panel
{
    public GameObject modelIceBreak;
    public GameObject prefabPanelBlank;

    void    Start()
    {
        kind = KIND.Ice;
    }

    public override void    OnRidden(GameObject player)
    {
        PlayEffect ();
        // The coroutine is started by name, so the string must match the method name Break
        // exactly.
        StartCoroutine ("Break");
    }
	
	private IEnumerator Break(){
        // 床を削除する
        foreach (Transform floor in this.GetComponentsInChildren<Transform> ()) {
            if(floor!=this.gameObject.transform)
            Destroy(floor.gameObject);
		}

        GameObject icebreak = Instantiate (
                                  modelIceBreak,
                                  this.gameObject.transform.position,
                                  Quaternion.identity) as GameObject;
        icebreak.transform.parent = this.transform.parent;
        Animator panel_animator = icebreak.GetComponentInChildren<Animator> ();
        // Sets the Animator bool "Break" on the spawned model to play the breaking animation; the
        // model needs an Animator in its hierarchy.
        panel_animator.SetBool ("Break", true);
        // 0.17 seconds is how long the break model stays before it is removed and the blank panel
        // appears.
        yield return new WaitForSeconds (0.17f);
        Destroy (icebreak.gameObject);

        GameObject blank = Instantiate (
                                  prefabPanelBlank,
                                  this.gameObject.transform.position,
                                  Quaternion.identity) as GameObject;
        blank.transform.parent = this.transform.parent;
        // The blank panel is spawned before this object is destroyed, so the spot is not left
        // empty.
        Destroy (this.gameObject);

	}

}
