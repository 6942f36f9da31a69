/// <summary>
/// Status values the battle server sends.
/// </summary>
public class EnumGroup
{
    /// <summary>
    /// Ans_CPInfoUpdate.status of a capture point.
    /// </summary>
    public enum CapturePointStatus
    {
        Running = 1,        //占领点开放中
    }

    /// <summary>
    /// Bit positions in a ship's status flags (Ans_PlayerBattleInfo.status), the layout of
    /// DEF_SHIP_STATUS.
    /// </summary>
    public enum BattleShipStatus
    {
        ON_WRECK_STATE = DEF_SHIP_STATUS.SUNK,     //已沉没
    }
}
