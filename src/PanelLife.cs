/*
 * Tags the panel as a life panel; riding it calls PlayEffect, ReplaceToFlowerPanel and
 * GetPanelPosition in that order.
 */
using UnityEngine;

public class PanelLife : Panel
{
    private ParticleSystem[] lifeEffects;


    void    Start()
    {
        kind = KIND.LIFE;
    }

    public override void    OnRidden(GameObject player) 
    {
        PlayEffect ();
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }
}
