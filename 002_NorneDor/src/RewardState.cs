/// <summary>
/// State of one activity reward.
/// </summary>
public enum RewardState
{
    NotCompleted = 0,   //未完成
    NotAwarded,         //未领取（付费项未购买）
    AllowRewared,       //可领取
    IsRewared,          //已领取
}
