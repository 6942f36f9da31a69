/// <summary>
/// Kind of one piece of an activity reward (RewardUIInfo): a currency, or an item described by a
/// Reward.
/// </summary>
public enum RewardType
{
    Gold = 0,   //金币
    Silver,     //银币
    Medal,      //军勋
    Oil,        //原油
    Item,       //道具
}
