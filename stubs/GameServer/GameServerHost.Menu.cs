// Stand-in for the game's server: the player's data the main menu asks for, answered from the
// player kept in memory (PlayerState): the wars info, the ships (list and one ship's detail), the
// tech of the unlocked ship classes, the owned appearances and their expiry check, and the mail
// count; and the wars-info change push the handlers of later areas send when an amount changes.
using System;
using System.Collections.Generic;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        /// <summary>The detail of a dock without a ship is refused (codes are -(100000 + cmd)).</summary>
        public const int ErrorNoShipDetail = -102004;

        ShippedData _data;

        /// <summary>The game data shared with the client (read on first use).</summary>
        public ShippedData Data
        {
            get
            {
                lock (_gate) return _data ?? (_data = ShippedData.Load());
            }
        }

        void RegisterMenu()
        {
            OnPlayer(CToSEventCode.GetPlayerWarsInfo, (session, seq, body) =>
                session.Answer((int)CToSEventCode.GetPlayerWarsInfo, seq, WarsInfo(session.Player)));
            // Answered under the request's number, SToCEventCode.GetPlayerShipInfoList.
            OnPlayer(CToSEventCode.GetPlayerShipInfo, (session, seq, body) =>
            {
                var ans = new Ans_GetPlayerShipInfo();
                foreach (ShipState ship in session.Player.Ships.Values) ans.playerShipInfos.Add(ShipInfo(session.Player, ship));
                session.Answer((int)CToSEventCode.GetPlayerShipInfo, seq, ans);
            });
            OnPlayer(CToSEventCode.GetPlayerShipDetail, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_GetPlayerShipDetail>(body);
                ShipState ship = session.Player.Ship(req.dockID);
                if (ship == null)
                {
                    session.Refuse((int)CToSEventCode.GetPlayerShipDetail, seq, ErrorNoShipDetail, "no ship in dock");
                    return;
                }
                session.Answer((int)CToSEventCode.GetPlayerShipDetail, seq, ShipDetail(ship));
            });
            OnPlayer(CToSEventCode.GetPlayerTechInfo, (session, seq, body) =>
            {
                var ans = new Ans_GetPlayerTechInfo();
                ans.techInfos.AddRange(session.Player.Tech.Values);
                session.Answer((int)CToSEventCode.GetPlayerTechInfo, seq, ans);
            });
            // dockID -1 asks for the appearances of every ship class, a dock for its ship's class.
            OnPlayer(CToSEventCode.GetPlayerAppearanceInfo, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_GetPlayerAppearanceInfo>(body);
                PlayerState player = session.Player;
                ShipState ship = player.Ship(req.dockID);
                var ans = new Ans_GetPlayerAppearanceInfo();
                foreach (PlayerAppearanceInfo info in player.Appearances)
                    if (req.dockID < 0 || (ship != null && info.shipClass == ship.ShipClass)) ans.appearanceInfos.Add(info);
                session.Answer((int)CToSEventCode.GetPlayerAppearanceInfo, seq, ans);
            });
            OnPlayer(CToSEventCode.CheckAppearanceExpire, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_CheckAppearanceExpire>(body);
                session.Answer((int)CToSEventCode.CheckAppearanceExpire, seq, CheckExpire(session.Player, req.appearanceID));
            });
            // The count's answer carries the mails not yet read and claimed, as the mail list does.
            OnPlayer(CToSEventCode.GetMailsCount, (session, seq, body) =>
            {
                var ans = new Ans_PlayerMails();
                ans.mail.AddRange(session.Player.UnreadMails());
                session.Answer((int)CToSEventCode.GetMailsCount, seq, ans);
            });
        }

        /// <summary>Registers a handler that only a logged-in connection reaches; others are refused as an invalid certificate.</summary>
        void OnPlayer(CToSEventCode cmd, Handler handler)
        {
            On(cmd, (session, seq, body) =>
            {
                if (session.Player == null) session.Refuse((int)cmd, seq, ErrorInvalidCert, "not logged in");
                else handler(session, seq, body);
            });
        }

        /// <summary>
        /// Changes the player's amount of a counted kind (PlayerState.Change) and pushes the change
        /// (PushWarsInfoChg); returns the new amount. Fuel leaving a full tank starts its recovery
        /// time over.
        /// </summary>
        public int ChangeGoods(PlayerState player, GoodsType type, int change, int reason = 0, int subReason = 0)
        {
            int num;
            lock (_gate)
            {
                if (type == GoodsType.Fuel && player.Fuel >= PlayerState.StartingFuel && player.Fuel + change < PlayerState.StartingFuel)
                    player.LastRecoverFuelTime = Now();
                num = player.Change(type, change);
            }
            PushWarsInfoChg(player, type, change, reason, subReason);
            return num;
        }

        /// <summary>
        /// Pushes Ans_PlayerWarsInfoChg (SToCEventCode.PlayerWarsInfoChg) to the player's
        /// connections: the kind, the change and the new amount; for fuel param is the time it
        /// last recovered (FuelSystem counts the next point from it).
        /// </summary>
        public void PushWarsInfoChg(PlayerState player, GoodsType type, int change, int reason = 0, int subReason = 0)
        {
            var push = new Ans_PlayerWarsInfoChg
            {
                reason = reason,
                subReason = subReason,
                goodsType = (int)type,
                chgNum = change,
                num = player.Amount(type),
                param = type == GoodsType.Fuel ? player.LastRecoverFuelTime : 0
            };
            foreach (ClientSession session in SessionsOf(player)) session.Push((int)SToCEventCode.PlayerWarsInfoChg, push);
        }

        /// <summary>The connections the player is logged in on.</summary>
        public List<ClientSession> SessionsOf(PlayerState player)
        {
            return new List<ClientSession>(Array.FindAll(Sessions(), s => s.Player == player));
        }

        static Ans_GetPlayerWarsInfo WarsInfo(PlayerState p)
        {
            var ans = new Ans_GetPlayerWarsInfo
            {
                goldMoney = p.Gold,
                normalMoney = p.NormalMoney,
                medal = p.Medal,
                level = p.Level,
                activeDocks = p.ActiveDocks,
                exp = p.Exp,
                fuel = p.Fuel,
                premium = p.PremiumEnd,
                progress = p.Progress,
                lastRecoverFuelTime = p.LastRecoverFuelTime,
                win = p.Win,
                loss = p.Loss,
                equal = p.Equal,
                shipSunk = p.ShipSunk,
                beSunked = p.BeSunked,
                lastWinTime = p.LastWinTime,
                createTime = p.CreateTime,
                speaker = p.Speaker
            };
            ans.completedMissionIDs.AddRange(p.CompletedMissionIDs);
            return ans;
        }

        static PlayerShipInfo ShipInfo(PlayerState player, ShipState ship)
        {
            return new PlayerShipInfo
            {
                dock = ship.Dock,
                shipClass = ship.ShipClass,
                shipName = ship.Name,
                deckArmorF = ship.ArmorDeck[0],
                deckArmorM = ship.ArmorDeck[1],
                deckArmorR = ship.ArmorDeck[2],
                beltArmorF = ship.ArmorBelt[0],
                beltArmorM = ship.ArmorBelt[1],
                beltArmorR = ship.ArmorBelt[2],
                camouflage = ship.Camouflage,
                flagID = ship.FlagID,
                repairTime = ship.RepairTime,
                displacement = player.Displacement(ship),
                status = ship.Status,
                buildDate = ship.BuildDate,
                weapon = ship.Weapon,
                protect = ship.Protect,
                performance = ship.Performance,
                search = ship.Search
            };
        }

        static Ans_GetPlayerShipDetail ShipDetail(ShipState ship)
        {
            var ans = new Ans_GetPlayerShipDetail
            {
                dock = ship.Dock,
                shipClass = ship.ShipClass,
                statusInfo = new PlayerShipStatusInfo
                {
                    serviceTime = ship.ServiceTime,
                    win = ship.Win,
                    loss = ship.Loss,
                    equal = ship.Equal,
                    shipSunk = ship.ShipSunk,
                    beSunked = ship.BeSunked,
                    lastWinTime = ship.LastWinTime
                }
            };
            for (int i = 0; i < ship.Guns.Length; i++)
            {
                if (ship.Guns[i] < 0) continue;
                ans.shipGunInfos.Add(new PlayerShipGunInfo { setsID = i, gunNum = ship.Guns[i], bulletA = ship.BulletsA[i], bulletB = ship.BulletsB[i] });
            }
            return ans;
        }

        // The owned appearances of that id whose time is up are gone, and taken off the ships
        // wearing them; the answer says whether any was, and the time left of those remaining.
        static Ans_CheckAppearanceExpire CheckExpire(PlayerState player, int appearanceID)
        {
            int now = Now();
            var ans = new Ans_CheckAppearanceExpire { appearanceID = appearanceID };
            foreach (PlayerAppearanceInfo info in player.Appearances.ToArray())
            {
                if (info.appearanceID != appearanceID || info.expireTime < 0) continue;
                if (info.expireTime <= now)
                {
                    player.Appearances.Remove(info);
                    ans.isExpire = 1;
                    foreach (ShipState ship in player.Ships.Values)
                    {
                        if (ship.ShipClass != info.shipClass) continue;
                        if (ship.Camouflage == appearanceID) ship.Camouflage = -1;
                        if (ship.FlagID == appearanceID) ship.FlagID = -1;
                    }
                }
                else if (ans.remainTime == 0 || info.expireTime - now < ans.remainTime)
                {
                    ans.remainTime = info.expireTime - now;
                }
            }
            return ans;
        }
    }
}
