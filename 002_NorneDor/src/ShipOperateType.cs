/// <summary>
/// How the player steers, kept in PlayerPrefs as its number; the number also picks the matching
/// control UI in InitShipOperateType.
/// </summary>
public enum ShipOperateType
{
    Button = 0,     //按钮
    RockingBar,     //摇杆
    Rudder,         //舵盘
}
