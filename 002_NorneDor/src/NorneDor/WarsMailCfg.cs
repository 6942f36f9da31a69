/*
 * Parses a mail row of three columns into a WarsMailCfg: an integer ID, followed by a title and
 * body text stored verbatim. If further columns follow, the table path is logged.
 */
using System;

namespace NorneDor
{
    public class WarsMailCfg : BaseCfg
    {
        public string Title;
        public string Content;

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsMailCfg = item is WarsMailCfg;
            if (!isWarsMailCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsMailCfg");
            }
            WarsMailCfg itemCfg = item as WarsMailCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.Title = str[i++];
            itemCfg.Content = str[i++];

            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
