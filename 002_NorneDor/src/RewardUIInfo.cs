/// <summary>
/// One piece of an activity reward as a reward slot shows it: its kind, its amount and, for an
/// item, the item's display data (null for a currency).
/// </summary>
public class RewardUIInfo
{
    public RewardType rewardType;
    public int rewardNum;
    public Reward reward;
}
