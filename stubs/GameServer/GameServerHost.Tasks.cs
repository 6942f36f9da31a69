// Stand-in for the game's server: achievements (the client's tasks). Each WarsAchieveCfg row is
// one achievement of the player, counting up to its Num; the list answers them all. A reported
// completion (AchieveUpdate) counts one; at Num the achievement is finished, waiting for its
// reward when it has a package (status 2, else 1), and the list is pushed again. Claiming the
// reward of a finished achievement pays its package (WarsPackageGoodsCfg: money pushed as changes,
// items into the inventory) and marks it rewarded (3); anything else is refused.
using System.Collections.Generic;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        public const int ErrorAchieveAward = -102052;
        public const int ErrorAchieveUpdate = -102053;

        /// <summary>The client's AchieveState: not finished, finished without reward, waiting for its reward, rewarded.</summary>
        public const int AchieveNotCompleted = 0, AchieveNoReward = 1, AchieveNotRewarded = 2, AchieveRewarded = 3;

        void RegisterTasks()
        {
            OnPlayer(CToSEventCode.AchieveList, (session, seq, body) =>
                session.Answer((int)CToSEventCode.AchieveList, seq, AchieveList(session.Player)));
            OnPlayer(CToSEventCode.GetAchieveAward, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_GetAchieveAward>(body);
                PlayerState player = session.Player;
                if (!Achievements(player).TryGetValue(req.id, out AchieveRow row) || row.status != AchieveNotRewarded)
                {
                    session.Refuse((int)CToSEventCode.GetAchieveAward, seq, ErrorAchieveAward, "no reward waiting");
                    return;
                }
                GivePackage(player, Int(Row("WarsAchieveCfg", req.id), "PackageID"));
                row.status = AchieveRewarded;
                row.lastUpdateTime = Now();
                session.Answer((int)CToSEventCode.GetAchieveAward, seq, new Ans_GetAchieveAward { id = req.id });
            });
            OnPlayer(CToSEventCode.AchieveUpdate, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_AchieveUpdate>(body);
                PlayerState player = session.Player;
                if (!Achievements(player).TryGetValue(req.id, out AchieveRow row) || row.status != AchieveNotCompleted)
                {
                    session.Refuse((int)CToSEventCode.AchieveUpdate, seq, ErrorAchieveUpdate, "not counting");
                    return;
                }
                row.counter++;
                row.lastUpdateTime = Now();
                if (row.counter >= row.count)
                    row.status = Rows("WarsPackageGoodsCfg", Int(Row("WarsAchieveCfg", req.id), "PackageID")).Count > 0 ? AchieveNotRewarded : AchieveNoReward;
                var ans = new Ans_AchieveUpdate();
                ans.rows.Add(new UpdateRow { id = row.id, counter = row.counter, lastUpdateTime = row.lastUpdateTime, status = row.status });
                session.Answer((int)CToSEventCode.AchieveUpdate, seq, ans);
                foreach (ClientSession s in SessionsOf(player)) s.Push((int)CToSEventCode.AchieveList, AchieveList(player));
            });
        }

        /// <summary>The player's achievements, made from WarsAchieveCfg on first use.</summary>
        public SortedDictionary<int, AchieveRow> Achievements(PlayerState player)
        {
            if (player.Achievements.Count == 0)
                foreach (Dictionary<string, string> cfg in Data.Table("WarsAchieveCfg"))
                    player.Achievements[Int(cfg, "ID")] = new AchieveRow { id = Int(cfg, "ID"), count = Int(cfg, "Num") };
            return player.Achievements;
        }

        Ans_AchieveList AchieveList(PlayerState player)
        {
            var ans = new Ans_AchieveList();
            ans.rows.AddRange(Achievements(player).Values);
            return ans;
        }

        /// <summary>
        /// Gives the goods of package packageID (WarsPackageGoodsCfg, MaxNum of each row): counted
        /// kinds pushed as changes, items into the inventory (pushed as changed slots).
        /// </summary>
        public void GivePackage(PlayerState player, int packageID)
        {
            var changed = new List<PlayerGoodsInfo>();
            foreach (Dictionary<string, string> goods in Rows("WarsPackageGoodsCfg", packageID))
            {
                var type = (GoodsType)Int(goods, "Type");
                if (type == GoodsType.Item)
                {
                    PlayerGoodsInfo slot = AddItem(player, Int(goods, "GoodsID"), Int(goods, "MaxNum"));
                    if (!changed.Contains(slot)) changed.Add(slot);
                }
                else ChangeGoods(player, type, Int(goods, "MaxNum"));
            }
            PushGoods(player, changed);
        }
    }
}
