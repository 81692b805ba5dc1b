/*
 * Tags the panel as an up arrow; riding it calls PlayEffect, ReplaceToFlowerPanel and
 * GetPanelPosition in that order.
 */
using UnityEngine;

public class PanelArrowUp : Panel
{
    void    Start()
    {
        kind = KIND.ARROW_UP;
    }

    public override void OnRidden(GameObject player)
    {
        PlayEffect ();
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
