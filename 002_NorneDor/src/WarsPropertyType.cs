/// <summary>
/// Weapon property ids (rows of WarsPropertyCfg) that skills, parts and coatings raise by a
/// percentage.
/// </summary>
public enum WarsPropertyType
{
    MainGun = 15,               //主炮射程
    MainGunReload = 16,         //主炮装填
    MainGunRNG = 17,            //主炮散布
    MainGunRotateSpeed = 18,    //主炮转速
    SubGunReload = 19,          //副炮装填
    WeaponReload = 20,          //全武器装填
    Torp = 21,                  //鱼雷射程
    TorpReload = 22,            //鱼雷装填
}
