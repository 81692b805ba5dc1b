/*
 * Tags the panel as JUMP_UP; riding it calls ReplaceToFlowerPanel and then GetPanelPosition.
 */
using UnityEngine;

public class PanelJumpUp : Panel
{
    void    Start()
    {
        kind = KIND.JUMP_UP;
    }

    public override void    OnRidden(GameObject player)
    {
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
