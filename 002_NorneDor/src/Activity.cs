using System.Collections.Generic;

/// <summary>
/// One activity of the player's activity list (PlayerData.m_ActivityInfoList): its id and type, as
/// sent back when claiming a reward, its title and its rewards in order.
/// </summary>
public class Activity
{
    public int ActivityID;
    public int ActivityType;
    public string ActivityName;
    public List<ActivityReward> ActivityRewardList = new List<ActivityReward>();
}
