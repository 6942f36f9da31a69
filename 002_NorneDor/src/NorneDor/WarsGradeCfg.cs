/*
 * Parses one grade row into a WarsGradeCfg. The row has five integer columns, read in order
 * through the cursor i: the ID, then player, nation, fleet and officer experience.
 */
using System;

namespace NorneDor
{
    public class WarsGradeCfg : BaseCfg
    {
        public int PlayerExp;
        public int NationExp;
        public int FleetExp;
        public int OfficerExp;

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsGradeCfg = item is WarsGradeCfg;
            if (!isWarsGradeCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsGradeCfg");
            }
            WarsGradeCfg itemCfg = item as WarsGradeCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.PlayerExp = Convert.ToInt32(str[i++]);
            itemCfg.NationExp = Convert.ToInt32(str[i++]);
            itemCfg.FleetExp = Convert.ToInt32(str[i++]);
            itemCfg.OfficerExp = Convert.ToInt32(str[i++]);

            // Five reads leave i at 5, and any extra column is logged with the table path.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }

    }
}
