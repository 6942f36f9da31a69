/*
 * Tracks hits on its ship. Any trigger contact while active shows a hit message and raises a hit
 * flag that other code polls and clears, but only the mid shell bullet collider changes HP.
 */
using UnityEngine;
public class BulletHitCheck : MonoBehaviour
{
    private bool _beHit;
    private bool _isDead;
    private Wars_ShipLocalValue cl1;

    public bool GetHitStatus()
    {
        return _beHit;
    }

    public void SetHitStatus(bool status)
    {
        _beHit = status;
    }
    public bool GetDeadStatus()
    {
        return _isDead;
    }

    private bool _isActive = true;
    public void SetLocalActive(bool status)
    {
        _isActive = status;
    }

    private int _dmg = 3000;
    public void SetDmg(int dmg)
    {
        _dmg = dmg;
    }
    void Start()
    {
        cl1 = gameObject.GetComponent<Wars_ShipLocalValue>();
        cl1.MaxHP = cl1.hp;
    }

    void Update()
    {
    }
    void OnTriggerEnter(Collider collider)
    {
        if (!_isActive)
            return;
        KillMessage.Instance.SetHitMsg(2163, KillMessageSlot.HitType.Normal);
        if (collider.name == "mid_Shells_bulletobj")
        {
            // Example with the default damage of 3000: HP 5000 drops to 2000, then to -1000, and
            // the next hit sets it to 1000 instead of subtracting.
            if (cl1.hp <= 0)
            {
                cl1.hp = 1000;
            }
            else
            {
                cl1.hp -= _dmg;
            }
        }
        _beHit = true;
    }
}
