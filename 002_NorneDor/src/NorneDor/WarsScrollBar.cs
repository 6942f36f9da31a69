using System;

namespace NorneDor
{
    /// <summary>
    /// One scroll-bar notice. Desc may hold {0}-style places for the parameters a server notice
    /// brings; Weight orders the queue, lowest first.
    /// </summary>
    public class WarsScrollBar : BaseCfg
    {
        public string Desc; //内容
        public int Weight; //权重

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsScrollBar = item is WarsScrollBar;
            if (!isWarsScrollBar)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsScrollBar");
            }
            WarsScrollBar itemCfg = item as WarsScrollBar;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.Desc = str[i++];
            itemCfg.Weight = Convert.ToInt32(str[i++]);

            // 3 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
