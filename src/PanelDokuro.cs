/*
 * Tags the panel as DOKURO; riding it calls PlayEffect, ReplaceToFlowerPanel and GetPanelPosition
 * in that order.
 */
using UnityEngine;

public class PanelDokuro : Panel
{
    void Start()
    {
        kind = KIND.DOKURO;
    }

    public override void OnRidden(GameObject player)
    {
        PlayEffect();
        ReplaceToFlowerPanel();
        GetPanelPosition(player);
    }
}
