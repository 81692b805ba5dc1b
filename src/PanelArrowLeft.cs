/*
 * Tags the panel as a left arrow; riding it calls PlayEffect, ReplaceToFlowerPanel and
 * GetPanelPosition in order.
 */
using UnityEngine;

public class PanelArrowLeft : Panel
{
    void Start()
    {
        kind = KIND.ARROW_LEFT;
    }

    public override void OnRidden(GameObject player)
    {
        PlayEffect();
        ReplaceToFlowerPanel();
        GetPanelPosition(player);
    }
}
