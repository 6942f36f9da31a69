using System;
using System.Globalization;

namespace NorneDor
{
    /// <summary>
    /// A ship part; the ID is the ship class it fits, and several rows share it. PartType indexes
    /// WarsPartTypeCfg and PartSet the slot within the type (below PlayerWarsShipPartSet.MAX).
    /// UnlockGoldPrice -1 means the part can only be installed for silver.
    /// </summary>
    public class WarsPartCfg : BaseCfg
    {
        public int PartType; //部件类型
        public int PartSet; //部件方案
        public string PartName; //名称
        public string Icon; //图标
        public string Desc; //描述
        public int RequiredNationLv; //海军等级
        public int PropertyType; //属性
        public float PropertyValue; //属性值
        public int InstallNormalPrice; //银币价格
        public int UnlockGoldPrice; //金币价格
        public float ExtraRate; //每级加价比例

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsPartCfg = item is WarsPartCfg;
            if (!isWarsPartCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsPartCfg");
            }
            WarsPartCfg itemCfg = item as WarsPartCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.PartType = Convert.ToInt32(str[i++]);
            itemCfg.PartSet = Convert.ToInt32(str[i++]);
            itemCfg.PartName = str[i++];
            itemCfg.Icon = str[i++];
            itemCfg.Desc = str[i++];
            itemCfg.RequiredNationLv = Convert.ToInt32(str[i++]);
            itemCfg.PropertyType = Convert.ToInt32(str[i++]);
            itemCfg.PropertyValue = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
            itemCfg.InstallNormalPrice = Convert.ToInt32(str[i++]);
            itemCfg.UnlockGoldPrice = Convert.ToInt32(str[i++]);
            itemCfg.ExtraRate = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);

            // 12 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
