/*
 * Tags the panel as a broom; riding it calls PlayEffect, ReplaceToFlowerPanel and GetPanelPosition
 * in order.
 */
using UnityEngine;

public class PanelBroom : Panel
{
    void    Start()
    {
        kind = KIND.BROOM;
    }

    public override void OnRidden(GameObject player)
    {
        PlayEffect ();
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
