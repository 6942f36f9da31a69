using System;
using System.Globalization;

namespace NorneDor
{
    /// <summary>
    /// One value of the shared random table; IDs run from 0.
    /// </summary>
    public class WarsRandomTableCfg : BaseCfg
    {
        public float RandomValue; //随机值

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsRandomTableCfg = item is WarsRandomTableCfg;
            if (!isWarsRandomTableCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsRandomTableCfg");
            }
            WarsRandomTableCfg itemCfg = item as WarsRandomTableCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.RandomValue = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);

            // 2 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
