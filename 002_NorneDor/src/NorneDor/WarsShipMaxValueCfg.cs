using System;

namespace NorneDor
{
    /// <summary>
    /// The top of a ship property bar; the ID is the property id.
    /// </summary>
    public class WarsShipMaxValueCfg : BaseCfg
    {
        public int Max; //最大值

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsShipMaxValueCfg = item is WarsShipMaxValueCfg;
            if (!isWarsShipMaxValueCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsShipMaxValueCfg");
            }
            WarsShipMaxValueCfg itemCfg = item as WarsShipMaxValueCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.Max = Convert.ToInt32(str[i++]);

            // 2 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
