using System;

namespace NorneDor
{
    /// <summary>
    /// A ready-made ship name; IDs run from 1 without gaps, as the random pick expects.
    /// </summary>
    public class RandomShipNameCfg : BaseCfg
    {
        public string Name; //船名

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isRandomShipNameCfg = item is RandomShipNameCfg;
            if (!isRandomShipNameCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是RandomShipNameCfg");
            }
            RandomShipNameCfg itemCfg = item as RandomShipNameCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.Name = str[i++];

            // 2 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
