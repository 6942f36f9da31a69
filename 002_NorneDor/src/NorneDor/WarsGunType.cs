namespace NorneDor
{
    /// <summary>
    /// Weapon kinds by their Wars_GlobalGunData.gunType code (Wars_GunType names the same codes).
    /// </summary>
    public enum WarsGunType
    {
        MainGun = 0,        //主炮
        Torpedo = 1,        //鱼雷
        DepthCharge = 2,    //深水炸弹
        TorpedoM = 4,       //多联装鱼雷
        TorpedoL = 5,       //中型多联装鱼雷
    }
}
