/*
 * Tags the panel as JUMP_DOWN; riding it calls ReplaceToFlowerPanel and then GetPanelPosition.
 */
using UnityEngine;

public class PanelJumpDown : Panel
{
    void    Start()
    {
        kind = KIND.JUMP_DOWN;
    }

    public override void    OnRidden(GameObject player)
    {
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
