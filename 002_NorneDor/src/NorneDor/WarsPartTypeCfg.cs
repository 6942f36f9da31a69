using System;

namespace NorneDor
{
    /// <summary>
    /// A part type; IDs run from 0 without gaps, one per column of the part panel.
    /// </summary>
    public class WarsPartTypeCfg : BaseCfg
    {
        public string Name; //类型名

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsPartTypeCfg = item is WarsPartTypeCfg;
            if (!isWarsPartTypeCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsPartTypeCfg");
            }
            WarsPartTypeCfg itemCfg = item as WarsPartTypeCfg;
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
