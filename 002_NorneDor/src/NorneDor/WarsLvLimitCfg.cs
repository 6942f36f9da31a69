/*
 * Parses a three-column row into a WarsLvLimitCfg: an integer ID, an integer level limit and an
 * item name kept as read. When the row has extra columns, the table path is logged.
 */
using System;

namespace NorneDor
{
    public class WarsLvLimitCfg : BaseCfg
    {
        public int LevelLimit;  //跳级等级
        public string ItemName; //物品名称

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsLvLimitCfg = item is WarsLvLimitCfg;
            if (!isWarsLvLimitCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsLvLimitCfg");
            }
            WarsLvLimitCfg itemCfg = item as WarsLvLimitCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.LevelLimit = Convert.ToInt32(str[i++]);
            itemCfg.ItemName = str[i++];

            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
