/*
 * Reads a three-column row into a WarsGunNameCfg: an integer ID, then a name and a description
 * stored verbatim. If the row has any column beyond those three, the table path is logged.
 */
using System;

namespace NorneDor
{
    public class WarsGunNameCfg : BaseCfg
    {
        public string Name;
        public string Desc;

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsGunNameCfg = item is WarsGunNameCfg;
            if (!isWarsGunNameCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsGunNameCfg");
            }
            WarsGunNameCfg itemCfg = item as WarsGunNameCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.Name = str[i++];
            itemCfg.Desc = str[i++];

            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
