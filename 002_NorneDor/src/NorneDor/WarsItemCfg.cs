/*
 * Holds item data in two forms: WarsItemCfg parses one item table row into its ItemData, and
 * ItemInfo is a record filled from that data plus live values. ItemInfo.SetItem looks an item up
 * in the WarsItem table of the CfgMgr singleton, copies its configured fields and adds a
 * caller-supplied count and timestamp. CountSlot turns a count into slots using the item's Stack.
 * GetPackageSpecialInfo walks a package's goods rows, summing currency rows into out totals and
 * building an ItemInfo for each item row. GetPackageItemAndMoneyInfo performs the same walk but
 * drops the fuel total.
 */
using System;
using System.Collections.Generic;

namespace NorneDor
{
    /// <summary>
    /// 物品信息
    /// </summary>
    public class ItemInfo
    {
        public int ItemID;
        public int PackageID;
        public string ItemName;
        public ItemsPackageType PackageType;
        public bool IsImmediateUse;
        public int ExpireTime;
        public int Stack;
        public string ItemConfig;
        public bool Usable;
        public string IconID;
        public string Description;
        public string StoryDesc;
        public bool IsRare;
        public int Count;                       //数量（物品）或个数（装备）
        public double ExpireTimestamp;         //装备的首次获得时间戳
        public bool NeedName;                  //是否需要用户写第一个名称
        public int Quality;                    //稀有度，品级

        /// <summary>
        /// 设置物品信息
        /// </summary>
        public void SetItem(int itemID, int count, double timeStamp)
        {
            // An itemID of 0 resets every config-derived field to a neutral value, with ItemConfig
            // set to "{}" rather than empty. Any other ID is looked up, and its fields are copied
            // from that config's ItemData.
            if (itemID != 0)
            {
                WarsItemCfg cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsItemCfg>(CfgType.WarsItem, itemID);
                ItemID = cfg.ItemData.ItemID;
                PackageID = cfg.ItemData.PackageID;
                ItemName = cfg.ItemData.ItemName;
                PackageType = cfg.ItemData.PackageType;
                IsImmediateUse = cfg.ItemData.IsImmediateUse;
                ExpireTime = cfg.ItemData.ExpireTime;
                Stack = cfg.ItemData.Stack;
                ItemConfig = cfg.ItemData.ItemConfig;
                Usable = cfg.ItemData.Usable;
                IconID = cfg.ItemData.IconID;
                Description = cfg.ItemData.Description;
                StoryDesc = cfg.ItemData.StoryDesc;
                IsRare = cfg.ItemData.IsRare;
                NeedName = cfg.ItemData.NeedName;
                Quality = cfg.ItemData.Quality;
            }
            else
            {
                ItemID = 0;
                PackageID = 0;
                ItemName = string.Empty;
                PackageType = ItemsPackageType.Normal;
                IsImmediateUse = false;
                ExpireTime = 0;
                Stack = 0;
                ItemConfig = "{}";
                Usable = false;
                IconID = string.Empty;
                Description = string.Empty;
                StoryDesc = string.Empty;
                IsRare = false;
                NeedName = false;
                Quality = 0;
            }

            // Count and ExpireTimestamp come from the caller in both branches, so even an ID-0
            // record carries the passed count.
            Count = count;
            ExpireTimestamp = timeStamp;
        }

        /// <summary>
        /// 计算占用格子数（新手奖励系统）
        /// </summary>
        public static bool CountSlot(int itemID, int count, out int slot)
        {
            WarsItemCfg itemData = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsItemCfg>(CfgType.WarsItem, itemID);
            if (itemData == null)//策划填写出错，没找到ID
            {
                slot = 0;
                return false;
            }

            //策划误填，拥有的个数以及装备不堆叠，称堆叠数为0
            if (itemData.ItemData.Stack <= 0)
            {
                slot = 0;
                // This case still returns true, so a false result means only that the ID was not
                // found.
                return true;
            }

            // This is ceiling division. With Stack 10, a count of 25 gives 25 / 10 = 2, plus 1 for
            // the remainder 5, so 3 slots; a count of 20 gives exactly 2. A count of 0 gives 0,
            // and a negative count gives 0 or less because its remainder is never positive.
            slot = count / itemData.ItemData.Stack + (count % itemData.ItemData.Stack > 0 ? 1 : 0);
            return true;
        }

