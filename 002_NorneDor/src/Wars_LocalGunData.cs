using UnityEngine;
using System;

/// <summary>
/// One gun mounted on a ship in a scene: its weapon data (gunData), the parts of its model (data,
/// copied in by Wars_ApplyData.ApplyGunData), its ammunition of the two sets and its Wars_NavalGun.
/// </summary>
public class Wars_LocalGunData : MonoBehaviour
{
    /// <summary>
    /// The parts of a gun model.
    /// </summary>
    [Serializable]
    public class GunElements
    {
        public Transform[] firePosition;        //炮口
        public Transform[] gunBarrel;           //炮管
        public Transform[] gunRecoiler;         //后座部件，按炮口
        public Transform gunEar;
        public Renderer[] GunRenders;
        public Renderer[] bulletObject;         //装填中显示的弹体，按炮口
        public ParticleSystem[] gunFire;        //炮口火焰，按炮口
    }

    public GunElements data = new GunElements();
    public Wars_GlobalGunData gunData;
    public Wars_NavalGun gunObject;
    public Transform mother;                    //开火特效结束后回到的父节点
    public bool init;

    public int[] bullets = new int[2];          //两组弹药的当前数量
    public int[] MaxBullets = new int[2];
    public int UsingAmmoSet;
    public float FireRange;

    /// <summary>
    /// Binds the gun to its weapon data and readies its Wars_NavalGun; the model parts (data) and
    /// the Wars_NavalGun component must be in place. Both ammo sets are filled to the default load,
    /// which callers may then change.
    /// </summary>
    public void InitialLocalGun(Wars_GlobalGunData global, Transform parent)
    {
        gunData = global;
        mother = parent;

        bullets = new int[2];
        MaxBullets = new int[2];
        for (int i = 0; i < 2; i++)
        {
            MaxBullets[i] = gunData.defaultBulletCount[i] * gunData.bind;
            bullets[i] = MaxBullets[i];
        }
        UsingAmmoSet = 0;
        FireRange = gunData.Range;

        gunObject = GetComponent<Wars_NavalGun>();
        gunObject.InitializeGun();
        init = true;
    }
}
