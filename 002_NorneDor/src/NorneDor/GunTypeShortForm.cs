namespace NorneDor
{
    /// <summary>
    /// Weapon type as written in the GunType column of the gun table; the values are the gunType
    /// codes of Wars_GlobalGunData (0 cannon, 1 torpedo, 2 depth charge, 3 missile, 4 and 5 the
    /// multiple torpedo launchers).
    /// </summary>
    public enum GunTypeShortForm
    {
        MG = 0,     //主炮/副炮
        TP = 1,     //鱼雷
        DC = 2,     //深水炸弹
        MS = 3,     //导弹
        TPM = 4,    //中型鱼雷
        TPL = 5,    //大型鱼雷
    }
}
