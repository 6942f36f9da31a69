// Stand-in for the game's server: ship classes, ships, parts and appearances, priced from the ship
// data (Wars_ObjectData: unlock prices, build cost) and the cfg tables (WarsPartCfg,
// WarsAppearanceCfg, GlobalSettingCfg). Unlocking a class for gold takes its gold price; for
// silver its silver price, raised by GlobalSettingCfg row 1 for each year the class is ahead of
// the player's nation (1900 + nation level), as the client shows it. A new ship of an unlocked
// class is built into a free dock for its cost in silver. A part of an unlocked class needs the
// parts before it in its row; at the nation level it asks it costs its silver price, below it its
// gold price raised by ExtraRate per missing level, and a part with no gold price waits for the
// level. Appearances are bought for the price of the kind the client names and last UseTime
// seconds (-1 for good); a ship wears an owned one, or the default (-1) of either kind. Money
// changes are pushed (PlayerWarsInfoChg), a changed class's tech (as the tech answer, 2005) and a
// new ship (as the ship list answer, 2002) before the answer itself; a part's answer is followed
// by the UnlockScreen of its request.
using System;
using System.Collections.Generic;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        public const int ErrorUnlockClass = -102201;
        public const int ErrorUnlockParts = -102202;
        public const int ErrorCreateShip = -102203;
        public const int ErrorBuyAppearance = -102012;
        public const int ErrorChangeAppearance = -102013;

        /// <summary>The client's money kinds of a request: 1 gold, 2 silver.</summary>
        public const int MoneyGold = 1, MoneySilver = 2;
        /// <summary>The client's GoodsType of a coating and of a flag (WarsAppearanceCfg.Type).</summary>
        const int AppearanceCoating = 14, AppearanceFlag = 15;

        void RegisterShips()
        {
            OnPlayer(CToSEventCode.UnLockClassType, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_UnLockClassType>(body);
                PlayerState player = session.Player;
                string fault = UnlockFault(player, req, out GoodsType money, out int price);
                if (fault != null)
                {
                    session.Refuse((int)CToSEventCode.UnLockClassType, seq, ErrorUnlockClass, fault);
                    return;
                }
                ChangeGoods(player, money, -price);
                player.Unlock(req.targetClass);
                if (req.progress > player.Progress) player.Progress = req.progress;
                PushTech(player, req.targetClass);
                session.Answer((int)CToSEventCode.UnLockClassType, seq, null);
            });
            OnPlayer(CToSEventCode.CreateNewShip, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_CreateNewShip>(body);
                PlayerState player = session.Player;
                string fault = BuildFault(player, req);
                if (fault != null)
                {
                    session.Refuse((int)CToSEventCode.CreateNewShip, seq, ErrorCreateShip, fault);
                    return;
                }
                ChangeGoods(player, GoodsType.NormalMoney, -Data.Ships[req.targetShipClass].Cost);
                ShipState ship = player.AddShip(req.targetShipClass, req.shipName, req.dockID, Now());
                var list = new Ans_GetPlayerShipInfo();
                list.playerShipInfos.Add(ShipInfo(player, ship));
                foreach (ClientSession s in SessionsOf(player)) s.Push((int)CToSEventCode.GetPlayerShipInfo, list);
                session.Answer((int)CToSEventCode.CreateNewShip, seq, null);
            });
            OnPlayer(CToSEventCode.Req_UnLockParts, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_UnLockParts>(body);
                PlayerState player = session.Player;
                string fault = PartFault(player, req, out GoodsType money, out int price);
                if (fault != null)
                {
                    session.Refuse((int)CToSEventCode.Req_UnLockParts, seq, ErrorUnlockParts, fault);
                    return;
                }
                ChangeGoods(player, money, -price);
                PlayerTechInfo tech = player.Tech[req.classType];
                int bit = 1 << req.partSet;
                switch (req.partType)
                {
                    case 0: tech.weapon |= bit; break;
                    case 1: tech.search |= bit; break;
                    case 2: tech.performance |= bit; break;
                    default: tech.protect |= bit; break;
                }
                PushTech(player, req.classType);
                session.Answer((int)CToSEventCode.Req_UnLockParts, seq, null);
                session.Push((int)SToCEventCode.UnlockScreen, new Ans_UnlockScreen { srcCmd = (int)CToSEventCode.Req_UnLockParts });
            });
            OnPlayer(CToSEventCode.ReqBuyAppearance, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_BuyAppearance>(body);
                PlayerState player = session.Player;
                ShipState ship = player.Ship(req.dockID);
                Dictionary<string, string> cfg = ship == null ? null : AppearanceRow(ship.ShipClass, req.appearanceID);
                string fault = cfg == null ? "no such appearance" : null;
                int price = 0;
                GoodsType money = req.moneyType == MoneySilver ? GoodsType.NormalMoney : GoodsType.Gold;
                if (fault == null)
                {
                    price = Int(cfg, req.moneyType == MoneySilver ? "NormalPrice" : "GoldPrice");
                    PlayerAppearanceInfo owned = Owned(player, ship.ShipClass, req.appearanceID);
                    if (owned != null && owned.expireTime < 0) fault = "owned";
                    else if (price < 0) fault = "not sold for this money";
                    else if (player.Amount(money) < price) fault = "not enough money";
                }
                if (fault != null)
                {
                    session.Refuse((int)CToSEventCode.ReqBuyAppearance, seq, ErrorBuyAppearance, fault);
                    return;
                }
                ChangeGoods(player, money, -price);
                int useTime = Int(cfg, "UseTime");
                PlayerAppearanceInfo info = Owned(player, ship.ShipClass, req.appearanceID);
                if (info == null)
                {
                    info = new PlayerAppearanceInfo { appearanceID = req.appearanceID, shipClass = ship.ShipClass };
                    player.Appearances.Add(info);
                }
                info.expireTime = useTime < 0 ? -1 : Now() + useTime;
                session.Answer((int)CToSEventCode.ReqBuyAppearance, seq, new Ans_NotifyAppearanceInfoUpdate { appearanceInfo = info });
            });
            OnPlayer(CToSEventCode.ReqChangeAppearance, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_ChangeAppearance>(body);
                PlayerState player = session.Player;
                ShipState ship = player.Ship(req.dockID);
                string fault = ship == null ? "no ship in dock" : null;
                int kind = req.appearanceType;
                if (fault == null && req.appearanceID >= 0)
                {
                    Dictionary<string, string> cfg = AppearanceRow(ship.ShipClass, req.appearanceID);
                    PlayerAppearanceInfo owned = Owned(player, ship.ShipClass, req.appearanceID);
                    if (cfg == null) fault = "no such appearance";
                    else if (Int(cfg, "BitFlag") != 1 && (owned == null || (owned.expireTime >= 0 && owned.expireTime <= Now()))) fault = "not owned";
                    else kind = Int(cfg, "Type");
                }
                if (fault == null && kind != AppearanceCoating && kind != AppearanceFlag) fault = "no such kind";
                if (fault != null)
                {
                    session.Refuse((int)CToSEventCode.ReqChangeAppearance, seq, ErrorChangeAppearance, fault);
                    return;
                }
                if (kind == AppearanceCoating) ship.Camouflage = req.appearanceID;
                else ship.FlagID = req.appearanceID;
                session.Answer((int)CToSEventCode.ReqChangeAppearance, seq,
                    new Ans_ChangeAppearance { dockID = ship.Dock, camouflage = ship.Camouflage, flagID = ship.FlagID });
            });
        }

        string UnlockFault(PlayerState player, Req_UnLockClassType req, out GoodsType money, out int price)
        {
            money = req.moneyType == MoneySilver ? GoodsType.NormalMoney : GoodsType.Gold;
            price = 0;
            if (req.targetClass < 0 || req.targetClass >= Data.Ships.Count) return "no such class";
            ShippedData.ShipClass ship = Data.Ships[req.targetClass];
            if (player.Tech.ContainsKey(req.targetClass)) return "unlocked";
            if (ship.CommonType != "Normal" && ship.CommonType != "TempGoldOnly") return "not unlocked with money";
            if (money == GoodsType.Gold) price = ship.UnlockCostGold;
            else if (ship.CommonType == "Normal" && ship.UnlockCostSilver >= 0)
            {
                int yearDiff = ship.Year - (1900 + player.NationLevel(ship.NationID));
                float rate = Float(Data.Table("GlobalSettingCfg").Find(r => Int(r, "ID") == 1), "Value");
                price = (int)(ship.UnlockCostSilver * (1 + (yearDiff > 0 ? yearDiff * rate : 0f)));
            }
            else return "not unlocked with silver";
            if (price < 0) return "no price";
            return player.Amount(money) < price ? "not enough money" : null;
        }

        string BuildFault(PlayerState player, Req_CreateNewShip req)
        {
            if (!player.Tech.ContainsKey(req.targetShipClass)) return "class locked";
            if (req.dockID < 0 || req.dockID >= player.ActiveDocks || player.Ship(req.dockID) != null) return "dock not free";
            if (string.IsNullOrEmpty(req.shipName)) return "no name";
            return player.NormalMoney < Data.Ships[req.targetShipClass].Cost ? "not enough money" : null;
        }

        string PartFault(PlayerState player, Req_UnLockParts req, out GoodsType money, out int price)
        {
            money = GoodsType.NormalMoney;
            price = 0;
            if (!player.Tech.TryGetValue(req.classType, out PlayerTechInfo tech)) return "class locked";
            List<Dictionary<string, string>> parts = Rows("WarsPartCfg", req.classType);
            Dictionary<string, string> part = parts.Find(r => Int(r, "PartType") == req.partType && Int(r, "PartSet") == req.partSet);
            if (part == null) return "no such part";
            int bits = req.partType == 0 ? tech.weapon : req.partType == 1 ? tech.search : req.partType == 2 ? tech.performance : tech.protect;
            if ((bits & (1 << req.partSet)) != 0) return "installed";
            foreach (Dictionary<string, string> before in parts)
                if (Int(before, "PartType") == req.partType && Int(before, "PartSet") < req.partSet && (bits & (1 << Int(before, "PartSet"))) == 0)
                    return "part before not installed";
            int missing = Int(part, "RequiredNationLv") - player.NationLevel(Data.Ships[req.classType].NationID);
            if (missing <= 0) price = Int(part, "InstallNormalPrice");
            else if (Int(part, "UnlockGoldPrice") < 0) return "nation level too low";
            else
            {
                money = GoodsType.Gold;
                price = (int)(Int(part, "UnlockGoldPrice") * (1f + missing * Float(part, "ExtraRate")));
            }
            return player.Amount(money) < price ? "not enough money" : null;
        }

        /// <summary>Pushes the tech of one ship class as the tech answer (Ans_GetPlayerTechInfo, 2005).</summary>
        void PushTech(PlayerState player, int shipClass)
        {
            var push = new Ans_GetPlayerTechInfo();
            push.techInfos.Add(player.Tech[shipClass]);
            foreach (ClientSession session in SessionsOf(player)) session.Push((int)CToSEventCode.GetPlayerTechInfo, push);
        }

        /// <summary>The ship's sell price as the client shows it: the class's price and the armour's.</summary>
        public int SellPrice(ShipState ship)
        {
            ShippedData.ShipClass data = Data.Ships[ship.ShipClass];
            int belt = ship.ArmorBelt[0] + ship.ArmorBelt[1] + ship.ArmorBelt[2];
            int deck = ship.ArmorDeck[0] + ship.ArmorDeck[1] + ship.ArmorDeck[2];
            return data.Sell + data.ArmorSellBelt * belt + data.ArmorSellDeck * deck;
        }

        Dictionary<string, string> AppearanceRow(int shipClass, int appearanceID)
        {
            return Rows("WarsAppearanceCfg", shipClass).Find(r => Int(r, "AppearanceID") == appearanceID);
        }

        static PlayerAppearanceInfo Owned(PlayerState player, int shipClass, int appearanceID)
        {
            return player.Appearances.Find(a => a.shipClass == shipClass && a.appearanceID == appearanceID);
        }
    }
}
