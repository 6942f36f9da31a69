using System;
using System.Collections.Generic;

namespace NorneDor
{
    /// <summary>
    /// A coating or flag a ship class can wear; the ID is the ship class (Wars_ObjectData.objectNum),
    /// and several rows share it. Type is GoodsType.COATING or GoodsType.FLAG; UseTime is the
    /// rental time in seconds, negative for permanent; -1 in a price column means that currency is
    /// not accepted. DetailsPath and FCSpath may be "null" when the coating leaves those parts alone.
    /// </summary>
    public class WarsAppearanceCfg : BaseCfg
    {
        public int AppearanceID; //外观
        public GoodsType Type; //涂装或信号旗
        public string Name; //名称
        public string Icon; //图标
        public int GoldPrice; //金币价格
        public int NormalPrice; //银币价格
        public int UseTime; //使用时长
        public int BitFlag; //1为默认装备
        public List<int> PropertyType = new List<int>(); //属性
        public List<int> PropertyValue = new List<int>(); //属性值
        public string AppearancePath; //船体材质
        public string DetailsPath; //细节材质
        public string FCSpath; //火控材质

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsAppearanceCfg = item is WarsAppearanceCfg;
            if (!isWarsAppearanceCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsAppearanceCfg");
            }
            WarsAppearanceCfg itemCfg = item as WarsAppearanceCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.AppearanceID = Convert.ToInt32(str[i++]);
            // The type is written as its GoodsType number.
            itemCfg.Type = (GoodsType)Convert.ToInt32(str[i++]);
            itemCfg.Name = str[i++];
            itemCfg.Icon = str[i++];
            itemCfg.GoldPrice = Convert.ToInt32(str[i++]);
            itemCfg.NormalPrice = Convert.ToInt32(str[i++]);
            itemCfg.UseTime = Convert.ToInt32(str[i++]);
            itemCfg.BitFlag = Convert.ToInt32(str[i++]);
            string[] propertyTypeArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < propertyTypeArgs.Length; j++)
            {
                if (!propertyTypeArgs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(propertyTypeArgs[j]);
                    itemCfg.PropertyType.Add(k);
                }
            }
            string[] propertyValueArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < propertyValueArgs.Length; j++)
            {
                if (!propertyValueArgs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(propertyValueArgs[j]);
                    itemCfg.PropertyValue.Add(k);
                }
            }
            itemCfg.AppearancePath = str[i++];
            itemCfg.DetailsPath = str[i++];
            itemCfg.FCSpath = str[i++];

            // 14 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
