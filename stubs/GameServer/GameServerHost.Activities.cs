// Stand-in for the game's server: activities (WarsActivityCfg, one row per reward of an
// activity, in Counter order). The player's progress in each (PlayerActInfo) is answered for one
// activity or, for actID 0, for all. The monthly sign-in (ActivityType 1): finishTask is the days
// signed this month, actValue when last signed (unix seconds, UTC days), status 1 while today is
// not signed and a day is left; claiming the next day's reward (param = its Counter) pays its
// package and signs today, a second claim the same day is refused; a new month starts again at
// day 1. A paid offer (ActivityType 2): finishTask holds a bit per bought reward (bit Counter - 1);
// buying one takes its gold price (the first number of its RewardID) and pays its package, once.
// A claim is answered with the activity's new progress (Ans_playerActInfoChg).
using System;
using System.Collections.Generic;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        public const int ErrorActAward = -102061;

        /// <summary>WarsActivityCfg.ActivityType of the monthly sign-in and of a paid offer.</summary>
        public const int ActivityMonthSign = 1, ActivityPaidOffer = 2;

        void RegisterActivities()
        {
            OnPlayer(CToSEventCode.GetActInfo, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_getActInfo>(body);
                var ans = new Ans_getPlayerActInfo();
                foreach (int actID in ActivityIDs())
                    if (req.actID == 0 || req.actID == actID) ans.actInfo.Add(ActInfo(session.Player, actID));
                session.Answer((int)CToSEventCode.GetActInfo, seq, ans);
            });
            OnPlayer(CToSEventCode.GetActAward, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_getActAward>(body);
                PlayerState player = session.Player;
                string fault = ClaimActivity(player, req);
                if (fault != null)
                {
                    session.Refuse((int)CToSEventCode.GetActAward, seq, ErrorActAward, fault);
                    return;
                }
                session.Answer((int)CToSEventCode.GetActAward, seq, new Ans_playerActInfoChg { actInfo = ActInfo(player, req.actID) });
            });
        }

        // Null when claimed, else why not.
        string ClaimActivity(PlayerState player, Req_getActAward req)
        {
            List<Dictionary<string, string>> rewards = Rows("WarsActivityCfg", req.actID);
            if (rewards.Count == 0) return "no such activity";
            if (!int.TryParse(req.param, out int counter)) return "no such reward";
            Dictionary<string, string> reward = rewards.Find(r => Int(r, "Counter") == counter);
            if (reward == null) return "no such reward";
            PlayerActInfo info = ActInfo(player, req.actID);
            if (Int(reward, "ActivityType") == ActivityMonthSign)
            {
                if (info.status != 1) return "signed today";
                if (counter != info.finishTask + 1) return "not today's reward";
                info.finishTask++;
                info.actValue = Now();
            }
            else
            {
                int bit = 1 << (counter - 1);
                if ((info.finishTask & bit) != 0) return "bought";
                int price = int.Parse(reward["RewardID"].Split(',')[0]);
                if (player.Gold < price) return "not enough money";
                ChangeGoods(player, GoodsType.Gold, -price);
                info.finishTask |= bit;
            }
            GivePackage(player, Int(reward, "PackageID"));
            ActInfo(player, req.actID);
            return null;
        }

        /// <summary>The ids of the activities WarsActivityCfg holds, in order.</summary>
        List<int> ActivityIDs()
        {
            var ids = new List<int>();
            foreach (Dictionary<string, string> row in Data.Table("WarsActivityCfg"))
                if (!ids.Contains(Int(row, "ID"))) ids.Add(Int(row, "ID"));
            return ids;
        }

        /// <summary>The player's progress in activity actID, made on first use and brought up to today.</summary>
        public PlayerActInfo ActInfo(PlayerState player, int actID)
        {
            if (!player.Activities.TryGetValue(actID, out PlayerActInfo info))
            {
                info = new PlayerActInfo { actID = actID };
                player.Activities.Add(actID, info);
            }
            List<Dictionary<string, string>> rewards = Rows("WarsActivityCfg", actID);
            if (rewards.Count > 0 && Int(rewards[0], "ActivityType") == ActivityMonthSign)
            {
                DateTime today = DateTime.UtcNow.Date;
                DateTime signed = DateTimeOffset.FromUnixTimeSeconds(info.actValue).UtcDateTime.Date;
                if (info.actValue > 0 && (signed.Year != today.Year || signed.Month != today.Month)) info.finishTask = 0;
                info.status = (info.actValue > 0 && signed == today) || info.finishTask >= rewards.Count ? 0 : 1;
            }
            else info.status = 1;
            return info;
        }
    }
}
