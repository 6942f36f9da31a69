using System;

namespace NorneDor
{
    /// <summary>
    /// A win condition. ConditionType is a MissionAimType value; Description is a format text whose
    /// {0} takes Param0.
    /// </summary>
    public class WarsWinConditionCfg : BaseCfg
    {
        public int ConditionType; //条件类型
        public string Param0; //参数
        public string Description; //描述

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsWinConditionCfg = item is WarsWinConditionCfg;
            if (!isWarsWinConditionCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsWinConditionCfg");
            }
            WarsWinConditionCfg itemCfg = item as WarsWinConditionCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.ConditionType = Convert.ToInt32(str[i++]);
            itemCfg.Param0 = str[i++];
            itemCfg.Description = str[i++];

            // 4 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
