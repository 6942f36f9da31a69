// Stand-in for the game's server: teams and battles, kept in memory.
//
// Teams: a player's team (PlayerState.Team, the MsgClass.TeamInfo every member shares) is made by
// the first invitation and holds at most the largest TeamPlayerMaxNum of the server's battles.
// The leader has memberID 0. A member's status is made of bits (Req_TeamMemberChangeStatus sets
// or clears one): bit 0 at the battle start panel (1 "choosing a ship"), bit 1 ready (3), 4 in
// battle; 0 is away. After every change the whole team is pushed to each member (TeamInfo), and a
// member who is no longer in it gets an empty team.
//
// Battles: EnterBattle makes the battle of its type from WarsBattleCfg (the player's server): a
// mission starts at once with the player, the team members who are ready and the mission's
// computer ships of stage 0 (WarsMissionAICfg, their ships from MissionData's AI list); the other
// types wait for a second side of the same type, which starts it (each side a team of the battle).
// The map of a PVP type is the first WarsMultiPvpCfg map that fits it (capture points for
// OCCUPY, a score condition for TEAM, neither for PVP). Starting takes the cost (the mission's fuel
// and silver, the battle's silver) and pushes StartBattle to every player. Seats are numbered from
// 1, team 0 first; team 0 lines up from the origin along x facing north, team 1 SpawnDistance to
// the north facing south. BattleReady answers the player with the battle info of every ship (its
// own first); SyncPlayerInfo updates a ship and is relayed to the other players; Collide takes
// CollideDamage of both ships' hit points and is answered to the players of both (a ship it takes
// to no hit points is wrecked: Wreck, GameServerHost.Fight.cs). LeaveBattle
// takes the player's side out of a battle that has not started, or the player out of a running
// one (told to every player of it). Later work adds to the running battle in its own partial file
// (GameServerHost.<Area>.cs): BattleOf, the seats (BattleState.Seats, each with the
// Ans_PlayerBattleInfo sent of it), PlayersOf and Tell are the ways in.
using System;
using System.Collections.Generic;
using System.Globalization;
using MsgClass;

namespace GameServer
{
    /// <summary>One ship of a battle.</summary>
    public class BattleSeat
    {
        public int SeatID;
        public int Team;
        /// <summary>The player sailing it; null for a computer-controlled ship (owned by the player of Info.ownerSeatID).</summary>
        public PlayerState Player;
        /// <summary>What every player is told of the ship, kept up to date (position, hit points).</summary>
        public Ans_PlayerBattleInfo Info;
        /// <summary>The player has loaded the battle (BattleReady).</summary>
        public bool Ready;
        /// <summary>The seats whose battle info the player has confirmed (ReceiveOtherInfoOk).</summary>
        public HashSet<int> Received = new HashSet<int>();
        /// <summary>The player has left the battle.</summary>
        public bool Left;

        // outcome
        /// <summary>What the ship has done in the battle, settled at its end (GameServerHost.Outcome.cs).</summary>
        public BattleInfo Stats = new BattleInfo();
        // fighting
        /// <summary>The server second up to which its fire and flooding have done their damage.</summary>
        public int BurnedAt;
    }

    /// <summary>One battle: waiting for its second side until Started.</summary>
    public class BattleState
    {
        public int BattleID;
        /// <summary>DataType.BattleType.</summary>
        public int BattleType;
        /// <summary>The mission, its nation and stage (-1 for the other types).</summary>
        public int MissionID = -1;
        public int NationID = -1;
        public int Stage;
        /// <summary>The WarsMultiPvpCfg map (0 for a mission) and the stage condition.</summary>
        public int BattleSceneID;
        public int ConditionID;
        public bool Started;
        public List<BattleSeat> Seats = new List<BattleSeat>();
        // fighting
        /// <summary>The last hit id given to a shot, and the shots fired whose hit is not confirmed yet, by hit id.</summary>
        public int LastHitID;
        public Dictionary<int, FiredShot> Shots = new Dictionary<int, FiredShot>();

        // outcome
        /// <summary>
        /// The battle clock (GameServerHost.BattleClock) at its start, at the current stage's start
        /// and at the last tick; -1 before the first tick.
        /// </summary>
        public double StartTime = -1, StageStartTime, LastTick;
        /// <summary>The first seat of the current stage (its computer ships); 1 for the first stage.</summary>
        public int StageFirstSeat = 1;
        /// <summary>The next stage has been offered and not yet confirmed.</summary>
        public bool StageOffered;
        /// <summary>The enemy ships each team has sunk (the team scores).</summary>
        public int[] Scores = new int[2];
        /// <summary>The capture point: the team holding it (-1 none), its progress (seconds) and timeFlag (0 still, 1 up, 2 down).</summary>
        public int HoldTeam = -1, TimeFlag;
        public float HoldTime;
        public bool Over;

