using System;

namespace NorneDor
{
    /// <summary>
    /// A loading-screen tip; IDs run from 1 without gaps, as the random pick expects.
    /// </summary>
    public class WarsTipsCfg : BaseCfg
    {
        public string Descr; //提示

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsTipsCfg = item is WarsTipsCfg;
            if (!isWarsTipsCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsTipsCfg");
            }
            WarsTipsCfg itemCfg = item as WarsTipsCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.Descr = str[i++];

            // 2 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
