using UnityEngine;

/// <summary>
/// A shell or torpedo in flight, handed out by BulletPoolSystem under its model name (the reuse
/// id). StartShooting launches it from a gun with the gun's data; it then flies on its own and
/// ends in a hit on a ship, the sea or the ground, or at the end of a torpedo's run, and goes back
/// to the pool.
/// A shell (pathType 0) follows the exact ballistic path Wars_NavalGun aims with (launch speed
/// shootForce, gravity times droppingForce) and lands where it meets the sea surface; it hits a
/// ship when it lands inside the ship's hull (floatPointsFront to either end, floatPointsLeftX to
/// either side). A torpedo (pathType 1) runs level just under the surface at shootForce until it
/// enters a hull or has run torpRange.
/// The ship's part hit is the deck or the left or right belt of its front, middle or rear third,
/// numbered as the ship's part HP: deck 0-2, left belt 3-5, right belt 6-8. A shell falling at
/// angle a comes down on the deck when the shot's random value is below sin(a), so steep shots
/// mostly strike decks; torpedoes always strike a belt. The owner of the firing ship reports the
/// hit to the server (NFLSceneManager.RequestConfirmHit); the hit ship is also told of the contact
/// with the shell's collider (OnTriggerEnter), which the tutorial's BulletHitCheck counts.
/// </summary>
public class Wars_BulletsControl : MonoBehaviour
{
    public const int PATH_BALLISTIC = 0;
    public const int PATH_TORPEDO = 1;
    /// <summary>
    /// How far under the surface a torpedo runs.
    /// </summary>
    public float torpedoDepth = 0.5f;
    /// <summary>
    /// The layer of the land (the one TargetingSystem tests for ships behind mountains).
    /// </summary>
    public int groundLayerMask = 67108864;

    [HideInInspector]
    public int bulletType;                  //弹种（Wars_GlobalGunData.defaultBulletType）

    private string _reuseID;
    private Wars_BulletData _bulletData;
    private Wars_ShipLocalValue _shooter;
    private int _hitID;
    private float _random;
    private bool _invisible;
    private bool _flying;

    private Vector3 _startPos;
    private Vector3 _startVelocity;
    private Vector3 _gravity;
    private float _flyTime;
    private float _torpRange;

    public void SetReuseID(string id)
    {
        _reuseID = id;
    }

