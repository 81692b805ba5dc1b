/*
 * Tags the panel as the start panel; riding it only calls GetPanelPosition.
 */
using UnityEngine;

public class PanelStart : Panel
{
    void    Start()
    {
        kind = KIND.START;
    }

    public override void    OnRidden(GameObject player)
    {
        GetPanelPosition (player);
    }
}