        public BattleSeat Seat(int seatID)
        {
            return Seats.Find(s => s.SeatID == seatID);
        }

        /// <summary>The seat the player sails, or null.</summary>
        public BattleSeat SeatOf(PlayerState player)
        {
            return Seats.Find(s => s.Player == player);
        }
    }

    public partial class GameServerHost
    {
        public const int ErrorNotInTeam = -102041;
        public const int ErrorNotTeamLeader = -102043;
        public const int ErrorNoSuchMember = -102044;
        public const int ErrorCannotInvite = -102045;
        public const int ErrorNoShipToChange = -102046;
        public const int ErrorCannotEnterBattle = -102401;
        public const int ErrorNotInBattle = -102402;
        public const int ErrorNotYourShip = -102406;
        public const int ErrorCannotSweep = -102424;

        /// <summary>The client's DataType.BattleType values the stand-in tells apart.</summary>
        public const int BattleTypeMission = 1, BattleTypePvp = 2, BattleTypeOccupy = 3, BattleTypeTeam = 4;

        /// <summary>The client's DEF_SHIP_STATUS.IS_CAL: the bit of a computer-controlled ship.</summary>
        public const int StatusComputer = 5;

        /// <summary>The waiting time a PVP side is told it may wait (seconds).</summary>
        public const int PvpWaitTime = 60;
        /// <summary>The distance between the two teams' lines and between two ships of a line.</summary>
        public const float SpawnDistance = 2000f, SpawnSpacing = 150f;
        /// <summary>The share of its hit points a ship loses in a collision.</summary>
        public const float CollideDamage = 0.05f;
        /// <summary>The sweep ticket item (BattleStartPanel.MWipeJuanCfgId).</summary>
        public const int SweepTicketID = 33901;

        readonly List<BattleState> _battles = new List<BattleState>();
        int _lastBattleID;
        int _lastTeamID;

        void RegisterBattle()
        {
            OnPlayer(CToSEventCode.InviteJoinTeam, InviteJoinTeam);
            OnPlayer(CToSEventCode.KickTeamMember, KickTeamMember);
            OnPlayer(CToSEventCode.TeamMemberChangeStatus, TeamMemberChangeStatus);
            OnPlayer(CToSEventCode.GatherAllTeamMember, GatherAllTeamMember);
            OnPlayer(CToSEventCode.ChangeBattle, ChangeBattle);
            OnPlayer(CToSEventCode.ChangeShip, ChangeShip);
            OnPlayer(CToSEventCode.EnterBattle, EnterBattle);
            OnPlayer(CToSEventCode.LeaveBattle, LeaveBattle);
            OnPlayer(CToSEventCode.SweepMission, SweepMission);
            OnPlayer(CToSEventCode.HANDLE_BATTLE_READY, BattleReady);
            OnPlayer(CToSEventCode.HANDLE_RECEIVE_OTHER_INFO_OK, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_ReceiveOtherInfoOk>(body);
                BattleSeat seat = RunningSeat(session, seq, (int)CToSEventCode.HANDLE_RECEIVE_OTHER_INFO_OK);
                if (seat != null) seat.Received.Add(req.targetSeatID);
            });
            OnPlayer(CToSEventCode.HANDLE_SYNC_PLAYER_INFO, SyncPlayerInfo);
            OnPlayer(CToSEventCode.HANDLE_SHIP_COLLISION, Collide);
        }

        /// <summary>Forgets every battle and team (with ResetAccounts, whose players they hold).</summary>
        public void ResetBattles()
        {
            lock (_gate) _battles.Clear();
        }

        /// <summary>The battle the player is in or waits for, or null.</summary>
        public BattleState BattleOf(PlayerState player)
        {
            lock (_gate) return player.Battle;
        }

        #region team
        void InviteJoinTeam(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_InviteJoinTeam>(body);
            PlayerState leader = session.Player;
            PlayerState invited = null;
            foreach (PlayerState p in _players.Values)
                if ((req.playerID >= 0 && p.PlayerID == req.playerID) || (req.playerID < 0 && p.Name == req.playerName)) invited = p;
            string refusal = null;
            if (invited == null || invited == leader) refusal = "no such player";
            else if (invited.Team != null) refusal = "already in a team";
            else if (invited.Ships.Count == 0) refusal = "the player has no ship";
            else if (leader.Team != null && LeaderOf(leader.Team) != leader.PlayerID) refusal = "only the leader invites";
            else if (leader.Team != null && leader.Team.members.Count >= TeamMaxMembers()) refusal = "the team is full";
            if (refusal != null)
            {
                session.Refuse((int)CToSEventCode.InviteJoinTeam, seq, ErrorCannotInvite, refusal);
                return;
            }
            if (leader.Team == null)
            {
                leader.Team = new TeamInfo { teamID = ++_lastTeamID };
                AddMember(leader.Team, leader, 0);
            }
            int memberID = 1;
            while (leader.Team.members.Exists(m => m.memberID == memberID)) memberID++;
            AddMember(leader.Team, invited, memberID);
            session.Answer((int)CToSEventCode.InviteJoinTeam, seq, null);
            PushTeam(leader.Team);
        }

