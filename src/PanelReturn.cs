/*
 * Tags the panel as RETURN; riding it calls PlayEffect, ReplaceToFlowerPanel and GetPanelPosition
 * in that order.
 */
using UnityEngine;

public class PanelReturn : Panel
{
    void    Start()
    {
        kind = KIND.RETURN;
    }

    public override void    OnRidden(GameObject player)
    {
        PlayEffect ();
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
