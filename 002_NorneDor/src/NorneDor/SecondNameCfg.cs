using System;

namespace NorneDor
{
    /// <summary>
    /// Second part of a random player name; IDs run from 1 without gaps, as the random pick expects.
    /// </summary>
    public class SecondNameCfg : BaseCfg
    {
        public string SecondName; //名字后缀

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isSecondNameCfg = item is SecondNameCfg;
            if (!isSecondNameCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是SecondNameCfg");
            }
            SecondNameCfg itemCfg = item as SecondNameCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.SecondName = str[i++];

            // 2 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
