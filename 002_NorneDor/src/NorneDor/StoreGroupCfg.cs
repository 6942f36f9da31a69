using System;

namespace NorneDor
{
    /// <summary>
    /// A store tab; the ID is the GroupType of WarsStoreCfg rows.
    /// </summary>
    public class StoreGroupCfg : BaseCfg
    {
        public bool IsShowFlag; //是否显示国旗

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isStoreGroupCfg = item is StoreGroupCfg;
            if (!isStoreGroupCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是StoreGroupCfg");
            }
            StoreGroupCfg itemCfg = item as StoreGroupCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.IsShowFlag = Convert.ToInt32(str[i++]) > 0 ? true : false;

            // 2 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
