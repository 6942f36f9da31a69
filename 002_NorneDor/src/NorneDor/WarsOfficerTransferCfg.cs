using System;

namespace NorneDor
{
    /// <summary>
    /// One requirement for promoting an officer; the ID is the officer's TransferItem, and several
    /// rows share it.
    /// </summary>
    public class WarsOfficerTransferCfg : BaseCfg
    {
        public GoodsType Type; //物品类型
        public int GoodsID; //物品
        public int Number; //数量

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsOfficerTransferCfg = item is WarsOfficerTransferCfg;
            if (!isWarsOfficerTransferCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsOfficerTransferCfg");
            }
            WarsOfficerTransferCfg itemCfg = item as WarsOfficerTransferCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            // The goods type is written as its GoodsType number.
            itemCfg.Type = (GoodsType)Convert.ToInt32(str[i++]);
            itemCfg.GoodsID = Convert.ToInt32(str[i++]);
            itemCfg.Number = Convert.ToInt32(str[i++]);

            // 4 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
