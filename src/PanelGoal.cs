/*
 * Panel subtype that tags itself GOAL and calls GetPanelPosition when ridden.
 */
using UnityEngine;

public class PanelGoal : Panel
{
    void    Start()
    {
        kind = KIND.GOAL;
    }

    public override void    OnRidden(GameObject player)
    {
        GetPanelPosition (player);
    }
}
