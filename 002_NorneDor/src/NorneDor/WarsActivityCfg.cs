using System;

namespace NorneDor
{
    /// <summary>
    /// One reward of an activity; the ID is the activity's, and its rows are its rewards in Counter
    /// order (Counter from 1, sent back when claiming). ActivityType 1 is the monthly sign-in (a
    /// reward per day), 2 a paid offer. RewardID holds numbers separated by commas: for a sign-in
    /// day "1" is an ordinary day and any other a VIP day, for an offer the first is its gold
    /// price. PackageID names the reward's goods in WarsPackageGoodsCfg.
    /// </summary>
    public class WarsActivityCfg : BaseCfg
    {
        public int ActivityType; //活动类型
        public string Name; //活动名称
        public int Counter; //奖励序号
        public string RewardID; //奖励标识
        public int PackageID; //奖励礼包
        public string Icon; //图标
        public string RewardTip; //奖励描述

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsActivityCfg = item is WarsActivityCfg;
            if (!isWarsActivityCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsActivityCfg");
            }
            WarsActivityCfg itemCfg = item as WarsActivityCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.ActivityType = Convert.ToInt32(str[i++]);
            itemCfg.Name = str[i++];
            itemCfg.Counter = Convert.ToInt32(str[i++]);
            itemCfg.RewardID = str[i++];
            itemCfg.PackageID = Convert.ToInt32(str[i++]);
            itemCfg.Icon = str[i++];
            itemCfg.RewardTip = str[i++];

            // 8 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
