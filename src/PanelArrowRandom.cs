/*
 * Picks one of four arrow directions at random when the panel starts and spawns a
 * direction-specific particle effect when ridden. Start sets kind once, and PlayEffect later reads
 * that kind to choose which of the four serialized prefabs to spawn, so the effect always matches
 * the rolled direction. Riding it then follows the same sequence as the fixed arrow panels:
 * effect, ReplaceToFlowerPanel, then GetPanelPosition.
 */
using UnityEngine;

public class PanelArrowRandom : Panel
{
    [SerializeField]
    private GameObject prefabParticleForward;

    [SerializeField]
    private GameObject prefabParticleBack;

    [SerializeField]
    private GameObject prefabParticleLeft;

    [SerializeField]
    private GameObject prefabParticleRight;

    void    Start()
    {
        // The int overload of Random.Range excludes its upper bound, so rand is 0 to 3 and each of
        // the four cases is equally likely.
        int rand = Random.Range(0, 4);
        switch (rand)
        {
            case 0:
                kind = KIND.ARROW_UP;
                break;
            case 1:
                kind = KIND.ARROW_DOWN;
                break;
            case 2:
                kind = KIND.ARROW_LEFT;
                break;
            case 3:
                kind = KIND.ARROW_RIGHT;
                break;
            default:
                Debug.LogError("ランダムの値が違います");
                break;
        }
    }

    public override void    OnRidden(GameObject player)
    {
        PlayEffect ();
        ReplaceToFlowerPanel ();
        GetPanelPosition (player);
    }

    /// <summary>
    /// Overrides the base effect so that the particle matches the rolled direction; for example,
    /// kind ARROW_LEFT spawns prefabParticleLeft.
    /// </summary>
    protected override void PlayEffect()
    {
        GameObject prefabParticle = null;

        switch (kind)
        {
            case KIND.ARROW_UP:
                prefabParticle = prefabParticleForward;
                break;
            case KIND.ARROW_DOWN:
                prefabParticle = prefabParticleBack;
                break;
            case KIND.ARROW_LEFT:
                prefabParticle = prefabParticleLeft;
                break;
            case KIND.ARROW_RIGHT:
                prefabParticle = prefabParticleRight;
                break;
            default:
                Debug.LogError("PanelArrowRandom: unknown type panel.");
                break;
        }

        // An unassigned prefab for the rolled direction, or an unknown kind, skips the effect
        // instead of failing in Instantiate.
        if (prefabParticle == null)
        {
            return;
        }

        // The particle is spawned at the panel's position, using the prefab's own rotation rather
        // than the panel's.
        GameObject instantiatedParticle = Instantiate(
            prefabParticle,
            transform.position,
            prefabParticle.transform.localRotation) as GameObject;
        instantiatedParticle.transform.localScale = Vector3.one;
        // Parenting to the panel's parent rather than to the panel keeps the particle from being
        // tied to this panel object, which ReplaceToFlowerPanel runs right after.
        instantiatedParticle.transform.SetParent(transform.parent);

        // Every ParticleSystem in the spawned hierarchy is started explicitly, so nested systems
        // play as well as the root.
        var childPs = instantiatedParticle.transform.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem ps in childPs)
        {
            ps.Play();
        }
    }
}
