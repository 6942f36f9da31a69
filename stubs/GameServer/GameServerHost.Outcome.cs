// Stand-in for the game's server: how a running battle ends (kept in BattleState and BattleSeat).
//
// Time: BattleClock (seconds; real time unless set, the tests set the engine's) is read by a tick
// every TickMillis for every running battle; its first tick starts the battle's clock.
// Capture point (OCCUPY, the map's WarsCapturePointCfg row, ID = the map): HoldCapturePoint from a
// ship inside its Radius (by the ship's synced position) starts the capture for its team when no
// team holds it. While a ship of the holding team is inside and none of the other team, its hold
// time counts up (timeFlag 1); both inside, it stands (0); none of the holding team, it counts
// down (2) CaptureTime/LoseTime times as fast, and at 0 no team holds it. A hold time reaching
// CaptureTime wins the battle. Every change is told to the players (effect_capturePointInfoUpdate);
// a request that changes nothing is answered with the point as it is.
// Scores: a ship sunk (Wrecked) counts for the shooter's team (BattleState.Scores; pushed in a TEAM
// battle, and answered to RefreshTeamScore).
// The end: the win conditions (WarsWinConditionCfg of the mission's WinConIDList, else of the
// map's WinCondition) are checked at every tick and wreck: type 0 every ship of the other team
// sunk or gone, type 3 Param0 sinkings, type 4 Param0 seconds of the stage passed (a mission's
// players win; in a PVP battle the higher score, a draw -1 when even), the capture point above;
// the other types are not kept. A mission stage won with a NextStage (WarsMissionStageCfg) is
// offered to its player (REQ_NEXT_STAGE_RLT); ConfirmNextStage 1 starts it (its computer ships,
// WarsMissionAICfg, pushed to every player), 0 ends the mission won. Otherwise BattleOver is told
// to every player with each seat's settlement: its stats and, for a player, the winners' WinExp
// times the mission's AwardRate (levels up by WarsGradeCfg PlayerExp), the record, a won mission
// done and its drop package's goods; the battle is then gone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        public const int ErrorNotInPoint = -102413;
        public const int TickMillis = 50;
        /// <summary>The experience a won battle gives before the mission's AwardRate.</summary>
        public const int WinExp = 100;

        /// <summary>The battles' clock in seconds.</summary>
        public Func<double> BattleClock = () => Environment.TickCount64 / 1000.0;

        Timer _outcomeTimer;

        void RegisterOutcome()
        {
            OnPlayer(CToSEventCode.HANDLE_HOLD_CAPTURE_POINT, HoldCapturePoint);
            OnPlayer(CToSEventCode.HANDLE_REFRESH_TEAM_SCORE, (session, seq, body) =>
            {
                if (RunningSeat(session, seq, (int)CToSEventCode.HANDLE_REFRESH_TEAM_SCORE) != null)
                    session.Answer((int)CToSEventCode.HANDLE_REFRESH_TEAM_SCORE, seq, TeamScores(session.Player.Battle));
            });
            OnPlayer(CToSEventCode.HANDLE_CONFIRM_NEXT_STAGE, ConfirmNextStage);
            _outcomeTimer = new Timer(_ =>
            {
                lock (_gate) foreach (BattleState battle in _battles.ToArray()) Tick(battle);
            }, null, TickMillis, TickMillis);
        }

        void Tick(BattleState battle)
        {
            if (!battle.Started || battle.Over) return;
            double now = BattleClock();
            if (battle.StartTime < 0) battle.StartTime = battle.StageStartTime = battle.LastTick = now;
            float passed = (float)Math.Max(0, now - battle.LastTick);
            battle.LastTick = now;
            TickCapturePoint(battle, passed);
            CheckWin(battle);
        }

        partial void Wrecked(BattleState battle, BattleSeat wreck, BattleSeat shooter)
        {
            wreck.Stats.beSunked++;
            if (shooter != null && shooter.Team != wreck.Team)
            {
                shooter.Stats.shipSunk++;
                shooter.Info.battleData.shipSunk++;
                battle.Scores[shooter.Team]++;
                if (battle.BattleType == BattleTypeTeam) Tell(battle, (int)SToCEventCode.Rsp_RefreshTeamScore, TeamScores(battle));
            }
            CheckWin(battle);
        }

        static Ans_RefreshTeamScore TeamScores(BattleState battle)
        {
            var ans = new Ans_RefreshTeamScore();
            for (int team = 0; team < 2; team++) ans.battleTeamInfo.Add(new BattleTeamInfo { battleTeamID = team, battleScore = battle.Scores[team] });
            return ans;
        }

        #region capture point
        Dictionary<string, string> CapturePoint(BattleState battle)
        {
            if (battle.BattleType != BattleTypeOccupy) return null;
            Dictionary<string, string> map = Data.Table("WarsMultiPvpCfg").Find(r => Int(r["ID"]) == battle.BattleSceneID);
            return Data.Table("WarsCapturePointCfg").Find(r => Int(r["ID"]) == battle.BattleSceneID && List(map["CapturePoint"]).Contains(Int(r["PointID"])));
        }

        static bool InPoint(BattleSeat seat, Dictionary<string, string> point)
        {
            if (seat.Left || seat.Info.shipHP[0] <= 0) return false;
            string[] at = point["Position"].Trim('[', ']').Split(',');
            PositionInfo pos = seat.Info.syncInfo.positionInfo;
            double x = pos.posX - double.Parse(at[0], CultureInfo.InvariantCulture), z = pos.posZ - double.Parse(at[2], CultureInfo.InvariantCulture);
            return x * x + z * z < Math.Pow(Int(point["Radius"]), 2);
        }

        void HoldCapturePoint(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_HoldCapturePoint>(body);
            if (RunningSeat(session, seq, (int)CToSEventCode.HANDLE_HOLD_CAPTURE_POINT) == null) return;
            BattleState battle = session.Player.Battle;
            BattleSeat seat = battle.Seat(req.seatID);
            Dictionary<string, string> point = CapturePoint(battle);
            if (seat == null || PlayerRunning(battle, seat) != session.Player || point == null || Int(point["PointID"]) != req.pointID || !InPoint(seat, point))
            {
                session.Refuse((int)CToSEventCode.HANDLE_HOLD_CAPTURE_POINT, seq, ErrorNotInPoint, "not in the capture point");
                return;
            }
            Tick(battle);
            if (battle.Over) return;
            if (battle.HoldTeam < 0)
            {
                battle.HoldTeam = seat.Team;
                battle.HoldTime = 0f;
                battle.TimeFlag = 1;
                TellPoint(battle, point);
            }
            else session.Answer((int)SToCEventCode.effect_capturePointInfoUpdate, seq, PointInfo(battle, point));
        }

        // The hold time runs as the last tick left it; then the flag follows who is inside now.
        void TickCapturePoint(BattleState battle, float passed)
        {
            Dictionary<string, string> point = CapturePoint(battle);
            if (point == null || battle.HoldTeam < 0) return;
            float capture = Int(point["CaptureTime"]), lose = Int(point["LoseTime"]);
            if (battle.TimeFlag == 1) battle.HoldTime = Math.Min(capture, battle.HoldTime + passed);
            else if (battle.TimeFlag == 2) battle.HoldTime -= passed * capture / lose;
            if (battle.HoldTime >= capture)
            {
                Over(battle, battle.HoldTeam);
                return;
            }
            int flag = battle.TimeFlag;
            if (battle.HoldTime <= 0f)
            {
                battle.HoldTeam = -1;
                battle.HoldTime = 0f;
                flag = 0;
            }
            else
            {
                bool holders = battle.Seats.Exists(s => s.Team == battle.HoldTeam && InPoint(s, point));
                bool others = battle.Seats.Exists(s => s.Team != battle.HoldTeam && InPoint(s, point));
                flag = !holders ? 2 : others ? 0 : 1;
            }
            if (flag == battle.TimeFlag && battle.HoldTeam >= 0) return;
            battle.TimeFlag = flag;
            TellPoint(battle, point);
        }

        static Ans_CPInfoUpdate PointInfo(BattleState battle, Dictionary<string, string> point)
        {
            return new Ans_CPInfoUpdate
            {
                pointID = Int(point["PointID"]),
                holdTeam = battle.HoldTeam,
                holdTime = (int)battle.HoldTime,
                status = 1,
                timeFlag = battle.TimeFlag
            };
        }

        void TellPoint(BattleState battle, Dictionary<string, string> point)
        {
            Tell(battle, (int)SToCEventCode.effect_capturePointInfoUpdate, PointInfo(battle, point));
        }
        #endregion

        #region the end
        // The first met condition decides; a mission's stage won goes on to its next stage.
        void CheckWin(BattleState battle)
        {
            if (!battle.Started || battle.Over || battle.StageOffered || battle.StartTime < 0) return;
            List<int> conditions = battle.MissionID >= 0
                ? List(Data.Table("WarsMissionCfg").Find(r => Int(r["ID"]) == battle.MissionID)["WinConIDList"])
                : List(Data.Table("WarsMultiPvpCfg").Find(r => Int(r["ID"]) == battle.BattleSceneID)["WinCondition"]);
            foreach (int id in conditions)
            {
                Dictionary<string, string> cfg = Data.Table("WarsWinConditionCfg").Find(r => Int(r["ID"]) == id);
                int type = Int(cfg["ConditionType"]), param = Int(cfg["Param0"]);
                for (int team = 0; team < 2; team++)
                {
                    bool met = type == 0 ? AllGone(battle, 1 - team) : type == 3 && battle.Scores[team] >= param;
                    if (met)
                    {
                        StageWon(battle, team);
                        return;
                    }
                }
                if (type == 4 && battle.LastTick - battle.StageStartTime >= param)
                {
                    StageWon(battle, battle.MissionID >= 0 ? 0 : battle.Scores[0] == battle.Scores[1] ? -1 : battle.Scores[0] > battle.Scores[1] ? 0 : 1);
                    return;
                }
            }
        }

        // Every ship of the team in this stage (its players and the stage's computer ships) is sunk
        // or has left.
        static bool AllGone(BattleState battle, int team)
        {
            List<BattleSeat> ships = battle.Seats.FindAll(s => s.Team == team && (s.Player != null || s.SeatID >= battle.StageFirstSeat));
            return ships.Count > 0 && ships.TrueForAll(s => s.Left || s.Info.shipHP[0] <= 0);
        }

        void StageWon(BattleState battle, int winTeam)
        {
            Dictionary<string, string> stage = battle.MissionID < 0 || winTeam != 0 ? null
                : Data.Table("WarsMissionStageCfg").Find(r => Int(r["ID"]) == battle.MissionID && Int(r["StageID"]) == battle.Stage);
            if (stage == null || List(stage["NextStage"]).Count == 0)
            {
                Over(battle, winTeam);
                return;
            }
            battle.StageOffered = true;
            BattleSeat owner = battle.Seats.Find(s => s.Player != null && !s.Left);
            TellPlayer(owner.Player, (int)SToCEventCode.REQ_NEXT_STAGE_RLT, new Ans_NotifyNextStage());
        }

        void ConfirmNextStage(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_ConfirmNextStage>(body);
            if (RunningSeat(session, seq, (int)CToSEventCode.HANDLE_CONFIRM_NEXT_STAGE) == null) return;
            BattleState battle = session.Player.Battle;
            if (!battle.StageOffered)
            {
                session.Refuse((int)CToSEventCode.HANDLE_CONFIRM_NEXT_STAGE, seq, ErrorNotInBattle, "no stage offered");
                return;
            }
            battle.StageOffered = false;
            if (req.isNextStage == 0)
            {
                Over(battle, 0);
                return;
            }
            Dictionary<string, string> stage = Data.Table("WarsMissionStageCfg").Find(r => Int(r["ID"]) == battle.MissionID && Int(r["StageID"]) == battle.Stage);
            battle.Stage = List(stage["NextStage"])[0];
            battle.StageFirstSeat = battle.Seats.Count + 1;
            battle.StageStartTime = battle.LastTick;
            AddMissionComputers(battle, session.Player);
            foreach (BattleSeat seat in battle.Seats.FindAll(s => s.SeatID >= battle.StageFirstSeat))
                Tell(battle, (int)SToCEventCode.REQ_PLAYER_BATTLE_INFO, seat.Info);
        }

        void Over(BattleState battle, int winTeam)
        {
            battle.Over = true;
            Dictionary<string, string> mission = Data.Table("WarsMissionCfg").Find(r => Int(r["ID"]) == battle.MissionID);
            var ans = new Ans_BattleOver { winTeam = winTeam, battleID = battle.BattleID };
            foreach (BattleSeat seat in battle.Seats)
            {
                var settle = new PlayerBattleSettle { seatID = seat.SeatID, battleInfo = seat.Stats, dockID = seat.Info.shipInfo.dock };
                if (seat.Player != null && !seat.Left) settle.settleInfo = Settle(seat, winTeam, mission, settle.dropGoodsInfos);
                ans.playerBattleSettle.Add(settle);
            }
            Tell(battle, (int)SToCEventCode.REQ_BATTLE_OVER_RLT, ans);
            foreach (PlayerState player in PlayersOf(battle))
            {
                player.Battle = null;
                TeamMemberInfo member = MemberOf(player);
                if (member != null) member.status = 0;
            }
            foreach (PlayerState player in PlayersOf(battle))
                if (player.Team != null) PushTeam(player.Team);
            _battles.Remove(battle);
        }

        SettleInfo Settle(BattleSeat seat, int winTeam, Dictionary<string, string> mission, List<DropGoodsInfo> drops)
        {
            PlayerState player = seat.Player;
            bool won = seat.Team == winTeam;
            int exp = won ? (int)(WinExp * (mission == null ? 1.0 : double.Parse(mission["AwardRate"], CultureInfo.InvariantCulture))) : 0;
            player.Exp += exp;
            Dictionary<string, string> grade;
            while ((grade = Data.Table("WarsGradeCfg").Find(r => Int(r["ID"]) == player.Level)) != null && player.Exp >= Int(grade["PlayerExp"]))
            {
                player.Exp -= Int(grade["PlayerExp"]);
                player.Level++;
            }
            if (won) player.Win++;
            else if (winTeam < 0) player.Equal++;
            else player.Loss++;
            player.ShipSunk += seat.Stats.shipSunk;
            player.BeSunked += seat.Stats.beSunked;
            if (won && mission != null)
            {
                if (!player.CompletedMissionIDs.Contains(Int(mission["ID"]))) player.CompletedMissionIDs.Add(Int(mission["ID"]));
                foreach (Dictionary<string, string> goods in Data.Table("WarsPackageGoodsCfg"))
                {
                    if (Int(goods["ID"]) != Int(mission["DropPackageID"])) continue;
                    var drop = new DropGoodsInfo { goodsType = Int(goods["Type"]), goodsID = Int(goods["GoodsID"]), goodsNum = Int(goods["MaxNum"]) };
                    GiveGoods(player, (GoodsType)drop.goodsType, drop.goodsID, drop.goodsNum);
                    drops.Add(drop);
                }
            }
            return new SettleInfo
            {
                playerLevel = player.Level,
                chgPlayerExp = exp,
                playerExp = player.Exp,
                retType = won ? 1 : 0,
                nationLevel = player.NationLevel(Data.Ships[seat.Info.shipInfo.shipClass].NationID)
            };
        }
        #endregion
    }
}
