using System;

namespace NorneDor
{
    /// <summary>
    /// One global setting. Value stays text; each reader converts it (row 1: silver price rise per year
    /// of ship lead over the nation level, row 2: team countdown seconds).
    /// </summary>
    public class GlobalSettingCfg : BaseCfg
    {
        public string Value; //配置值

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isGlobalSettingCfg = item is GlobalSettingCfg;
            if (!isGlobalSettingCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是GlobalSettingCfg");
            }
            GlobalSettingCfg itemCfg = item as GlobalSettingCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.Value = str[i++];

            // 2 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
