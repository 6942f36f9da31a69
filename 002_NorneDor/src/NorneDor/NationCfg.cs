using System;

namespace NorneDor
{
    /// <summary>
    /// A nation; the ID is the nation id of PlayerData.NationType.
    /// </summary>
    public class NationCfg : BaseCfg
    {
        public string Name; //国家名

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isNationCfg = item is NationCfg;
            if (!isNationCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是NationCfg");
            }
            NationCfg itemCfg = item as NationCfg;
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
