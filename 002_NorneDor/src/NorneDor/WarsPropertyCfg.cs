using System;

namespace NorneDor
{
    /// <summary>
    /// Display name of a ship property; the ID is the property id (Enum_WarsProperty, WarsPropertyType).
    /// </summary>
    public class WarsPropertyCfg : BaseCfg
    {
        public string PropertyName; //属性名

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsPropertyCfg = item is WarsPropertyCfg;
            if (!isWarsPropertyCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsPropertyCfg");
            }
            WarsPropertyCfg itemCfg = item as WarsPropertyCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.PropertyName = str[i++];

            // 2 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
