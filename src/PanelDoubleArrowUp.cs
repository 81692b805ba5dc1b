/*
 * Tags the panel as a double up arrow; riding it calls ReplaceToFlowerPanel and GetPanelPosition,
 * with no PlayEffect.
 */
using UnityEngine;

public class PanelDoubleArrowUp : Panel
{
    void    Start()
    {
        kind = KIND.ARROW_DOUBLE_UP;
    }

    public override void    OnRidden(GameObject player)
    {
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
