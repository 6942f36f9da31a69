/// <summary>
/// Ship property ids (rows of WarsPropertyCfg) shown on the ship panels; the same ids key the
/// part and coating bonuses and WarsShipMaxValueCfg.
/// </summary>
public enum Enum_WarsProperty
{
    Speed = 5,          //航速
    TurnSpeed = 9,      //转向
    Hp = 11,            //耐久
    SightRange = 14,    //视野
    AtkRange = 15,      //主炮射程
    TorpedoRange = 21,  //鱼雷射程
    DmgAtk = 26,        //主炮伤害
    TorpedoAtk = 27,    //鱼雷伤害
    SubAntiAtk = 28,    //反潜伤害
    Weight = 29,        //排水量
    ValueGrade = 30,    //评分
}