        void KickTeamMember(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_KickTeamMember>(body);
            TeamInfo team = session.Player.Team;
            if (team == null || LeaderOf(team) != session.Player.PlayerID)
            {
                session.Refuse((int)CToSEventCode.KickTeamMember, seq, ErrorNotTeamLeader, "only the leader kicks");
                return;
            }
            TeamMemberInfo member = team.members.Find(m => m.memberID == req.targetMemberID);
            if (member == null || req.targetMemberID == 0)
            {
                session.Refuse((int)CToSEventCode.KickTeamMember, seq, ErrorNoSuchMember, "no such member");
                return;
            }
            team.members.Remove(member);
            PlayerState kicked = GetPlayer(member.playerID);
            kicked.Team = null;
            session.Answer((int)CToSEventCode.KickTeamMember, seq, new Ans_KickTeamMember { targetMemberID = req.targetMemberID });
            TellTeam(kicked, new TeamInfo());
            PushTeam(team);
        }

        // bit 0 with option 0 from the leader calls everyone back: every member is away again.
        void TeamMemberChangeStatus(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_TeamMemberChangeStatus>(body);
            TeamMemberInfo member = MemberOf(session.Player);
            if (member == null)
            {
                session.Refuse((int)CToSEventCode.TeamMemberChangeStatus, seq, ErrorNotInTeam, "not in a team");
                return;
            }
            TeamInfo team = session.Player.Team;
            if (member.memberID == 0 && req.bit == 0 && req.option == 0)
            {
                foreach (TeamMemberInfo m in team.members) m.status = 0;
            }
            else if (req.option != 0) member.status |= 1 << req.bit;
            else member.status &= ~(1 << req.bit);
            session.Answer((int)CToSEventCode.TeamMemberChangeStatus, seq, new Ans_TeamMemberChangeStatus
            {
                memberID = member.memberID,
                status = member.status,
                bit = req.bit,
                option = req.option
            });
            PushTeam(team);
        }

        // The leader is at the battle start panel (status 1); every member is told the battle.
        void GatherAllTeamMember(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_GatherAllTeamMember>(body);
            TeamInfo team = LedTeam(session, seq, (int)CToSEventCode.GatherAllTeamMember);
            if (team == null) return;
            team.members.Find(m => m.memberID == 0).status = 1;
            var gather = new Ans_GatherAllTeamMember { battleType = req.battleType, nationID = req.nationID, missionID = req.missionID };
            session.Answer((int)CToSEventCode.GatherAllTeamMember, seq, gather);
            foreach (TeamMemberInfo m in team.members)
                if (m.memberID != 0) TellPlayer(GetPlayer(m.playerID), (int)SToCEventCode.GatherAllTeamMember, gather);
            PushTeam(team);
        }

        // The members are told the battle the leader now chose; their readiness is asked again.
        void ChangeBattle(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_ChangeBattle>(body);
            TeamInfo team = LedTeam(session, seq, (int)CToSEventCode.ChangeBattle);
            if (team == null) return;
            var change = new Ans_ChangeBattle { battleType = req.battleType, nationID = req.nationID, missionID = req.missionID };
            session.Answer((int)CToSEventCode.ChangeBattle, seq, change);
            foreach (TeamMemberInfo m in team.members)
            {
                if (m.memberID == 0) continue;
                m.status &= ~2;
                TellPlayer(GetPlayer(m.playerID), (int)SToCEventCode.ChangeBattle, change);
            }
            PushTeam(team);
        }

        void ChangeShip(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_ChangeShip>(body);
            PlayerState player = session.Player;
            TeamMemberInfo member = MemberOf(player);
            ShipState ship = player.Ship(req.dockID);
            if (member == null || ship == null)
            {
                session.Refuse((int)CToSEventCode.ChangeShip, seq, member == null ? ErrorNotInTeam : ErrorNoShipToChange, "cannot change ship");
                return;
            }
            player.TeamDock = req.dockID;
            member.shipClass = ship.ShipClass;
            session.Answer((int)CToSEventCode.ChangeShip, seq, null);
            PushTeam(player.Team);
        }

