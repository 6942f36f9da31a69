/// <summary>
/// Shared data definitions.
/// </summary>
public static class DataType
{
    /// <summary>
    /// The battle type sent as Req_EnterBattle.battleType and kept in CombatInfo.battleType and
    /// WarsBattleCfg.BattleType. The global name BattleType (BattleType.cs) and
    /// Common.BattleType name the same values.
    /// </summary>
    public enum BattleType
    {
        ShipDual = 0,       //新手教学单挑
        MISSION = 1,        //战役
        PVP = 2,            //对战（击沉）
        启动 = PVP,
        OCCUPY = 3,         //占领
        占领 = OCCUPY,
        TEAM = 4,           //团队积分（重生）
    }
}
