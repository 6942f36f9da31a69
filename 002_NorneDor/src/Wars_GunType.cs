/// <summary>
/// Weapon kinds by their Wars_GlobalGunData.gunType code (NorneDor.WarsGunType names the same
/// codes).
/// </summary>
public enum Wars_GunType
{
    Cannon = 0,         //火炮
    Torpedo = 1,        //鱼雷
    AntiSub = 2,        //反潜
    SmallTorpedo = 4,   //多联装鱼雷
    MiddleTorpedo = 5,  //中型多联装鱼雷
}