        void AddMember(TeamInfo team, PlayerState player, int memberID)
        {
            player.Team = team;
            player.TeamDock = FirstShipDock(player);
            team.members.Add(new TeamMemberInfo
            {
                memberID = memberID,
                playerID = player.PlayerID,
                playerName = player.Name,
                playerLv = player.Level,
                shipClass = player.Ship(player.TeamDock).ShipClass,
                status = 0
            });
        }

        static int FirstShipDock(PlayerState player)
        {
            foreach (int dock in player.Ships.Keys) return dock;
            return -1;
        }

        static int LeaderOf(TeamInfo team)
        {
            TeamMemberInfo leader = team.members.Find(m => m.memberID == 0);
            return leader == null ? -1 : leader.playerID;
        }

        static TeamMemberInfo MemberOf(PlayerState player)
        {
            return player.Team == null ? null : player.Team.members.Find(m => m.playerID == player.PlayerID);
        }

        TeamInfo LedTeam(ClientSession session, int seq, int cmd)
        {
            TeamInfo team = session.Player.Team;
            if (team == null || LeaderOf(team) != session.Player.PlayerID)
            {
                session.Refuse(cmd, seq, ErrorNotTeamLeader, "not the team's leader");
                return null;
            }
            return team;
        }

        // The largest team any battle of the server takes.
        int TeamMaxMembers()
        {
            int max = 1;
            foreach (Dictionary<string, string> row in Data.Table("WarsBattleCfg"))
                if (row["ServerID"] == ServerID.ToString()) max = Math.Max(max, Int(row["TeamPlayerMaxNum"]));
            return max;
        }

        void PushTeam(TeamInfo team)
        {
            foreach (TeamMemberInfo m in team.members) TellTeam(GetPlayer(m.playerID), team);
        }

        void TellTeam(PlayerState player, TeamInfo team)
        {
            TellPlayer(player, (int)SToCEventCode.TeamInfo, new Ans_GetPlayerTeamInfo { teamInfo = team });
        }
        #endregion

        #region entering and leaving
        void EnterBattle(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_EnterBattle>(body);
            PlayerState player = session.Player;
            Dictionary<string, string> cfg = Data.Table("WarsBattleCfg").Find(r => r["ServerID"] == ServerID.ToString() && Int(r["BattleType"]) == req.battleType);
            Dictionary<string, string> mission = req.battleType == BattleTypeMission
                ? Data.Table("WarsMissionCfg").Find(r => Int(r["ID"]) == req.missionID) : null;
            string refusal = EnterRefusal(player, req, cfg, mission);
            if (refusal != null)
            {
                session.Refuse((int)CToSEventCode.EnterBattle, seq, ErrorCannotEnterBattle, refusal);
                return;
            }

            // The player and the team members who are ready, with the docks they chose.
            var side = new List<KeyValuePair<PlayerState, int>> { new KeyValuePair<PlayerState, int>(player, req.dockID) };
            if (player.Team != null)
            {
                foreach (TeamMemberInfo m in player.Team.members)
                {
                    PlayerState member = GetPlayer(m.playerID);
                    if (member != player && m.status == 3 && member.Battle == null)
                        side.Add(new KeyValuePair<PlayerState, int>(member, member.TeamDock));
                }
            }

            BattleState battle;
            if (mission != null)
            {
                battle = NewBattle(req.battleType, 0, Stage(req.missionID, 0));
                battle.MissionID = req.missionID;
                battle.NationID = Int(mission["NationID"]);
                AddSide(battle, 0, side);
                AddMissionComputers(battle, side[0].Key);
            }
            else
            {
                battle = _battles.Find(b => !b.Started && b.BattleType == req.battleType);
                if (battle == null)
                {
                    int map = PvpMap(req.battleType);
                    battle = NewBattle(req.battleType, map, List(Data.Table("WarsMultiPvpCfg").Find(r => Int(r["ID"]) == map)["Condition"])[0]);
                    AddSide(battle, 0, side);
                }
                else AddSide(battle, 1, side);
            }

            var wait = new Ans_EnterBattle
            {
                waitPlayerNum = battle.Seats.FindAll(s => s.Player != null).Count,
                waitTime = mission != null || battle.Seats.Exists(s => s.Team == 1) ? 0 : PvpWaitTime
            };
            session.Answer((int)CToSEventCode.EnterBattle, seq, wait);
            foreach (KeyValuePair<PlayerState, int> entry in side)
                if (entry.Key != player) TellPlayer(entry.Key, (int)SToCEventCode.EnterBattle, wait);
            if (mission != null || battle.Seats.Exists(s => s.Team == 1)) StartBattle(battle, cfg, mission);
        }

