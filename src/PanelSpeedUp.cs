/*
 * Tags the panel as SPEED_UP; riding it calls ReplaceToFlowerPanel and then GetPanelPosition.
 */
using UnityEngine;

public class PanelSpeedUp : Panel
{
    void    Start()
    {
        kind = KIND.SPEED_UP;
    }

    public override void    OnRidden(GameObject player)
    {
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
