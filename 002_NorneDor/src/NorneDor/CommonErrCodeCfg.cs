using System;

namespace NorneDor
{
    /// <summary>
    /// Message text for an error code the server returns; the ID is the code.
    /// </summary>
    public class CommonErrCodeCfg : BaseCfg
    {
        public string Value; //错误信息

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isCommonErrCodeCfg = item is CommonErrCodeCfg;
            if (!isCommonErrCodeCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是CommonErrCodeCfg");
            }
            CommonErrCodeCfg itemCfg = item as CommonErrCodeCfg;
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
