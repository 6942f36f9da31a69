using UnityEngine;

/// <summary>
/// One cloud of a destroyer's smoke screen, taken from the ship's smokePool while inactive. It
/// stays where it was laid for its life time and then goes back to the pool (inactive).
/// </summary>
public class Wars_SmokeControl : MonoBehaviour
{
    public ParticleSystem smokeParticles;
    public int team;                    //施放烟幕的队伍
    private float _life;
    private float _timer;

    /// <summary>
    /// Starts the cloud where it has been placed, for the team that laid it, lasting life seconds
    /// at size (its local scale).
    /// </summary>
    public void StartSmoking(int team, float life, float size)
    {
        this.team = team;
        _life = life;
        _timer = 0f;
        transform.localScale = Vector3.one * size;
        gameObject.SetActive(true);
        if (smokeParticles != null)
        {
            smokeParticles.Play();
        }
    }

    void Update()
    {
        _timer += Time.deltaTime;
        if (_timer >= _life)
        {
            if (smokeParticles != null)
            {
                smokeParticles.Stop();
            }
            gameObject.SetActive(false);
        }
    }
}