        string EnterRefusal(PlayerState player, Req_EnterBattle req, Dictionary<string, string> cfg, Dictionary<string, string> mission)
        {
            if (player.Battle != null) return "already in a battle";
            if (cfg == null) return "no such battle on this server";
            ShipState ship = player.Ship(req.dockID);
            if (ship == null) return "no ship in the dock";
            if (Array.TrueForAll(ship.Guns, g => g < 0)) return "the ship has no weapon";
            if (player.Team != null && player.Team.members.Count > 1 && LeaderOf(player.Team) != player.PlayerID) return "only the leader starts";
            if (req.battleType == BattleTypeMission)
            {
                if (mission == null) return "no such mission";
                if (player.Level < Int(mission["RequiredPlayerLv"])) return "level too low";
                foreach (int pre in List(mission["PreMissionIDList"]))
                    if (!player.CompletedMissionIDs.Contains(pre)) return "an earlier mission is not done";
                if (player.Fuel < Int(mission["TipFuel"])) return "not enough fuel";
                if (player.NormalMoney < Int(mission["CostSilver"])) return "not enough silver";
            }
            else if (player.NormalMoney < Int(cfg["TipNormalMoney"])) return "not enough silver";
            return null;
        }

        BattleState NewBattle(int battleType, int sceneID, int conditionID)
        {
            var battle = new BattleState { BattleID = ++_lastBattleID, BattleType = battleType, BattleSceneID = sceneID, ConditionID = conditionID };
            _battles.Add(battle);
            return battle;
        }

        // The first stage condition of the mission's stage.
        int Stage(int missionID, int stage)
        {
            Dictionary<string, string> row = Data.Table("WarsMissionStageCfg").Find(r => Int(r["ID"]) == missionID && Int(r["StageID"]) == stage);
            return row == null ? 0 : List(row["Condition"])[0];
        }

        // The first map that fits the type: capture points for OCCUPY, a score condition
        // (WarsWinConditionCfg type 3) for TEAM, neither for PVP.
        int PvpMap(int battleType)
        {
            foreach (Dictionary<string, string> map in Data.Table("WarsMultiPvpCfg"))
            {
                bool capture = List(map["CapturePoint"]).Count > 0;
                bool score = List(map["WinCondition"]).Exists(id =>
                    Data.Table("WarsWinConditionCfg").Exists(c => Int(c["ID"]) == id && Int(c["ConditionType"]) == 3));
                if (battleType == BattleTypeOccupy ? capture : battleType == BattleTypeTeam ? score && !capture : !capture && !score)
                    return Int(map["ID"]);
            }
            return Int(Data.Table("WarsMultiPvpCfg")[0]["ID"]);
        }

        void AddSide(BattleState battle, int team, List<KeyValuePair<PlayerState, int>> side)
        {
            foreach (KeyValuePair<PlayerState, int> entry in side)
            {
                PlayerState player = entry.Key;
                ShipState ship = player.Ship(entry.Value);
                BattleSeat seat = NewSeat(battle, team, player, player.Name, player.PlayerID, ship.ShipClass);
                seat.Info.shipInfo = ShipInfo(player, ship);
                for (int i = 0; i < ship.Guns.Length; i++)
                {
                    if (ship.Guns[i] < 0) continue;
                    seat.Info.gunInfo.Add(new PlayerShipGunInfo { setsID = i, gunNum = ship.Guns[i], bulletA = ship.BulletsA[i], bulletB = ship.BulletsB[i] });
                    seat.Info.fireGunInfos.Add(new FireGunInfo { setsID = i, bulletA = ship.BulletsA[i], bulletB = ship.BulletsB[i] });
                }
                if (player.Tech.TryGetValue(ship.ShipClass, out PlayerTechInfo tech)) seat.Info.techInfo = tech;
                SetArmor(seat, ship.ArmorDeck, ship.ArmorBelt);
                player.Battle = battle;
            }
        }

