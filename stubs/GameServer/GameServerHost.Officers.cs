// Stand-in for the game's server: the player's officers. The list with the owned officer slots;
// an officer put on a ship (into one of its five places) or taken off, or dismissed for the silver
// the client's confirmation offers (DismissSilverPerRank a WarsOfficerCfg rank); a promotion
// (rank transfer) to the officer WarsOfficerCfg names next (TransferID), paid with what
// WarsOfficerTransferCfg lists for the officer's TransferItem (money, items, medals). A promoted
// officer starts again at level 1 with no experience and the starting skill; an officer put on a
// ship of another class than his last one loses his skill, as the client warns.
using System.Collections.Generic;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        // Refusals carry -(100000 + cmd).
        public const int ErrorModifyOfficer = -102032;
        public const int ErrorTransRank = -102033;

        /// <summary>The client's OfficerInventoryPanel.OfficerModifyType.</summary>
        public const int OfficerAboard = 1, OfficerDisembark = 2, OfficerDismiss = 3;
        /// <summary>Officer places on one ship (the client's PlayerData.MaxOfficerSlots).</summary>
        public const int OfficerPlaces = 5;
        /// <summary>The silver a dismissal pays for each rank of the officer (IDCardPanel.BasePrice).</summary>
        public const int DismissSilverPerRank = 20;

        void RegisterOfficers()
        {
            OnPlayer(CToSEventCode.c_get_player_officer_info, (session, seq, body) =>
            {
                var ans = new Ans_GetPlayerOfficerInfo { officerSlotNum = session.Player.OfficerSlots };
                ans.officerInfo.AddRange(session.Player.Officers);
                session.Answer((int)CToSEventCode.c_get_player_officer_info, seq, ans);
            });
            OnPlayer(CToSEventCode.Req_ModifyOfficer, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_ModifyOfficer>(body);
                string fault = ModifyOfficer(session.Player, req);
                if (fault != null)
                {
                    session.Refuse((int)CToSEventCode.Req_ModifyOfficer, seq, ErrorModifyOfficer, fault);
                    return;
                }
                var ans = new Ans_ModifyOfficer { modifyType = req.modifyType, dataID = req.dataID };
                PlayerOfficerInfo officer = session.Player.Officers.Find(o => o.dataID == req.dataID);
                if (officer != null) ans.officerInfo.Add(officer);
                session.Answer((int)CToSEventCode.Req_ModifyOfficer, seq, ans);
            });
            OnPlayer(CToSEventCode.c_trans_rank, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_TransRank>(body);
                PlayerState player = session.Player;
                PlayerOfficerInfo officer = player.Officers.Find(o => o.dataID == req.dataID);
                string fault = officer == null ? "no such officer" : TransferFault(player, officer);
                if (fault != null)
                {
                    session.Refuse((int)CToSEventCode.c_trans_rank, seq, ErrorTransRank, fault);
                    return;
                }
                Dictionary<string, string> cfg = Row("WarsOfficerCfg", officer.officerID);
                foreach (Dictionary<string, string> need in Rows("WarsOfficerTransferCfg", Int(cfg, "TransferItem")))
                    Take(player, (GoodsType)Int(need, "Type"), Int(need, "GoodsID"), Int(need, "Number"));
                officer.officerID = Int(cfg, "TransferID");
                officer.level = 1;
                officer.exp = 0;
                officer.skilful = PlayerState.StartingSkilful;
                var ans = new Ans_TransRank { dataID = officer.dataID };
                ans.officerInfo.Add(officer);
                session.Answer((int)CToSEventCode.c_trans_rank, seq, ans);
            });
        }

        // Null when done, else why not.
        string ModifyOfficer(PlayerState player, Req_ModifyOfficer req)
        {
            PlayerOfficerInfo officer = player.Officers.Find(o => o.dataID == req.dataID);
            if (officer == null) return "no such officer";
            switch (req.modifyType)
            {
                case OfficerAboard:
                    ShipState ship = player.Ship(req.dockID);
                    if (ship == null) return "no ship in dock";
                    if (req.setsID < 0 || req.setsID >= OfficerPlaces) return "no such place";
                    if (player.Officers.Exists(o => o != officer && o.dock == req.dockID && o.setsID == req.setsID)) return "place taken";
                    if (officer.lastShipClass >= 0 && officer.lastShipClass != ship.ShipClass) officer.skilful = PlayerState.StartingSkilful;
                    officer.dock = req.dockID;
                    officer.setsID = req.setsID;
                    officer.lastShipClass = ship.ShipClass;
                    return null;
                case OfficerDisembark:
                    if (officer.dock < 0) return "not on a ship";
                    officer.dock = -1;
                    officer.setsID = -1;
                    return null;
                case OfficerDismiss:
                    officer.dock = officer.setsID = -1;
                    player.Officers.Remove(officer);
                    ChangeGoods(player, GoodsType.NormalMoney, DismissSilverPerRank * Int(Row("WarsOfficerCfg", officer.officerID), "Rank"), (int)CToSEventCode.Req_ModifyOfficer);
                    return null;
                default:
                    return "unknown change";
            }
        }

        // The officer must be promotable (a TransferID), at his level limit and the player must
        // hold everything the transfer takes.
        string TransferFault(PlayerState player, PlayerOfficerInfo officer)
        {
            Dictionary<string, string> cfg = Row("WarsOfficerCfg", officer.officerID);
            if (cfg == null || Int(cfg, "TransferID") <= 0) return "no promotion";
            if (officer.level < Int(cfg, "LvLimit")) return "level too low";
            foreach (Dictionary<string, string> need in Rows("WarsOfficerTransferCfg", Int(cfg, "TransferItem")))
            {
                var type = (GoodsType)Int(need, "Type");
                int id = Int(need, "GoodsID"), number = Int(need, "Number");
                int held = type == GoodsType.Item ? ItemCount(player, id)
                    : type == GoodsType.Officer ? player.Officers.FindAll(o => o != officer && o.dock < 0 && o.officerID == id).Count
                    : player.Amount(type);
                if (held < number) return "not enough " + type;
            }
            return null;
        }

        /// <summary>Takes number of a kind from the player: money pushed as a change, items from the inventory, spare officers ashore.</summary>
        void Take(PlayerState player, GoodsType type, int id, int number)
        {
            if (type == GoodsType.Item) PushGoods(player, TakeItem(player, id, number));
            else if (type == GoodsType.Officer)
                for (int i = 0; i < number; i++) player.Officers.Remove(player.Officers.Find(o => o.dock < 0 && o.officerID == id));
            else ChangeGoods(player, type, -number);
        }

        static int ItemCount(PlayerState player, int itemID)
        {
            int count = 0;
            foreach (PlayerGoodsInfo goods in player.Goods)
                if (goods.goodsType == (int)GoodsType.Item && goods.goodsID == itemID) count += goods.goodsNum;
            return count;
        }

        /// <summary>
        /// Removes count of item itemID from the inventory, emptying the slots it leaves at 0;
        /// returns the slots changed (an emptied one with its count at 0).
        /// </summary>
        static List<PlayerGoodsInfo> TakeItem(PlayerState player, int itemID, int count)
        {
            var changed = new List<PlayerGoodsInfo>();
            foreach (PlayerGoodsInfo goods in player.Goods.ToArray())
            {
                if (count <= 0) break;
                if (goods.goodsType != (int)GoodsType.Item || goods.goodsID != itemID) continue;
                int used = System.Math.Min(count, goods.goodsNum);
                goods.goodsNum -= used;
                count -= used;
                if (goods.goodsNum == 0) player.Goods.Remove(goods);
                changed.Add(goods);
            }
            return changed;
        }

        /// <summary>Pushes the changed inventory slots (Ans_UpdateGoods) to the player's connections.</summary>
        void PushGoods(PlayerState player, List<PlayerGoodsInfo> changed)
        {
            if (changed.Count == 0) return;
            var push = new Ans_UpdateGoods();
            push.playerGoodsInfo.AddRange(changed);
            foreach (ClientSession session in SessionsOf(player)) session.Push((int)SToCEventCode.Ans_UpdateGoods, push);
        }

        /// <summary>The first row of cfg table with that ID, or null.</summary>
        Dictionary<string, string> Row(string table, int id)
        {
            return Data.Table(table).Find(r => Int(r, "ID") == id);
        }

        /// <summary>Every row of cfg table with that ID (tables where several rows share an ID).</summary>
        List<Dictionary<string, string>> Rows(string table, int id)
        {
            return Data.Table(table).FindAll(r => Int(r, "ID") == id);
        }

        static int Int(Dictionary<string, string> row, string column)
        {
            return int.Parse(row[column], System.Globalization.CultureInfo.InvariantCulture);
        }

        static float Float(Dictionary<string, string> row, string column)
        {
            return float.Parse(row[column], System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