        /// <summary>
        /// 获取礼包中的物品和大把钞票现金（新手奖励系统）
        /// </summary>
        public static List<ItemInfo> GetPackageItemAndMoneyInfo(int packageID, out int goldNum, out int silverNum, out int medalNum)
        {
            // fuel is a local only because GetPackageSpecialInfo needs it as an out argument, and
            // its total is discarded. The returned list, including null for an unknown package, is
            // passed through unchanged.
            int fuel = 0;
            goldNum = 0;
            silverNum = 0;
            medalNum = 0;
            List<ItemInfo> listItem = GetPackageSpecialInfo(packageID, out goldNum, out silverNum, out medalNum, out fuel);
            return listItem;
        }

        /// <summary>
        /// 获取礼包中的物品和大把钞票和石油现金（新手奖励系统）
        /// </summary>
        public static List<ItemInfo> GetPackageSpecialInfo(int packageID, out int goldNum, out int silverNum, out int medalNum, out int fuel)
        {
            goldNum = 0;
            silverNum = 0;
            medalNum = 0;
            fuel = 0;
            List<ItemInfo> itemInfo = new List<ItemInfo>();
            List<WarsPackageGoodsCfg> goodtsCfg = Singleton<CfgMgr>.Instance.GetFromMultipleDic<WarsPackageGoodsCfg>(CfgType.WarsPackageGoods, packageID);
            // An unknown package ID returns null rather than an empty list, with all four totals
            // left at 0.
            if (goodtsCfg == null)
            {
                return null;
            }

            // Currency rows add their MaxNum to the matching total, so two gold rows of 100 and 50
            // give goldNum 150. Item rows are not merged: a GoodsID listed twice yields two
            // ItemInfo entries, each with MaxNum as its count and timestamp 0. Rows of any other
            // type are ignored.
            for (int i = 0; i < goodtsCfg.Count; i++)
            {
                if (goodtsCfg[i].Type == GoodsType.GOLD_MONEY)
                {
                    goldNum += goodtsCfg[i].MaxNum;
                }
                else if (goodtsCfg[i].Type == GoodsType.NORMAL_MONEY)
                {
                    silverNum += goodtsCfg[i].MaxNum;
                }
                else if (goodtsCfg[i].Type == GoodsType.MEDAL)
                {
                    medalNum += goodtsCfg[i].MaxNum;
                }
                else if (goodtsCfg[i].Type == GoodsType.FUEL)
                {
                    fuel += goodtsCfg[i].MaxNum;
                }
                else if (goodtsCfg[i].Type == GoodsType.ITEM)
                {
                    ItemInfo infoItem = new ItemInfo();
                    infoItem.SetItem(goodtsCfg[i].GoodsID, goodtsCfg[i].MaxNum, 0);
                    itemInfo.Add(infoItem);
                }
                else
                {
                    continue;
                }
            }

            return itemInfo;
        }
    }

    /// <summary>
    /// 物品配置数据
    /// </summary>
    public class WarsItemCfg:BaseCfg
    {
        /// <summary>
        /// Each config instance owns its own ItemInfo, which string2Item fills. Count and
        /// ExpireTimestamp are not table columns and keep their defaults.
        /// </summary>
        public ItemInfo ItemData = new ItemInfo();

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsItemCfg = item is WarsItemCfg;
            if (!isWarsItemCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsItemCfg");
            }
            WarsItemCfg itemCfg = item as WarsItemCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);

            // ItemID mirrors the row ID, so SetItem copying it back yields the ID that was looked
            // up.
            itemCfg.ItemData.ItemID = itemCfg.ID;
            itemCfg.ItemData.PackageID = Convert.ToInt32(str[i++]);
            itemCfg.ItemData.ItemName = str[i++];
            // The integer is cast without a range check, so a value that matches no named member
            // is still stored.
            itemCfg.ItemData.PackageType = (ItemsPackageType)Convert.ToInt32(str[i++]);
            // Flag columns become true only when the integer is greater than 0; both 0 and
            // negative values give false.
            itemCfg.ItemData.IsImmediateUse = Convert.ToInt32(str[i++]) > 0 ? true : false;
            itemCfg.ItemData.ExpireTime = Convert.ToInt32(str[i++]);
            itemCfg.ItemData.Stack = Convert.ToInt32(str[i++]);
            itemCfg.ItemData.ItemConfig = str[i++];
            itemCfg.ItemData.Usable = Convert.ToInt32(str[i++]) > 0 ? true : false;
            itemCfg.ItemData.IconID = str[i++];
            itemCfg.ItemData.Description = str[i++];
            itemCfg.ItemData.StoryDesc = str[i++];
            itemCfg.ItemData.IsRare = Convert.ToInt32(str[i++]) > 0 ? true : false;
            itemCfg.ItemData.NeedName = Convert.ToInt32(str[i++]) > 0 ? true : false;
            itemCfg.ItemData.Quality = Convert.ToInt32(str[i++]);

            // Fifteen columns are read, and any surplus is logged with the path.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
