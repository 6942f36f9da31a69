using UnityEngine;
using System;

/// <summary>
/// The data of one weapon, held on a data object in the "data" bundle. gunID is the index of the
/// weapon in DataPath (Wars_ResourcePath.gunData), which also keys its name in WarsGunNameCfg;
/// objectPath names its model in the "objects" bundle. The arrays indexed by ammo set
/// (bulletData, defaultBulletType, defaultBulletCount) hold the two sets A and B.
/// </summary>
public class Wars_GlobalGunData : MonoBehaviour
{
    /// <summary>
    /// A weapon skin worn with coating CamoID; SpecGunSet is the gun mount it is for, -1 for every
    /// mount.
    /// </summary>
    [Serializable]
    public class GunCamoData
    {
        public int CamoID;
        public int SpecGunSet = -1;
        public string CamoPath;
    }

    public int gunID;
    public string gunName;
    public string gunDesc;
    public int gunType;                 //Wars_GunType
    public string objectPath;
    public float Range;                 //射程
    public float TorpSpeed;             //鱼雷航速
    public float maxReload;             //装填时间
    public float rotateSpeed;           //旋转速度
    public Vector2 spread;              //散布
    public int damage;
    public int weight;
    public int bind;                    //每组弹药的数量
    public int weightPerBind;           //每组弹药的重量
    public int barrelCount;
    public float maxShootAngle;         //最大仰角
    public float recoilForce;
    public float shootForce;
    public float camLookPointY;
    public string ParticleUse;
    public string SoundUse;
    public string bulletModel;
    public Wars_BulletData[] bulletData = new Wars_BulletData[2];
    public int[] defaultBulletType = new int[2];
    public int[] defaultBulletCount = new int[2];
    public GunCamoData[] GunCamo = new GunCamoData[0];

    /// <summary>
    /// The muzzle speed that carries a shell range world units on flat water when fired at the
    /// steepest elevation the gun allows, capped at 45 degrees where the range is greatest:
    /// range = v * v * sin(2a) / g.
    /// </summary>
    public float GetShootForceOfThisWeapon(float range)
    {
        float angle = Mathf.Clamp(maxShootAngle, 1f, 45f);
        float gravity = Mathf.Abs(Physics.gravity.y);
        return Mathf.Sqrt(range * gravity / Mathf.Sin(2f * angle * Mathf.Deg2Rad));
    }
}
