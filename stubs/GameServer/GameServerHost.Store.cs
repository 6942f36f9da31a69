// Stand-in for the game's server: the store. The buy records of the player's products (with one of
// 0 bought for each product with a buy limit not yet bought, as the client expects), and a buy
// checked against the shipped WarsStoreCfg row (its currency, the most bought at once, the
// purchase limit of a sale: its time window, per day or in total, and its rising prices), paid in
// that currency, the goods (WarsStoreCfg ItemID, count of them) put into the inventory (an item
// WarsItemCfg marks for immediate use is used instead: its package given once for each) or, for a
// gift, attached to a mail to the other player. Real-money products are not sold here.
using System;
using System.Collections.Generic;
using System.Globalization;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        /// <summary>Ans_BuyProduct.retCode of a refused buy (0 a done one).</summary>
        public const int BuyUnknownProduct = 1;
        public const int BuyWrongCurrency = 2;
        public const int BuyOverLimit = 3;
        public const int BuyNotEnoughMoney = 4;
        public const int BuyNoRoom = 5;
        public const int BuyNoReceiver = 6;

        /// <summary>The store's group of real-money products (StoreGroupCfg).</summary>
        const int RealMoneyGroup = 5;
        /// <summary>The WarsMailCfg row of a store delivery, the mail a gift arrives in.</summary>
        public const int StoreDeliveryMailCfgID = 3;

        void RegisterStore()
        {
            OnPlayer(CToSEventCode.Req_GetProductBuyData, (session, seq, body) =>
            {
                var ans = new Ans_GetProductBuyData();
                ans.productBuyData.AddRange(session.Player.ProductBuys.Values);
                foreach (Dictionary<string, string> row in Data.Table("WarsStoreCfg"))
                    if (row["BuyLimitParam"] != "null" && !session.Player.ProductBuys.ContainsKey(Int(row, "ID")))
                        ans.productBuyData.Add(new ProductBuyData { productID = Int(row, "ID") });
                session.Answer((int)CToSEventCode.Req_GetProductBuyData, seq, ans);
            });
            // Answered with the return code; the screen the buy locked is unlocked in any case.
            OnPlayer(CToSEventCode.BuyProduct, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_BuyProduct>(body);
                int ret = Buy(session.Player, req);
                session.Answer((int)CToSEventCode.BuyProduct, seq, new Ans_BuyProduct { retCode = ret });
                session.Push((int)SToCEventCode.UnlockScreen, new Ans_UnlockScreen { srcCmd = (int)CToSEventCode.BuyProduct });
            });
        }

        int Buy(PlayerState player, Req_BuyProduct req)
        {
            Dictionary<string, string> row = Data.Table("WarsStoreCfg").Find(r => r["ID"] == req.productID.ToString());
            if (row == null || int.Parse(row["GroupType"]) == RealMoneyGroup) return BuyUnknownProduct;
            int goldPrice = int.Parse(row["goldPrice"]);
            int medalPrice = int.Parse(row["MedalPrice"]);
            GoodsType currency = medalPrice == -1 ? GoodsType.Gold : GoodsType.Medal;
            if (req.moneyType != (int)currency) return BuyWrongCurrency;

            int now = Now();
            ProductBuyData record = player.ProductBuys.TryGetValue(req.productID, out ProductBuyData kept) ? kept : null;
            SaleLimit limit = SaleLimit.Parse(row["BuyLimitParam"]);
            // A day's purchases count until the day ends.
            int bought = record == null ? 0 : record.buyNum;
            if (limit != null && limit.PerDay > 0 && record != null && Day(record.lastBuyTime) != Day(now)) bought = 0;
            int most = int.Parse(row["MaxBuyNum"]) - (limit != null ? bought : 0);
            if (limit != null && limit.PerDay > 0) most = Math.Min(most, limit.PerDay - bought);
            if (limit != null && limit.InTotal > 0) most = Math.Min(most, limit.InTotal - bought);
            if (req.count < 1 || req.count > most) return BuyOverLimit;

            // During its sale a product costs its price of the purchase number, after it the plain price.
            bool onSale = limit != null && limit.IsOn(DateTime.Now);
            int price = onSale && limit.Prices.Count > 0 ? limit.Prices[Math.Min(bought, limit.Prices.Count - 1)] : (currency == GoodsType.Gold ? goldPrice : medalPrice);
            int cost = price * req.count;
            if (player.Amount(currency) < cost) return BuyNotEnoughMoney;

            int itemID = int.Parse(row["ItemID"]);
            Dictionary<string, string> item = Row("WarsItemCfg", itemID);
            bool immediateUse = item != null && Int(item, "IsImmediateUse") > 0;
            bool isGift = req.givePlayerID != -1;
            PlayerState receiver = isGift ? FindPlayer(req.givePlayerID) : player;
            if (receiver == null || (isGift && (int.Parse(row["BitFlag"]) & 1) == 0)) return BuyNoReceiver;
            if (!isGift && !immediateUse && !HasRoomFor(player, itemID, req.count)) return BuyNoRoom;

            ChangeGoods(player, currency, -cost, (int)CToSEventCode.BuyProduct);
            foreach (ClientSession session in SessionsOf(player)) session.Push((int)SToCEventCode.HaveChangeMoney, new Ans_PlayerWarsInfoChg { goodsType = (int)currency, chgNum = -cost, num = player.Amount(currency) });
            if (record == null) player.ProductBuys[req.productID] = record = new ProductBuyData { productID = req.productID };
            record.buyNum = bought + req.count;
            record.lastBuyTime = now;
            foreach (ClientSession session in SessionsOf(player)) session.Push((int)SToCEventCode.Evt_ProductBuyData, record);

            if (isGift)
            {
                var award = new MailAwardInfo { goodsType = (int)GoodsType.Item, goodsID = itemID, goodsNum = req.count };
                SendMail(receiver, MailTypeCharacter, req.title, req.content, player.Name, award);
            }
            else if (immediateUse)
            {
                for (int i = 0; i < req.count; i++) GivePackage(player, Int(item, "PackageID"));
            }
            else
            {
                GiveGoods(player, GoodsType.Item, itemID, req.count, (int)CToSEventCode.BuyProduct);
            }
            return 0;
        }

        /// <summary>The player kept under this id, or null when there is none.</summary>
        PlayerState FindPlayer(int playerID)
        {
            lock (_gate) return _players.TryGetValue(playerID, out PlayerState player) ? player : null;
        }

        static int Day(int unixSeconds)
        {
            return unixSeconds / (24 * 3600);
        }

        /// <summary>A WarsStoreCfg BuyLimitParam cell ("null", or a JSON object as WarsStoreCfg.BuyLimit reads it).</summary>
        sealed class SaleLimit
        {
            public int PerDay = -1, InTotal = -1;
            public DateTime? Begin, End;
            public List<int> Prices = new List<int>();

            public static SaleLimit Parse(string cell)
            {
                if (cell == "null") return null;
                var limit = new SaleLimit();
                using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(cell))
                {
                    System.Text.Json.JsonElement root = doc.RootElement;
                    if (root.TryGetProperty("buyCountOfDay", out System.Text.Json.JsonElement day)) limit.PerDay = day.GetInt32();
                    if (root.TryGetProperty("buyCountOfSum", out System.Text.Json.JsonElement sum)) limit.InTotal = sum.GetInt32();
                    if (root.TryGetProperty("beginTime", out System.Text.Json.JsonElement begin)) limit.Begin = Time(begin.GetString());
                    if (root.TryGetProperty("endTime", out System.Text.Json.JsonElement end)) limit.End = Time(end.GetString());
                    if (root.TryGetProperty("priceArr", out System.Text.Json.JsonElement prices))
                        foreach (System.Text.Json.JsonElement price in prices.EnumerateArray()) limit.Prices.Add(price.GetInt32());
                }
                return limit;
            }

            public bool IsOn(DateTime now)
            {
                return (Begin == null || Begin.Value <= now) && (End == null || End.Value >= now);
            }

            static DateTime Time(string text)
            {
                return DateTime.ParseExact(text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
        }
    }
}
