/*
 * Uses the same ARROW_LEFT kind as PanelArrowLeft, but riding it skips PlayEffect.
 */
using UnityEngine;

public class PanelLeftMove : Panel
{
    void    Start()
    {
        kind = KIND.ARROW_LEFT;
    }

    public override void    OnRidden(GameObject player)
    {
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