        // The computer ships of the mission's first stage, owned (run) by the player who entered.
        void AddMissionComputers(BattleState battle, PlayerState owner)
        {
            int ownerSeat = battle.SeatOf(owner).SeatID;
            foreach (Dictionary<string, string> row in Data.Table("WarsMissionAICfg"))
            {
                if (Int(row["ID"]) != battle.MissionID || Int(row["StageID"]) != battle.Stage) continue;
                ShippedData.AIShip ai = Data.AIShips[Int(row["UseAINumber"])];
                int shipClass = ai.ShipClass[0];
                ShippedData.ShipClass data = Data.Ships[shipClass];
                BattleSeat seat = NewSeat(battle, Int(row["Team"]), null, ai.AIName.ToString(), Int(row["MissionAIID"]), shipClass);
                seat.Info.ownerSeatID = ownerSeat;
                seat.Info.status = 1 << StatusComputer;
                seat.Info.shipInfo = new PlayerShipInfo
                {
                    dock = -1,
                    shipClass = shipClass,
                    shipName = Data.Table("RandomShipNameCfg").Find(r => Int(r["ID"]) == ai.AIShipName)["Name"],
                    deckArmorF = data.DefaultArmorDeck[0],
                    deckArmorM = data.DefaultArmorDeck[1],
                    deckArmorR = data.DefaultArmorDeck[2],
                    beltArmorF = data.DefaultArmorBelt[0],
                    beltArmorM = data.DefaultArmorBelt[1],
                    beltArmorR = data.DefaultArmorBelt[2]
                };
                for (int i = 0; i < data.DefaultGuns.Length; i++)
                {
                    if (data.DefaultGuns[i] < 0) continue;
                    ShippedData.Gun gun = Data.Guns[data.DefaultGuns[i]];
                    int a = gun.DefaultBulletCount[0] * gun.Bind, b = gun.DefaultBulletCount[1] * gun.Bind;
                    seat.Info.gunInfo.Add(new PlayerShipGunInfo { setsID = i, gunNum = gun.ID, bulletA = a, bulletB = b });
                    seat.Info.fireGunInfos.Add(new FireGunInfo { setsID = i, bulletA = a, bulletB = b });
                }
                SetArmor(seat, data.DefaultArmorDeck, data.DefaultArmorBelt);
            }
        }

        // A seat at the end of its team's line; its own owner, its random numbers from 10 times its
        // seat into the random table.
        BattleSeat NewSeat(BattleState battle, int team, PlayerState player, string name, int playerID, int shipClass)
        {
            int inLine = battle.Seats.FindAll(s => s.Team == team).Count;
            var seat = new BattleSeat { SeatID = battle.Seats.Count + 1, Team = team, Player = player };
            seat.Info = new Ans_PlayerBattleInfo
            {
                seatID = seat.SeatID,
                team = team,
                playerName = name,
                playerID = playerID,
                ownerSeatID = seat.SeatID,
                randomID = seat.SeatID * 10,
                originTeamID = team,
                battleData = new BattleData(),
                syncInfo = new SyncInfo
                {
                    positionInfo = new PositionInfo { posX = inLine * SpawnSpacing, posY = 0f, posZ = team == 0 ? 0f : SpawnDistance, rotY = team == 0 ? 0f : 180f },
                    controlInfo = new ControlInfo()
                }
            };
            seat.Info.shipHP.Add(Data.Ships[shipClass].MaxHp);
            battle.Seats.Add(seat);
            return seat;
        }

        // The hit points of the nine armour parts: deck front to rear, left belt, right belt; each
        // its armour level times the hull's ArmorHP.
        void SetArmor(BattleSeat seat, int[] deck, int[] belt)
        {
            int hp = Data.Ships[seat.Info.shipInfo.shipClass].ArmorHP;
            seat.Info.partHP.Clear();
            for (int i = 0; i < 3; i++) seat.Info.partHP.Add(deck[i] * hp);
            for (int side = 0; side < 2; side++)
                for (int i = 0; i < 3; i++) seat.Info.partHP.Add(belt[i] * hp);
        }

        void StartBattle(BattleState battle, Dictionary<string, string> cfg, Dictionary<string, string> mission)
        {
            battle.Started = true;
            var start = new Ans_StartBattle
            {
                battleID = battle.BattleID,
                battleType = battle.BattleType,
                battleSceneID = battle.BattleSceneID,
                conditionID = battle.ConditionID,
                nationID = battle.NationID,
                missionID = battle.MissionID
            };
            foreach (BattleSeat seat in battle.Seats)
            {
                PlayerState player = seat.Player;
                if (player == null) continue;
                if (mission != null)
                {
                    if (Int(mission["TipFuel"]) > 0) ChangeGoods(player, GoodsType.Fuel, -Int(mission["TipFuel"]));
                    if (Int(mission["CostSilver"]) > 0) ChangeGoods(player, GoodsType.NormalMoney, -Int(mission["CostSilver"]));
                }
                else if (Int(cfg["TipNormalMoney"]) > 0) ChangeGoods(player, GoodsType.NormalMoney, -Int(cfg["TipNormalMoney"]));
                TeamMemberInfo member = MemberOf(player);
                if (member != null) member.status = 4;
                TellPlayer(player, (int)SToCEventCode.StartBattle, start);
            }
            foreach (BattleSeat seat in battle.Seats)
                if (seat.Player != null && seat.Player.Team != null) PushTeam(seat.Player.Team);
        }

