/*
 * Holds a naval gun reference, hidden in the Inspector, and an aim sprite.
 */
using UnityEngine;

public class TorpAimer : MonoBehaviour
{
    [HideInInspector]
    public Wars_NavalGun GunUse;

    public SpriteRenderer AimSprite;

}
