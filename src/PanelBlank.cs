/*
 * Tags the panel as blank; riding it has no effect at all.
 */
using UnityEngine;

public class PanelBlank : Panel
{
    void    Start()
    {
        kind = KIND.BLANK;
    }

    public override void OnRidden(GameObject player)
    {

    }
}
