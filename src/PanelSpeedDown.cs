/*
 * Tags the panel as SPEED_DOWN; riding it calls ReplaceToFlowerPanel and then GetPanelPosition.
 */
using UnityEngine;

public class PanelSpeedDown : Panel
{
    void    Start()
    {
        kind = KIND.SPEED_DOWN;
    }

    public override void    OnRidden(GameObject player)
    {
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
