/*
 * Opens when something enters its trigger and leaves a blank panel behind. Any collider entering
 * starts the Open coroutine, and OnRidden does nothing. Open removes the closed floor, plays the
 * open animation and sound, waits 0.14 seconds, then swaps in a blank panel and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class PanelPitfall : Panel
{
    public GameObject modelPitfallOpen;
    public GameObject prefabPanelBlank;
    public GameObject closedPitfall;    // 床が落ちる前のオブジェクト

    [SerializeField]
    private GameObject sePlayer;

    void    Start()
    {
        kind = KIND.PITFALL;
    }

    /// <summary>
    /// The entering collider is not checked, so any collider with a trigger contact starts the
    /// opening, not only the player.
    /// </summary>
    void OnTriggerEnter(Collider player)
    {
        StartCoroutine ("Open");
    }

    IEnumerator Open()
    {
        // Destroying the BoxCollider first stops further trigger entries once it is removed, so
        // Open is not started again for this panel.
        Destroy(GetComponent<BoxCollider>());
        Destroy(closedPitfall.gameObject);

        GameObject openFloor = Instantiate (modelPitfallOpen, this.gameObject.transform.position, Quaternion.identity) as GameObject;
        openFloor.transform.parent = this.transform.parent;
        Animator panel_animator = openFloor.GetComponentInChildren<Animator> ();
        // Sets the Animator trigger "Open" on the spawned model; the model needs an Animator in
        // its children.
        panel_animator.SetTrigger ("Open");

        // se play
        sePlayer.GetComponent<AudioSource>().Play();

        // 0.14 seconds is how long the open model is shown before the blank panel replaces it.
        yield return new WaitForSeconds (0.14f);
        Destroy (openFloor.gameObject);
        GameObject blank = Instantiate (prefabPanelBlank, this.gameObject.transform.position, Quaternion.identity) as GameObject;
        blank.transform.parent = this.transform.parent;
        Destroy (this.gameObject);
    }

    /// <summary>
    /// Left empty because the trigger handler above drives all of this panel's behaviour.
    /// </summary>
    public override void OnRidden(GameObject player)
    {

    }
}
