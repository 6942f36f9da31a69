using System;

namespace NorneDor
{
    /// <summary>
    /// One word that names may not contain; GamePlayUtility.BadWorldsFilter masks it, ignoring case.
    /// </summary>
    public class BadWordsCfg : BaseCfg
    {
        public string BadWordString; //屏蔽词

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isBadWordsCfg = item is BadWordsCfg;
            if (!isBadWordsCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是BadWordsCfg");
            }
            BadWordsCfg itemCfg = item as BadWordsCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.BadWordString = str[i++];

            // 2 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