    /// <summary>
    /// Launches the bullet from firePos along fireDir. hitID is the server's id of the shot (-1
    /// offline) and random the shot's value from the shared random table.
    /// </summary>
    public void StartShooting(Wars_BulletData bulletData, float shootForce, Vector3 firePos, Vector3 fireDir, float torpRange, Wars_NavalGun gun, int bulletType, int hitID, float random, bool invisible)
    {
        _bulletData = bulletData;
        _shooter = gun.shipValue;
        this.bulletType = bulletType;
        _hitID = hitID;
        _random = random;
        _invisible = invisible;
        _torpRange = torpRange;
        _flyTime = 0f;

        fireDir = fireDir.normalized;
        if (_bulletData.pathType == PATH_TORPEDO)
        {
            fireDir.y = 0f;
            fireDir = fireDir.normalized;
            firePos.y = OceanControlSystem.GetSeaHeight(firePos) - torpedoDepth;
            _gravity = Vector3.zero;
        }
        else
        {
            _gravity = Physics.gravity * _bulletData.droppingForce;
        }
        _startPos = firePos;
        _startVelocity = fireDir * shootForce;

        transform.parent = null;
        transform.position = firePos;
        if (fireDir != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(fireDir);
        }
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = !invisible;
        }
        gameObject.SetActive(true);
        _flying = true;
    }

    void Update()
    {
        if (!_flying)
        {
            return;
        }
        Vector3 from = PositionAt(_flyTime);
        _flyTime += Time.deltaTime;
        Vector3 to = PositionAt(_flyTime);
        Vector3 velocity = _startVelocity + _gravity * _flyTime;

        if (_bulletData.pathType == PATH_TORPEDO)
        {
            to.y = OceanControlSystem.GetSeaHeight(to) - torpedoDepth;
            Vector3 local;
            Wars_ShipLocalValue ship = FindShipAt(to, out local);
            if (ship != null)
            {
                HitShip(ship, to, local, velocity);
                return;
            }
            if (Vector3.Distance(new Vector3(_startPos.x, 0f, _startPos.z), new Vector3(to.x, 0f, to.z)) >= _torpRange)
            {
                Finish();
                return;
            }
        }
        else
        {
            RaycastHit hit;
            Vector3 step = to - from;
            if (step != Vector3.zero && Physics.Raycast(new Ray(from, step), out hit, step.magnitude, groundLayerMask))
            {
                ShowHitParticle(HitParticlePoolSystem.HitParticleHitType.None, _bulletData.HitMountainParticle, to);
                Finish();
                return;
            }
            float seaTo = OceanControlSystem.GetSeaHeight(to);
            if (to.y <= seaTo)
            {
                // The point between the two frames where the path meets the surface.
                float aboveFrom = from.y - OceanControlSystem.GetSeaHeight(from);
                float aboveTo = to.y - seaTo;
                float t = aboveFrom > aboveTo ? Mathf.Clamp01(aboveFrom / (aboveFrom - aboveTo)) : 1f;
                Vector3 impact = Vector3.Lerp(from, to, t);
                Vector3 local;
                Wars_ShipLocalValue ship = FindShipAt(impact, out local);
                if (ship != null)
                {
                    HitShip(ship, impact, local, velocity);
                }
                else
                {
                    ShowHitParticle(HitParticlePoolSystem.HitParticleHitType.Sea, _bulletData.HitWaterParticle, impact);
                    Finish();
                }
                return;
            }
        }

        transform.position = to;
        if (velocity != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(velocity);
        }
    }

    private Vector3 PositionAt(float time)
    {
        return _startPos + _startVelocity * time + _gravity * (0.5f * time * time);
    }

    /// <summary>
    /// The ship (other than the one that fired) whose hull holds point, with point in the ship's
    /// own space.
    /// </summary>
    private Wars_ShipLocalValue FindShipAt(Vector3 point, out Vector3 local)
    {
        Wars_ShipLocalValue[] ships = FindObjectsOfType<Wars_ShipLocalValue>();
        for (int i = 0; i < ships.Length; i++)
        {
            Wars_ShipLocalValue ship = ships[i];
            if (ship == _shooter || ship.sunk || ship.shipData == null || !ship.gameObject.activeInHierarchy)
            {
                continue;
            }
            local = ship.transform.InverseTransformPoint(point);
            if (Mathf.Abs(local.z) <= ship.shipData.shipData[0].floatPointsFront && Mathf.Abs(local.x) <= ship.shipData.shipData[0].floatPointsLeftX)
            {
                return ship;
            }
        }
        local = Vector3.zero;
        return null;
    }

    private void HitShip(Wars_ShipLocalValue ship, Vector3 point, Vector3 local, Vector3 velocity)
    {
        float halfLength = ship.shipData.shipData[0].floatPointsFront;
        int section = local.z > halfLength / 3f ? 0 : (local.z < -halfLength / 3f ? 2 : 1);
        float horizontal = new Vector2(velocity.x, velocity.z).magnitude;
        float fallAngle = Mathf.Atan2(-velocity.y, horizontal);
        int hitPart;
        if (_bulletData.pathType != PATH_TORPEDO && fallAngle > 0f && _random < Mathf.Sin(fallAngle))
        {
            hitPart = section;
        }
        else
        {
            // A bullet moving toward the ship's right came in on its left side.
            bool fromLeft = ship.transform.InverseTransformDirection(velocity).x > 0f;
            hitPart = (fromLeft ? 3 : 6) + section;
        }

        ShowHitParticle(HitParticlePoolSystem.HitParticleHitType.Ship, _bulletData.HitShipParticle, point);

        Collider bulletCollider = GetComponentInChildren<Collider>();
        if (bulletCollider != null)
        {
            ship.gameObject.SendMessage("OnTriggerEnter", bulletCollider);
        }

        if (!NFLSceneManager.singleScene && NFLSceneManager._instance != null && _shooter != null && _shooter.isOwner)
        {
            NFLSceneManager._instance.RequestConfirmHit(_shooter.seatID, ship.seatID, hitPart, _hitID);
        }
        Finish();
    }

    private void ShowHitParticle(HitParticlePoolSystem.HitParticleHitType type, string particleName, Vector3 point)
    {
        if (_invisible || string.IsNullOrEmpty(particleName))
        {
            return;
        }
        Wars_HitParticles particle = HitParticlePoolSystem.GetParticle(type, particleName);
        if (particle != null)
        {
            particle.transform.position = point;
        }
    }

    private void Finish()
    {
        _flying = false;
        BulletPoolSystem.ReturnBulletToPool(_reuseID, this);
    }
}
