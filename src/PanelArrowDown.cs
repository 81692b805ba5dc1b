/*
 * Tags the panel as a down arrow; riding it calls PlayEffect, ReplaceToFlowerPanel and
 * GetPanelPosition in that order.
 */
using UnityEngine;

public class PanelArrowDown : Panel
{
    void    Start()
    {
        kind = KIND.ARROW_DOWN;
    }

    public override void    OnRidden(GameObject player)
    {
        PlayEffect ();
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
