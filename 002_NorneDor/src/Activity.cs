using System.Collections.Generic;
using MsgClass;
using NorneDor;

/// <summary>
/// One activity of the player's activity list (PlayerData.m_ActivityInfoList): its id and type, as
/// sent back when claiming a reward, its title and its rewards in order. The list is made from the
/// activity table (WarsActivityCfg, a row per reward with its package's goods) and the player's
/// progress from the server (PlayerActInfo), which also sets each reward's state: in the monthly
/// sign-in (MonthSignType) the days signed (finishTask) are claimed and the next one can be claimed
/// while status is 1; in a paid offer each bought reward has its bit (Counter - 1) in finishTask and
/// the others wait to be bought.
/// </summary>
public class Activity
{
    public const int MonthSignType = 1;

    public int ActivityID;
    public int ActivityType;
    public string ActivityName;
    public List<ActivityReward> ActivityRewardList = new List<ActivityReward>();

    /// <summary>
    /// The activities of the table that the player's progress names, in its order.
    /// </summary>
    public static List<Activity> BuildList(List<PlayerActInfo> infos)
    {
        List<Activity> list = new List<Activity>();
        Dictionary<int, List<WarsActivityCfg>> dic = CfgMgr.Instance.GetMultipleDic<WarsActivityCfg>(CfgType.WarsActivity);
        for (int i = 0; i < infos.Count; i++)
        {
            List<WarsActivityCfg> rows;
            if (dic == null || !dic.TryGetValue(infos[i].actID, out rows) || rows.Count == 0)
            {
                continue;
            }
            Activity activity = new Activity();
            activity.ActivityID = rows[0].ID;
            activity.ActivityType = rows[0].ActivityType;
            activity.ActivityName = rows[0].Name;
            for (int j = 0; j < rows.Count; j++)
            {
                activity.ActivityRewardList.Add(_makeReward(rows[j]));
            }
            activity.ActivityRewardList.Sort((x, y) => x.Counter.CompareTo(y.Counter));
            activity.ApplyState(infos[i]);
            list.Add(activity);
        }
        return list;
    }

    /// <summary>
    /// Sets each reward's state from the player's progress in this activity.
    /// </summary>
    public void ApplyState(PlayerActInfo info)
    {
        for (int i = 0; i < ActivityRewardList.Count; i++)
        {
            ActivityReward reward = ActivityRewardList[i];
            if (ActivityType == MonthSignType)
            {
                if (reward.Counter <= info.finishTask)
                {
                    reward.RewardState = RewardState.IsRewared;
                }
                else if (reward.Counter == info.finishTask + 1 && info.status == 1)
                {
                    reward.RewardState = RewardState.AllowRewared;
                }
                else
                {
                    reward.RewardState = RewardState.NotCompleted;
                }
            }
            else
            {
                bool isBought = (info.finishTask & (1 << (reward.Counter - 1))) != 0;
                reward.RewardState = isBought ? RewardState.IsRewared : RewardState.NotAwarded;
            }
        }
    }

    private static ActivityReward _makeReward(WarsActivityCfg cfg)
    {
        ActivityReward reward = new ActivityReward();
        reward.RewardID = cfg.RewardID;
        reward.Counter = cfg.Counter;
        reward.Icon1 = cfg.Icon;
        reward.RewardTip = cfg.RewardTip;
        List<ItemInfo> items = ItemInfo.GetPackageSpecialInfo(cfg.PackageID, out reward.GoldNum, out reward.SilverNum, out reward.MedalNum, out reward.oilNum);
        for (int i = 0; items != null && i < items.Count; i++)
        {
            Reward r = new Reward();
            r.RewardName = items[i].ItemName;
            r.RewardIcon = items[i].IconID;
            r.RewardNum = items[i].Count;
            r.RewardDescr = items[i].Description;
            reward.RewardList.Add(r);
        }
        return reward;
    }
}
