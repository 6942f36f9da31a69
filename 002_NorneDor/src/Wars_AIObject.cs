using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The computer's hand on a ship this client controls (placed on a child of the ship). Every
/// ThinkInterval it picks the nearest enemy afloat within its sight range and steers: with a master
/// and behaviour 0 it keeps station FollowDistance behind the master; otherwise it closes on the
/// target and turns broadside once the target is within 60% of its gun range. It aims the ship
/// (faceAngle, shootAngle) at the target, leading the target's motion by the shell's flight time
/// scaled by aiLevel (out of MAX_AI_LEVEL: 10 leads fully, 0 not at all), and fires every gun that
/// is loaded and on target while the target is within its attack range and the gun's range.
/// </summary>
public class Wars_AIObject : MonoBehaviour
{
    public const int MAX_AI_LEVEL = 10;

    public Wars_ShipLocalValue master;
    public int aiLevel = 1;
    /// <summary>
    /// 0: escort the master; any other value: attack.
    /// </summary>
    public int aiBehaviour = 1;
    public float FollowDistance = 60f;
    public float ThinkInterval = 0.5f;

    private Wars_ShipLocalValue _ship;
    private List<Wars_ShipLocalValue> _enemies;
    private float _sightRange;
    private float _attackRange;
    private Wars_ShipLocalValue _target;
    private float _timer;

    /// <summary>
    /// Puts ship under AI against the ships of enemies; both ranges are world distances.
    /// </summary>
    public void Initialize(Wars_ShipLocalValue ship, List<Wars_ShipLocalValue> enemies, float sightRange, float attackRange)
    {
        _ship = ship;
        _enemies = enemies;
        _sightRange = sightRange;
        _attackRange = attackRange;
        _timer = ThinkInterval;
    }

    void Update()
    {
        if (_ship == null || !_ship.ready || _ship.sunk)
            return;
        _timer += Time.deltaTime;
        if (_timer < ThinkInterval)
            return;
        _timer = 0f;

        _target = FindTarget();
        Steer();
        if (_target == null)
            return;
        float distance = Aim();
        Fire(distance);
    }

    private Wars_ShipLocalValue FindTarget()
    {
        Wars_ShipLocalValue nearest = null;
        float nearestDistance = _sightRange;
        if (_enemies == null)
            return null;
        for (int i = 0; i < _enemies.Count; i++)
        {
            Wars_ShipLocalValue enemy = _enemies[i];
            if (enemy == null || enemy.sunk || !enemy.gameObject.activeInHierarchy)
                continue;
            float d = FlatDistance(_ship.transform.position, enemy.transform.position);
            if (d <= nearestDistance)
            {
                nearest = enemy;
                nearestDistance = d;
            }
        }
        return nearest;
    }

    private void Steer()
    {
        float heading = _ship.transform.eulerAngles.y;
        float desired = heading;
        float speed = _ship.objectSpeed;
        if (master != null && aiBehaviour == 0 && !master.sunk)
        {
            Vector3 station = master.transform.position - master.transform.forward * FollowDistance;
            float d = FlatDistance(_ship.transform.position, station);
            desired = Bearing(_ship.transform.position, station);
            // Far from the station it closes at full speed, near it it keeps the master's speed.
            speed = d > FollowDistance ? 1f : master.objectSpeed;
        }
        else if (_target != null)
        {
            float toTarget = Bearing(_ship.transform.position, _target.transform.position);
            desired = toTarget;
            if (FlatDistance(_ship.transform.position, _target.transform.position) < GunRange() * 0.6f)
            {
                // Broadside on the side nearer the present heading.
                float left = toTarget - 90f;
                float right = toTarget + 90f;
                desired = Mathf.Abs(Mathf.DeltaAngle(heading, left)) < Mathf.Abs(Mathf.DeltaAngle(heading, right)) ? left : right;
            }
            speed = 1f;
        }
        _ship.turnAngle = Mathf.Clamp(Mathf.DeltaAngle(heading, desired) / 45f, -1f, 1f);
        _ship.objectSpeed = Mathf.Clamp(speed, -1f, 1f);
    }

    /// <summary>
    /// Points the ship's guns at the target's lead point and returns the distance to it.
    /// </summary>
    private float Aim()
    {
        Vector3 aimPoint = _target.transform.position;
        Wars_NavalGun gun = FirstGun();
        Rigidbody body = _target.GetComponent<Rigidbody>();
        if (gun != null && body != null)
        {
            float flyTime = gun.GetShootTime(FlatDistance(_ship.transform.position, aimPoint));
            if (flyTime > 0f)
            {
                aimPoint += body.velocity * flyTime * Mathf.Clamp01((float)aiLevel / MAX_AI_LEVEL);
            }
        }
        aimPoint.y = 0f;
        _ship.faceAngle = Bearing(_ship.transform.position, aimPoint);
        _ship.shootAngle = FlatDistance(_ship.transform.position, aimPoint);
        return _ship.shootAngle;
    }

    private void Fire(float distance)
    {
        if (distance > _attackRange)
            return;
        for (int i = 0; i < _ship.gunMounted.Length; i++)
        {
            Wars_LocalGunData gunData = _ship.gunMounted[i];
            if (gunData == null || !gunData.init || gunData.gunObject == null)
                continue;
            if (distance > gunData.gunObject.GetMaxFiringRange())
                continue;
            for (int b = 0; b < gunData.gunObject.barrels; b++)
            {
                gunData.gunObject.ShootGuns(b);
            }
        }
    }

    private Wars_NavalGun FirstGun()
    {
        for (int i = 0; i < _ship.gunMounted.Length; i++)
        {
            if (_ship.gunMounted[i] != null && _ship.gunMounted[i].init && _ship.gunMounted[i].gunObject != null)
                return _ship.gunMounted[i].gunObject;
        }
        return null;
    }

    private float GunRange()
    {
        float range = 0f;
        for (int i = 0; i < _ship.gunMounted.Length; i++)
        {
            if (_ship.gunMounted[i] != null && _ship.gunMounted[i].init && _ship.gunMounted[i].gunObject != null)
                range = Mathf.Max(range, _ship.gunMounted[i].gunObject.GetMaxFiringRange());
        }
        return Mathf.Min(range, _attackRange);
    }

    private static float FlatDistance(Vector3 a, Vector3 b)
    {
        return new Vector2(a.x - b.x, a.z - b.z).magnitude;
    }

    private static float Bearing(Vector3 from, Vector3 to)
    {
        return Mathf.Atan2(to.x - from.x, to.z - from.z) * Mathf.Rad2Deg;
    }
}
