using System;

namespace NorneDor
{
    /// <summary>
    /// One entry of a reward package; the ID is the package, and several rows share it.
    /// </summary>
    public class WarsPackageGoodsCfg : BaseCfg
    {
        public GoodsType Type; //物品类型
        public int GoodsID; //物品
        public int MaxNum; //数量上限

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsPackageGoodsCfg = item is WarsPackageGoodsCfg;
            if (!isWarsPackageGoodsCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsPackageGoodsCfg");
            }
            WarsPackageGoodsCfg itemCfg = item as WarsPackageGoodsCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            // The goods type is written as its GoodsType number.
            itemCfg.Type = (GoodsType)Convert.ToInt32(str[i++]);
            itemCfg.GoodsID = Convert.ToInt32(str[i++]);
            itemCfg.MaxNum = Convert.ToInt32(str[i++]);

            // 4 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
