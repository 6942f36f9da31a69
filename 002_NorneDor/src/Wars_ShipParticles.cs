using UnityEngine;

/// <summary>
/// A funnel's steam (ShipElements.shipSteam) or a ship's smoke point: the particle system and the
/// ranges Wars_ShipManager scales with the ship's speed (value at rest plus speed times the diff).
/// </summary>
public class Wars_ShipParticles : MonoBehaviour
{
    public ParticleSystem wParticles;
    public float minEmit;
    public float maxEmit;
    public float emitDiff;
    public float minSpeed;
    public float speedDiff;
    public float minLife;
    public float maxLife;
    public float liftDiff;
    public float minTransparent;        //0..255
    public float transDiff;

    /// <summary>
    /// Ends a smoke screen: the point stops emitting and is put away until the next one.
    /// </summary>
    public void backToList()
    {
        wParticles.emissionRate = 0f;
        gameObject.SetActive(false);
    }
}
