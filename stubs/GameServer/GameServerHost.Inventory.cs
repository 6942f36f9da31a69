// Stand-in for the game's server: the player's inventory (every owned slot, arranging it), goods
// given to a player (items stacked into the inventory as the shipped WarsItemCfg allows, counted
// kinds through ChangeGoods) and the fuel recovery over time (counted from the last recovery, or
// from when fuel last left a full tank: ChangeGoods).
using System;
using System.Collections.Generic;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        /// <summary>Seconds for one point of fuel (FuelSystem.RecoverEnergyInterval).</summary>
        public const int FuelRecoverInterval = 360;

        void RegisterInventory()
        {
            OnPlayer(CToSEventCode.CMSG_ReqPlayerInventory, (session, seq, body) =>
                session.Answer((int)CToSEventCode.CMSG_ReqPlayerInventory, seq, Inventory(session.Player)));
            // Items of one kind are gathered into as few full stacks as they fill, sorted by
            // item, from the first slot on; the answer is the whole inventory.
            OnPlayer(CToSEventCode.Req_ArrangeInventory, (session, seq, body) =>
            {
                PlayerState player = session.Player;
                var counts = new SortedDictionary<int, int>();
                foreach (PlayerGoodsInfo goods in player.Goods)
                    counts[goods.goodsID] = (counts.TryGetValue(goods.goodsID, out int n) ? n : 0) + goods.goodsNum;
                player.Goods.Clear();
                foreach (KeyValuePair<int, int> item in counts) AddItem(player, item.Key, item.Value);
                session.Answer((int)CToSEventCode.Req_ArrangeInventory, seq, Inventory(player));
            });
            // The points due since the last recovery are added, up to a full tank, and the change
            // answered as a wars-info change whose param is the new last recovery time.
            OnPlayer(CToSEventCode.Req_RecoverFuel, (session, seq, body) =>
            {
                PlayerState player = session.Player;
                int now = Now();
                int before = player.Fuel;
                if (player.Fuel >= PlayerState.StartingFuel || player.LastRecoverFuelTime <= 0)
                {
                    player.LastRecoverFuelTime = now;
                }
                else
                {
                    int points = (now - player.LastRecoverFuelTime) / FuelRecoverInterval;
                    player.Fuel = Math.Min(PlayerState.StartingFuel, player.Fuel + points);
                    player.LastRecoverFuelTime = player.Fuel >= PlayerState.StartingFuel ? now : player.LastRecoverFuelTime + points * FuelRecoverInterval;
                }
                session.Answer((int)CToSEventCode.Req_RecoverFuel, seq, new Ans_PlayerWarsInfoChg
                {
                    goodsType = (int)GoodsType.Fuel,
                    chgNum = player.Fuel - before,
                    num = player.Fuel,
                    param = player.LastRecoverFuelTime
                });
            });
        }

        /// <summary>Every owned slot of the player's inventory, an empty one with goodsID 0.</summary>
        static Ans_PlayerInventory Inventory(PlayerState player)
        {
            var ans = new Ans_PlayerInventory();
            for (int slot = 0; slot < player.GoodsSlots; slot++)
                ans.playerGoodsInfo.Add(player.Goods.Find(g => g.slotID == slot) ?? new PlayerGoodsInfo { slotID = slot, goodsType = (int)GoodsType.Item });
            return ans;
        }

        /// <summary>How many of an item one slot holds (WarsItemCfg Stack, at least 1); 0 for an unknown item.</summary>
        int ItemStack(int itemID)
        {
            Dictionary<string, string> row = Data.Table("WarsItemCfg").Find(r => r["ID"] == itemID.ToString());
            return row == null ? 0 : Math.Max(1, int.Parse(row["Stack"]));
        }

        /// <summary>Whether count of the item fit in the player's inventory (topping up its stacks first, then free slots).</summary>
        public bool HasRoomFor(PlayerState player, int itemID, int count)
        {
            return HasRoomFor(player, new Dictionary<int, int> { { itemID, count } });
        }

        /// <summary>Whether all these items (count by item) fit in the player's inventory together.</summary>
        bool HasRoomFor(PlayerState player, Dictionary<int, int> items)
        {
            int freeSlots = player.GoodsSlots - player.Goods.Count;
            foreach (KeyValuePair<int, int> item in items)
            {
                int stack = ItemStack(item.Key);
                if (stack == 0) return false;
                int rest = item.Value;
                foreach (PlayerGoodsInfo goods in player.Goods)
                    if (goods.goodsID == item.Key) rest -= Math.Max(0, stack - goods.goodsNum);
                if (rest > 0) freeSlots -= (rest + stack - 1) / stack;
            }
            return freeSlots >= 0;
        }

        /// <summary>
        /// Puts count of the item into the player's inventory, topping up its stacks first, then
        /// in the first free slots; returns the slots changed. The caller checks HasRoomFor first.
        /// </summary>
        List<PlayerGoodsInfo> AddItem(PlayerState player, int itemID, int count)
        {
            int stack = ItemStack(itemID);
            var changed = new List<PlayerGoodsInfo>();
            foreach (PlayerGoodsInfo goods in player.Goods)
            {
                if (count == 0) break;
                if (goods.goodsID != itemID || goods.goodsNum >= stack) continue;
                int add = Math.Min(count, stack - goods.goodsNum);
                goods.goodsNum += add;
                count -= add;
                changed.Add(goods);
            }
            for (int slot = 0; slot < player.GoodsSlots && count > 0; slot++)
            {
                if (player.Goods.Exists(g => g.slotID == slot)) continue;
                var goods = new PlayerGoodsInfo { slotID = slot, goodsType = (int)GoodsType.Item, goodsID = itemID, goodsNum = Math.Min(count, stack) };
                count -= goods.goodsNum;
                player.Goods.Add(goods);
                changed.Add(goods);
            }
            player.Goods.Sort((a, b) => a.slotID.CompareTo(b.slotID));
            return changed;
        }

        /// <summary>
        /// Gives the player goods: items go into the inventory (the changed slots pushed as
        /// Ans_UpdateGoods), counted kinds change through ChangeGoods. The caller checks the room
        /// for items first.
        /// </summary>
        public void GiveGoods(PlayerState player, GoodsType type, int goodsID, int num, int reason = 0)
        {
            if (type != GoodsType.Item)
            {
                ChangeGoods(player, type, num, reason);
                return;
            }
            var push = new Ans_UpdateGoods();
            lock (_gate) push.playerGoodsInfo.AddRange(AddItem(player, goodsID, num));
            foreach (ClientSession session in SessionsOf(player)) session.Push((int)SToCEventCode.Ans_UpdateGoods, push);
        }
    }
}
