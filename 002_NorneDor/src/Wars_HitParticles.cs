using UnityEngine;

/// <summary>
/// A hit effect (a shell hitting the sea, a ship or the ground) taken from HitParticlePoolSystem,
/// which sets type and particleClass. Each time it is shown it plays its particle systems and,
/// once the longest of them has run, goes back to the pool.
/// </summary>
public class Wars_HitParticles : MonoBehaviour
{
    [HideInInspector]
    public HitParticlePoolSystem.HitParticleHitType type;
    [HideInInspector]
    public string particleClass = string.Empty;

    private ParticleSystem[] _particles;
    private float _showTime;
    private float _timer;

    void OnEnable()
    {
        _particles = GetComponentsInChildren<ParticleSystem>();
        _showTime = 0f;
        for (int i = 0; i < _particles.Length; i++)
        {
            _particles[i].Play();
            // The same length SetGunFirePartiecle gives a muzzle flash: delay plus lifetime, or
            // plus the duration when that is longer.
            float length = _particles[i].startDelay + Mathf.Max(_particles[i].duration, _particles[i].startLifetime);
            if (length > _showTime)
            {
                _showTime = length;
            }
        }
        _timer = 0f;
    }

    void Update()
    {
        _timer += Time.deltaTime;
        if (_timer < _showTime)
        {
            return;
        }
        // Only an effect handed out by the pool has a class name to go back under.
        if (HitParticlePoolSystem.ins != null && !string.IsNullOrEmpty(particleClass))
        {
            HitParticlePoolSystem.ins.ReturnToPool(type, particleClass, this);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
