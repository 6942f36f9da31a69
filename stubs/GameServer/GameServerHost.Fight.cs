// Stand-in for the game's server: the fighting of a running battle (shots, hits, fire and
// flooding, sinking and respawning).
//
// PlayerFireGun: the player who runs a ship fires one barrel of one of its guns; a round of the
// gun's ammo set in use (FireGunInfo.ammoSetUsing, always set 0 but for a gun of type 0) is taken
// and the shot gets the battle's next hit id and the ship's random numbers (three draws, as the
// client takes them), told to every player (the shooter as the answer).
// ConfirmHit: the shooter's runner reports where a shot of its hit id struck; each shot counts
// once. The damage is the gun's (Wars_GlobalGunData.damage) by the bullet type of the ammo set:
// an HE shell's is stopped by the armour left on the part hit (as much as that armour's hit
// points, which it loses), the rest goes to the hull; AP shells, torpedoes and depth charges go
// through, the hull taking the whole damage and the part losing as much armour. Every player is
// told the target's hit points (Ans_ConfirmHit). The gun data gives no chance of a debuff, so every
// HE hit that reaches the hull sets the part on fire and every torpedo hit floods it (not while one
// already burns or floods there): FireSeconds / FloodSeconds long, each second taking FireDamage /
// FloodDamage of the ship's hit points (Ans_ShipHPChange with the debuff's type).
// At zero hit points the ship is wrecked (Ans_Wreck; Wrecked is told, for the battle's outcome).
// In a TEAM battle a wrecked ship respawns RespawnSeconds later (GlobalSettingCfg row 3) at its
// place in its team's line, whole and loaded again (Ans_PlayerRespawn).
// ChangeAmmoSet: the guns of type 0 of the sets named switch to their other ammo set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using MsgClass;

namespace GameServer
{
    /// <summary>A shot fired whose hit has not been confirmed.</summary>
    public class FiredShot
    {
        public int SeatID;
        public int GunNum;
        public int AmmoSet;
    }

    public partial class GameServerHost
    {
        /// <summary>The client's DEF_SHIP_STATUS.SUNK: the bit of a wrecked ship.</summary>
        public const int StatusSunk = 6;
        /// <summary>Ans_Debuff's debuff types and their length (seconds) and share of the hit points taken each second.</summary>
        public const int DebuffFire = 1, DebuffFlooding = 2;
        public const int FireSeconds = 10, FloodSeconds = 10;
        public const float FireDamage = 0.005f, FloodDamage = 0.01f;
        /// <summary>Ans_Wreck's reason of a ship sunk by fire.</summary>
        const int WreckAttack = 2, WreckSubDefault = 1;

        /// <summary>The seconds a wrecked ship waits to respawn; GlobalSettingCfg row 3 unless set.</summary>
        public int RespawnSeconds;

        Timer _fightTimer;

        partial void Wrecked(BattleState battle, BattleSeat wreck, BattleSeat shooter);

        void RegisterFight()
        {
            RespawnSeconds = (int)float.Parse(Data.Table("GlobalSettingCfg").Find(r => Int(r["ID"]) == 3)["Value"], CultureInfo.InvariantCulture);
            OnPlayer(CToSEventCode.HANDLE_PLAYER_FIRE_GUN, FireGun);
            OnPlayer(CToSEventCode.HANDLE_CONFIRM_HIT, ConfirmHit);
            OnPlayer(CToSEventCode.EC_Req_ChangeAmmoSet, ChangeAmmoSet);
            _fightTimer = new Timer(_ => { lock (_gate) FightTick(); }, null, 250, 250);
        }

        // The seat of a running battle whose ship the requesting player runs; refused otherwise.
        BattleSeat RunSeat(ClientSession session, int seq, CToSEventCode cmd, int seatID)
        {
            BattleSeat own = RunningSeat(session, seq, (int)cmd);
            if (own == null) return null;
            BattleSeat seat = session.Player.Battle.Seat(seatID);
            if (seat == null || seat.Info.ownerSeatID != own.SeatID)
            {
                session.Refuse((int)cmd, seq, ErrorNotYourShip, "not a ship of the player");
                return null;
            }
            return seat;
        }

        static bool Sunk(BattleSeat seat)
        {
            return (seat.Info.status & (1 << StatusSunk)) != 0;
        }

