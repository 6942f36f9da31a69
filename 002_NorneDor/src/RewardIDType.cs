/// <summary>
/// How ActivityReward.ParseRewardID reads the numbers of a reward ID.
/// </summary>
public enum RewardIDType
{
    IntType = 0,
}