        // Before the start the player's side leaves the waiting battle (the battle goes when empty);
        // in a running battle the player leaves it, and every player of it is told.
        void LeaveBattle(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_LeaveBattle>(body);
            PlayerState player = session.Player;
            BattleState battle = player.Battle;
            if (battle == null)
            {
                session.Refuse((int)CToSEventCode.LeaveBattle, seq, ErrorNotInBattle, "not in a battle");
                return;
            }
            BattleSeat seat = battle.SeatOf(player);
            var ans = new Ans_LeaveBattle { seatID = seat.SeatID, isForce = req.isForce };
            if (!battle.Started)
            {
                foreach (BattleSeat s in battle.Seats.FindAll(t => t.Team == seat.Team))
                {
                    battle.Seats.Remove(s);
                    s.Player.Battle = null;
                    if (s.Player != player) TellPlayer(s.Player, (int)SToCEventCode.REQ_LEAVE_BATTLE_RLT, ans);
                }
                if (battle.Seats.Count == 0) _battles.Remove(battle);
                session.Answer((int)CToSEventCode.LeaveBattle, seq, ans);
                return;
            }
            seat.Left = true;
            player.Battle = null;
            TeamMemberInfo member = MemberOf(player);
            if (member != null) member.status = 0;
            session.Answer((int)CToSEventCode.LeaveBattle, seq, ans);
            Tell(battle, (int)SToCEventCode.REQ_LEAVE_BATTLE_RLT, ans, player);
            if (!battle.Seats.Exists(s => s.Player != null && !s.Left)) _battles.Remove(battle);
        }

        // Sweeping a mission done before: its fuel and tickets for each run; each run's drops are the
        // goods of the mission's drop package, put in the inventory. The answer is followed by the
        // UnlockScreen of the request.
        void SweepMission(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_SweepMission>(body);
            PlayerState player = session.Player;
            Dictionary<string, string> mission = Data.Table("WarsMissionCfg").Find(r => Int(r["ID"]) == req.missionID);
            int count = Math.Max(1, req.sweepCount);
            string refusal = null;
            if (mission == null || !player.CompletedMissionIDs.Contains(req.missionID)) refusal = "the mission is not done";
            else if (player.Ship(req.dockID) == null) refusal = "no ship in the dock";
            else if (player.Fuel < Int(mission["TipFuel"]) * count) refusal = "not enough fuel";
            else if (ItemCount(player, SweepTicketID) < Int(mission["TipSweepFare"]) * count) refusal = "not enough tickets";
            if (refusal != null)
            {
                session.Refuse((int)CToSEventCode.SweepMission, seq, ErrorCannotSweep, refusal);
                return;
            }
            Take(player, GoodsType.Item, SweepTicketID, Int(mission["TipSweepFare"]) * count);
            if (Int(mission["TipFuel"]) > 0) ChangeGoods(player, GoodsType.Fuel, -Int(mission["TipFuel"]) * count);
            var ans = new Ans_SweepMission();
            for (int run = 0; run < count; run++)
            {
                var info = new PerSweepMissionInfo { settleInfo = new SettleInfo { playerLevel = player.Level, playerExp = player.Exp } };
                foreach (Dictionary<string, string> goods in Data.Table("WarsPackageGoodsCfg"))
                {
                    if (Int(goods["ID"]) != Int(mission["DropPackageID"])) continue;
                    var drop = new DropGoodsInfo { goodsType = Int(goods["Type"]), goodsID = Int(goods["GoodsID"]), goodsNum = Int(goods["MaxNum"]) };
                    GiveGoods(player, (GoodsType)drop.goodsType, drop.goodsID, drop.goodsNum);
                    info.dropGoodsInfos.Add(drop);
                }
                ans.sweepInfos.Add(info);
            }
            session.Answer((int)CToSEventCode.SweepMission, seq, ans);
            session.Push((int)SToCEventCode.UnlockScreen, new Ans_UnlockScreen { srcCmd = (int)CToSEventCode.SweepMission });
        }

        #endregion

        #region the running battle
        // The player's own ship first (the client takes the first ship it is told of for the
        // player's), then the others in seat order.
        void BattleReady(ClientSession session, int seq, byte[] body)
        {
            BattleSeat seat = RunningSeat(session, seq, (int)CToSEventCode.HANDLE_BATTLE_READY);
            if (seat == null) return;
            seat.Ready = true;
            BattleState battle = session.Player.Battle;
            session.Push((int)SToCEventCode.REQ_PLAYER_BATTLE_INFO, seat.Info);
            foreach (BattleSeat other in battle.Seats)
                if (other != seat && !other.Left) session.Push((int)SToCEventCode.REQ_PLAYER_BATTLE_INFO, other.Info);
        }