        void FireGun(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_PlayerFireGun>(body);
            BattleSeat seat = RunSeat(session, seq, CToSEventCode.HANDLE_PLAYER_FIRE_GUN, req.shooterSeatID);
            if (seat == null) return;
            FireGunInfo rounds = seat.Info.fireGunInfos.Find(f => f.setsID == req.gunSetID);
            PlayerShipGunInfo gun = seat.Info.gunInfo.Find(g => g.setsID == req.gunSetID);
            int ammo = rounds == null || Data.Guns[gun.gunNum].GunType != 0 ? 0 : rounds.ammoSetUsing;
            string refusal = null;
            if (Sunk(seat)) refusal = "the ship is sunk";
            else if (rounds == null) refusal = "no such gun";
            else if ((ammo == 0 ? rounds.bulletA : rounds.bulletB) <= 0) refusal = "out of ammunition";
            if (refusal != null)
            {
                session.Refuse((int)CToSEventCode.HANDLE_PLAYER_FIRE_GUN, seq, ErrorNotYourShip, refusal);
                return;
            }
            if (ammo == 0) rounds.bulletA--;
            else rounds.bulletB--;
            BattleState battle = session.Player.Battle;
            battle.Shots[++battle.LastHitID] = new FiredShot { SeatID = seat.SeatID, GunNum = gun.gunNum, AmmoSet = ammo };
            var ans = new Ans_PlayerFireGun
            {
                shooterSeatID = seat.SeatID,
                gunSetID = req.gunSetID,
                barrelID = req.barrelID,
                firePos = req.firePos,
                hitID = battle.LastHitID,
                ammoSetUsing = ammo,
                randomID = seat.Info.randomID
            };
            seat.Info.randomID += 3;
            session.Answer((int)CToSEventCode.HANDLE_PLAYER_FIRE_GUN, seq, ans);
            Tell(battle, (int)SToCEventCode.REQ_PLAYER_FIRE_GUN_RLT, ans, session.Player);
        }

        void ConfirmHit(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_ConfirmHit>(body);
            BattleSeat shooter = RunSeat(session, seq, CToSEventCode.HANDLE_CONFIRM_HIT, req.shooterSeatID);
            if (shooter == null) return;
            BattleState battle = session.Player.Battle;
            BattleSeat target = battle.Seat(req.targetSeatID);
            if (!battle.Shots.TryGetValue(req.hitID, out FiredShot shot) || shot.SeatID != shooter.SeatID
                || target == null || target == shooter || Sunk(target) || req.hitPart < 0 || req.hitPart > 8)
            {
                session.Refuse((int)CToSEventCode.HANDLE_CONFIRM_HIT, seq, ErrorNotInBattle, "no such shot or target");
                return;
            }
            battle.Shots.Remove(req.hitID);
            ShippedData.Gun gun = Data.Guns[shot.GunNum];
            int bulletType = gun.BulletType[shot.AmmoSet];
            int armor = target.Info.partHP[req.hitPart];
            int stopped = Math.Min(armor, gun.Damage);
            int loss = bulletType == 0 ? gun.Damage - stopped : gun.Damage;
            target.Info.partHP[req.hitPart] = armor - stopped;
            target.Info.shipHP[0] = Math.Max(0, target.Info.shipHP[0] - loss);
            var ans = new Ans_ConfirmHit { shooterSeatID = shooter.SeatID, targetSeatID = target.SeatID, bulletType = bulletType };
            ans.shipHP.AddRange(target.Info.shipHP);
            ans.partHP.AddRange(target.Info.partHP);
            session.Answer((int)CToSEventCode.HANDLE_CONFIRM_HIT, seq, ans);
            Tell(battle, (int)SToCEventCode.REQ_CONFIRM_HIT_RLT, ans, session.Player);
            if (target.Info.shipHP[0] == 0) Wreck(battle, target, shooter);
            else if (bulletType == 0 && loss > 0) Debuff(battle, target, shooter, DebuffFire, FireSeconds, req.hitPart);
            else if (bulletType == 2) Debuff(battle, target, shooter, DebuffFlooding, FloodSeconds, req.hitPart);
        }

        void Debuff(BattleState battle, BattleSeat target, BattleSeat shooter, int type, int seconds, int hitPart)
        {
            if (target.Info.debuffInfo.Exists(d => d.debuffType == type && d.hitPart == hitPart)) return;
            var debuff = new DebuffInfo { debuffType = type, endTime = Now() + seconds, targetSeatID = target.SeatID, shooterSeatID = shooter.SeatID, hitPart = hitPart };
            if (target.Info.debuffInfo.Count == 0) target.BurnedAt = Now();
            target.Info.debuffInfo.Add(debuff);
            if (type == DebuffFlooding) target.Info.floodingPartList.Add(hitPart);
            Tell(battle, (int)SToCEventCode.SHIP_DEBUFF_RLT, new Ans_Debuff { debuffInfo = debuff });
        }

