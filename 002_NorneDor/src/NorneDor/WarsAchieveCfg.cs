using System;

namespace NorneDor
{
    /// <summary>
    /// One achievement or daily task. AchieveType 1 is permanent, any other value daily; CycleFlags
    /// 0 shows the task every day, otherwise bit n (DayOfWeek) must be set. PackageID names the reward
    /// package in WarsPackageGoodsCfg.
    /// </summary>
    public class WarsAchieveCfg : BaseCfg
    {
        public string Name; //名称
        public string Descr; //描述
        public string Detail; //详细说明
        public string Icon; //图标
        public int AchieveType; //1永久 其他每日
        public int Event; //事件
        public int Num; //事件次数
        public int PackageID; //奖励礼包
        public int PreCondition; //前置成就
        public int Weight; //排序权重
        public int CycleFlags; //按星期显示

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsAchieveCfg = item is WarsAchieveCfg;
            if (!isWarsAchieveCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsAchieveCfg");
            }
            WarsAchieveCfg itemCfg = item as WarsAchieveCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.Name = str[i++];
            itemCfg.Descr = str[i++];
            itemCfg.Detail = str[i++];
            itemCfg.Icon = str[i++];
            itemCfg.AchieveType = Convert.ToInt32(str[i++]);
            itemCfg.Event = Convert.ToInt32(str[i++]);
            itemCfg.Num = Convert.ToInt32(str[i++]);
            itemCfg.PackageID = Convert.ToInt32(str[i++]);
            itemCfg.PreCondition = Convert.ToInt32(str[i++]);
            itemCfg.Weight = Convert.ToInt32(str[i++]);
            itemCfg.CycleFlags = Convert.ToInt32(str[i++]);

            // 12 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
