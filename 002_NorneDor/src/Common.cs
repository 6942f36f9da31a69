/// <summary>
/// Shared constants.
/// </summary>
public static class Common
{
    /// <summary>
    /// Battle types as plain ints, for comparing with CombatInfo.battleType; the values are those
    /// of DataType.BattleType.
    /// </summary>
    public static class BattleType
    {
        public const int MultipleNormal = (int)DataType.BattleType.TEAM;    //团队积分（重生）
    }
}
