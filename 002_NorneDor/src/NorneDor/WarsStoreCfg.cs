using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace NorneDor
{
    /// <summary>
    /// A store item. GroupType is the store tab (StoreGroupCfg; 5 is the real-money tab, priced by
    /// RmbPrice). Other items cost goldPrice or MedalPrice, the other one being -1. Nation -1 shows no
    /// nation. BitFlag bit 0 allows giving the item to another player. BuyLimitParam is "null" for
    /// an item without a purchase limit.
    /// </summary>
    public class WarsStoreCfg : BaseCfg
    {
        /// <summary>
        /// Purchase limit of an item, written in its cell as a JSON object, e.g.
        /// {"buyCountOfDay":1,"beginTime":"2016-01-01 00:00:00","priceArr":[10,20]}. A count left
        /// out is -1 (no such limit), a time left out is no bound, and priceArr lists the price of
        /// the first, second, ... purchase during the sale.
        /// </summary>
        public class BuyLimit
        {
            public int buyCountOfDay = -1;
            public int buyCountOfSum = -1;
            public bool isHasBeginTime;
            public DateTime beginTime;
            public bool isHasEndTime;
            public DateTime endTime;
            public List<int> priceArr = new List<int>();
        }

        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public string Name;         //名称
        public string Describe;     //描述
        public string Icon;         //图标
        public int GroupType;       //商城分组
        public int Nation;          //国家
        public int ItemID;          //道具
        public int goldPrice;       //金币价格
        public int MedalPrice;      //功勋价格
        public float RmbPrice;      //人民币价格
        public int MaxBuyNum;       //单次最多购买数量
        public int BitFlag;         //标志位
        public BuyLimit BuyLimitParam;  //限购

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsStoreCfg = item is WarsStoreCfg;
            if (!isWarsStoreCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsStoreCfg");
            }
            WarsStoreCfg itemCfg = item as WarsStoreCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.Name = str[i++];
            itemCfg.Describe = str[i++];
            itemCfg.Icon = str[i++];
            itemCfg.GroupType = Convert.ToInt32(str[i++]);
            itemCfg.Nation = Convert.ToInt32(str[i++]);
            itemCfg.ItemID = Convert.ToInt32(str[i++]);
            itemCfg.goldPrice = Convert.ToInt32(str[i++]);
            itemCfg.MedalPrice = Convert.ToInt32(str[i++]);
            itemCfg.RmbPrice = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
            itemCfg.MaxBuyNum = Convert.ToInt32(str[i++]);
            itemCfg.BitFlag = Convert.ToInt32(str[i++]);

            string buyLimit = str[i++];
            if (buyLimit == "null")
            {
                itemCfg.BuyLimitParam = null;
            }
            else
            {
                JsonData limitData = JsonMapper.ToObject(buyLimit);
                BuyLimit limit = new BuyLimit();
                if (limitData.ContainsKey("buyCountOfDay"))
                {
                    limit.buyCountOfDay = (int)limitData["buyCountOfDay"];
                }
                if (limitData.ContainsKey("buyCountOfSum"))
                {
                    limit.buyCountOfSum = (int)limitData["buyCountOfSum"];
                }
                if (limitData.ContainsKey("beginTime"))
                {
                    limit.isHasBeginTime = true;
                    limit.beginTime = DateTime.ParseExact((string)limitData["beginTime"], TimeFormat, CultureInfo.InvariantCulture);
                }
                if (limitData.ContainsKey("endTime"))
                {
                    limit.isHasEndTime = true;
                    limit.endTime = DateTime.ParseExact((string)limitData["endTime"], TimeFormat, CultureInfo.InvariantCulture);
                }
                if (limitData.ContainsKey("priceArr"))
                {
                    JsonData prices = limitData["priceArr"];
                    for (int j = 0; j < prices.Count; j++)
                    {
                        limit.priceArr.Add((int)prices[j]);
                    }
                }
                itemCfg.BuyLimitParam = limit;
            }

            // Thirteen columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
