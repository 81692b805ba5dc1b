/*
 * Tags the panel as a right arrow; riding it calls PlayEffect, ReplaceToFlowerPanel and
 * GetPanelPosition in that order.
 */
using UnityEngine;

public class PanelArrowRight : Panel
{
    void Start()
    {
        kind = KIND.ARROW_RIGHT;
    }

    public override void OnRidden(GameObject player)
    {
        PlayEffect();
        ReplaceToFlowerPanel();
        GetPanelPosition(player);
    }
}
