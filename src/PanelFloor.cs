/*
 * Tags the panel as a normal floor; riding it only calls GetPanelPosition.
 */
using UnityEngine;

public class PanelFloor : Panel
{
    void    Start()
    {
        kind = KIND.NORMAL;
    }

    public override void OnRidden(GameObject player)
    {
        GetPanelPosition (player);
    }
}