        // Every running battle: the fires and floods take their damage for each second gone by
        // and end; the wrecks whose time has come respawn.
        void FightTick()
        {
            int now = Now();
            foreach (BattleState battle in _battles.ToArray())
            {
                if (!battle.Started) continue;
                foreach (BattleSeat seat in battle.Seats)
                {
                    if (Sunk(seat))
                    {
                        if (seat.Info.respawnTime > 0 && now >= seat.Info.respawnTime) Respawn(battle, seat);
                        continue;
                    }
                    for (; seat.BurnedAt < now && seat.Info.debuffInfo.Count > 0 && !Sunk(seat); seat.BurnedAt++)
                    {
                        foreach (DebuffInfo debuff in seat.Info.debuffInfo.ToArray())
                        {
                            if (debuff.endTime <= seat.BurnedAt)
                            {
                                seat.Info.debuffInfo.Remove(debuff);
                                continue;
                            }
                            int change = (int)(Data.Ships[seat.Info.shipInfo.shipClass].MaxHp * (debuff.debuffType == DebuffFire ? FireDamage : FloodDamage));
                            change = Math.Min(change, seat.Info.shipHP[0]);
                            seat.Info.shipHP[0] -= change;
                            if (debuff.debuffType == DebuffFlooding) seat.Info.floodingHP += change;
                            var ans = new Ans_ShipHPChange { seatID = seat.SeatID, debuffType = debuff.debuffType, changeHP = change };
                            ans.shipHP.AddRange(seat.Info.shipHP);
                            ans.partHP.AddRange(seat.Info.partHP);
                            Tell(battle, (int)SToCEventCode.SHIP_HP_CHANGE_RLT, ans);
                            if (seat.Info.shipHP[0] == 0)
                            {
                                Wreck(battle, seat, battle.Seat(debuff.shooterSeatID));
                                break;
                            }
                        }
                    }
                }
            }
        }

        void Wreck(BattleState battle, BattleSeat wreck, BattleSeat shooter)
        {
            wreck.Info.status |= 1 << StatusSunk;
            wreck.Info.respawnTime = battle.BattleType == BattleTypeTeam ? Now() + RespawnSeconds : 0;
            wreck.Info.debuffInfo.Clear();
            wreck.Info.floodingPartList.Clear();
            Tell(battle, (int)SToCEventCode.SHIP_WRECK_RLT, new Ans_Wreck
            {
                wreckSeatID = wreck.SeatID,
                winSeatID = shooter.SeatID,
                respawnTime = wreck.Info.respawnTime,
                wreckReason = WreckAttack,
                wreckSubReason = WreckSubDefault
            });
            Wrecked(battle, wreck, shooter);
        }

        // Back at its place in its team's line (as NewSeat lines the team up), whole and loaded.
        void Respawn(BattleState battle, BattleSeat seat)
        {
            int inLine = battle.Seats.FindAll(s => s.Team == seat.Team && s.SeatID < seat.SeatID).Count;
            PlayerShipInfo ship = seat.Info.shipInfo;
            seat.Info.status &= ~(1 << StatusSunk);
            seat.Info.respawnTime = 0;
            seat.Info.floodingHP = 0;
            seat.Info.shipHP[0] = Data.Ships[ship.shipClass].MaxHp;
            SetArmor(seat, new[] { ship.deckArmorF, ship.deckArmorM, ship.deckArmorR }, new[] { ship.beltArmorF, ship.beltArmorM, ship.beltArmorR });
            for (int i = 0; i < seat.Info.fireGunInfos.Count; i++)
            {
                seat.Info.fireGunInfos[i].bulletA = seat.Info.gunInfo[i].bulletA;
                seat.Info.fireGunInfos[i].bulletB = seat.Info.gunInfo[i].bulletB;
                seat.Info.fireGunInfos[i].ammoSetUsing = 0;
            }
            seat.Info.syncInfo = new SyncInfo
            {
                positionInfo = new PositionInfo { posX = inLine * SpawnSpacing, posY = 0f, posZ = seat.Team == 0 ? 0f : SpawnDistance, rotY = seat.Team == 0 ? 0f : 180f },
                controlInfo = new ControlInfo()
            };
            var ans = new Ans_PlayerRespawn
            {
                seatID = seat.SeatID,
                syncInfo = seat.Info.syncInfo,
                playerID = seat.Info.playerID,
                ownerSeatID = seat.Info.ownerSeatID,
                status = seat.Info.status
            };
            ans.shipHP.AddRange(seat.Info.shipHP);
            ans.partHP.AddRange(seat.Info.partHP);
            Tell(battle, (int)SToCEventCode.REQ_PLAYER_RESPAWN_RLT, ans);
        }

        void ChangeAmmoSet(ClientSession session, int seq, byte[] body)
        {
            var req = ClientSession.Parse<Req_ChangeAmmoSet>(body);
            BattleSeat seat = RunSeat(session, seq, CToSEventCode.EC_Req_ChangeAmmoSet, req.seatID);
            if (seat == null) return;
            foreach (int setID in req.gunSetID)
            {
                FireGunInfo rounds = seat.Info.fireGunInfos.Find(f => f.setsID == setID);
                if (rounds != null && Data.Guns[seat.Info.gunInfo.Find(g => g.setsID == setID).gunNum].GunType == 0)
                    rounds.ammoSetUsing = 1 - rounds.ammoSetUsing;
            }
        }
    }
}
