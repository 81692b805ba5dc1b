/*
 * Runs a short flowering phase and then replaces itself with a configured panel. Start disables
 * the collider and starts the Flowering coroutine. After 0.25 seconds the coroutine enables the
 * collider, so the panel can be ridden like a normal floor. After another 0.05 seconds it swaps in
 * panelOfAfterFlowering at the same position.
 */
using UnityEngine;
using System.Collections;

public class PanelFlower : Panel
{
    [SerializeField]
    private Panel panelOfAfterFlowering;

    void    Start()
    {
        kind         = KIND.NORMAL;
        // The collider stays off during the first 0.25 seconds, so the panel cannot be ridden or
        // triggered while it flowers.
        GetComponent<Collider>().enabled = false;
        StartCoroutine(Flowering());
    }

    public override void    OnRidden(GameObject player)
    {
        GetPanelPosition (player);
    }

    IEnumerator Flowering()
    {
        yield return new WaitForSeconds(0.25f);
        GetComponent<Collider>().enabled = true;

        yield return new WaitForSeconds(0.05f);
        // The panel is replaced about 0.3 seconds after Start in all.
        ReplaceToPanelAfterFlowering();
    }

    void ReplaceToPanelAfterFlowering()
    {
        // With no follow-up panel assigned, the flower panel stays in place for good, acting as a
        // normal floor.
        if (panelOfAfterFlowering != null)
        {
            GameObject nextPanel = Instantiate(panelOfAfterFlowering.gameObject, this.gameObject.transform.position, Quaternion.identity) as GameObject;
            nextPanel.transform.parent = this.transform.parent;
            // The local rotation is reset after parenting, so the new panel lines up with its
            // parent whatever the parent's rotation is.
            nextPanel.transform.localRotation = Quaternion.identity;
            Destroy(this.gameObject);
        }
    }
}
