/*
 * Tags the panel as LV_UP; riding it calls ReplaceToFlowerPanel and then GetPanelPosition.
 */
using UnityEngine;

public class PanelLevelUp : Panel
{
    void    Start()
    {
        kind = KIND.LV_UP;
    }

    public override void    OnRidden(GameObject player)
    {
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
