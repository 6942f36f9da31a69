using System;

namespace NorneDor
{
    /// <summary>
    /// First part of a random player name; IDs run from 1 without gaps, as the random pick expects.
    /// </summary>
    public class FirstNameCfg : BaseCfg
    {
        public string FirstName; //名字前缀

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isFirstNameCfg = item is FirstNameCfg;
            if (!isFirstNameCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是FirstNameCfg");
            }
            FirstNameCfg itemCfg = item as FirstNameCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.FirstName = str[i++];

            // 2 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