        // Only the player who runs a ship (its owner) moves it.
        void SyncPlayerInfo(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_SyncPlayerInfo>(body);
            BattleSeat own = RunningSeat(session, seq, (int)CToSEventCode.HANDLE_SYNC_PLAYER_INFO);
            if (own == null) return;
            BattleState battle = session.Player.Battle;
            BattleSeat seat = battle.Seat(req.syncSeatID);
            if (seat == null || seat.Info.ownerSeatID != own.SeatID)
            {
                session.Refuse((int)CToSEventCode.HANDLE_SYNC_PLAYER_INFO, seq, ErrorNotYourShip, "not a ship of the player");
                return;
            }
            seat.Info.syncInfo = req.syncInfo;
            Tell(battle, (int)SToCEventCode.REQ_SYNC_PLAYER_INFO_RLT, new Ans_SyncPlayerInfo { syncSeatID = seat.SeatID, syncInfo = req.syncInfo }, session.Player);
        }

        void Collide(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_Collide>(body);
            if (RunningSeat(session, seq, (int)CToSEventCode.HANDLE_SHIP_COLLISION) == null) return;
            BattleState battle = session.Player.Battle;
            BattleSeat a = battle.Seat(req.shooterSeatID), b = battle.Seat(req.targetSeatID);
            if (a == null || b == null || a == b)
            {
                session.Refuse((int)CToSEventCode.HANDLE_SHIP_COLLISION, seq, ErrorNotInBattle, "no such ships");
                return;
            }
            var ans = new Ans_Collide();
            var wrecks = new List<BattleSeat>();
            foreach (BattleSeat seat in new[] { a, b })
            {
                int change = (int)(Data.Ships[seat.Info.shipInfo.shipClass].MaxHp * CollideDamage);
                if (seat.Info.shipHP[0] > 0 && seat.Info.shipHP[0] <= change) wrecks.Add(seat);
                seat.Info.shipHP[0] = Math.Max(0, seat.Info.shipHP[0] - change);
                ans.collideInfo.Add(new CollideInfo { seatID = seat.SeatID, changeHP = change });
            }
            session.Answer((int)CToSEventCode.HANDLE_SHIP_COLLISION, seq, ans);
            foreach (BattleSeat seat in new[] { a, b })
            {
                PlayerState player = PlayerRunning(battle, seat);
                if (player != null && player != session.Player) TellPlayer(player, (int)SToCEventCode.PLAYER_DEVICE_SHIP_COLLIDITION_RLT, ans);
            }
            foreach (BattleSeat wreck in wrecks) Wreck(battle, wreck, wreck == a ? b : a);
        }

        /// <summary>The player who runs the seat's ship: its own, or its owner's for a computer ship.</summary>
        public static PlayerState PlayerRunning(BattleState battle, BattleSeat seat)
        {
            if (seat.Player != null) return seat.Player;
            BattleSeat owner = battle.Seat(seat.Info.ownerSeatID);
            return owner == null ? null : owner.Player;
        }

        // The requesting player's seat in a running battle; refused otherwise.
        BattleSeat RunningSeat(ClientSession session, int seq, int cmd)
        {
            BattleState battle = session.Player.Battle;
            BattleSeat seat = battle == null || !battle.Started ? null : battle.SeatOf(session.Player);
            if (seat == null) session.Refuse(cmd, seq, ErrorNotInBattle, "not in a running battle");
            return seat;
        }

        /// <summary>The players in the battle who have not left it.</summary>
        public static List<PlayerState> PlayersOf(BattleState battle)
        {
            var players = new List<PlayerState>();
            foreach (BattleSeat seat in battle.Seats)
                if (seat.Player != null && !seat.Left) players.Add(seat.Player);
            return players;
        }

        /// <summary>Pushes message under cmd to every player of the battle but except.</summary>
        public void Tell(BattleState battle, int cmd, object message, PlayerState except = null)
        {
            foreach (PlayerState player in PlayersOf(battle))
                if (player != except) TellPlayer(player, cmd, message);
        }

        /// <summary>Pushes message under cmd to the player's connections.</summary>
        public void TellPlayer(PlayerState player, int cmd, object message)
        {
            foreach (ClientSession session in SessionsOf(player)) session.Push(cmd, message);
        }
        #endregion

        static int Int(string cell)
        {
            return int.Parse(cell, CultureInfo.InvariantCulture);
        }

        // A cfg array cell: "[1,2]", "[]", "" or "null".
        static List<int> List(string cell)
        {
            var list = new List<int>();
            foreach (string part in cell.Trim('[', ']').Split(','))
                if (part.Trim().Length > 0 && part.Trim() != "null") list.Add(Int(part.Trim()));
            return list;
        }
    }
}
