/// <summary>
/// Bit positions in a ship's status flags (Ans_PlayerBattleInfo.status), the same layout as
/// Wars_ShipLocalValue.ShipStatusType.
/// </summary>
public enum DEF_SHIP_STATUS
{
    IS_CAL = 5,     //电脑控制（AI）
    SUNK = 6,       //已沉没
}
