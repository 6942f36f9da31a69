// The battle's second part, through the real classes against the game-server stand-in: targeting,
// aiming and firing, shells and their hits, ammo, sinking, the kill feed and the respawn
// (BattleScene.cs and BattleScene.Fight.cs build the scene's objects).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServer;
using MsgClass;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BattleFightTests : IClassFixture<GameWorld>
    {
        [Fact]
        public void TheEnemyInSightAndViewIsLockedTurningTheViewSwitchesAndAShipOutOfSightIsNotAndComputersFireOnlyInRange()
        {
            BattleScene.EnterMission(1);
            Wars_ShipLocalValue me = NFLSceneManager.player;
            BattleState state = GameWorld.Host.BattleOf(GameWorld.Host.GetPlayer(Wars_Values.p_data.id));
            List<Wars_ShipLocalValue> enemies = TargetingSystem.GetEnimyPlayerTargetList(me.playerTeam);
            Wars_ShipLocalValue north = enemies[0], east = enemies[1];
            // Both enemies start 2 km off, beyond sight (12 x 50 m, less their concealment) and
            // beyond their guns' range: the computer (run by the player's game) holds its fire.
            BattleCamera.SetCameraFaceAngle(0f);
            Engine.PumpFor(1f, 0.02f);
            Assert.Null(TargetingSystem.GetLockedTarget());
            Assert.Equal(0, state.LastHitID);

            // Sailing in to 300 m north and east: the one the view looks at is locked, and the
            // computer opens fire.
            north.transform.position = me.transform.position + new Vector3(0f, 0f, 300f);
            east.transform.position = me.transform.position + new Vector3(300f, 0f, 0f);
            Assert.True(Engine.PumpUntil(() => TargetingSystem.GetLockedTarget() == north, 0.02f));
            Assert.True(Engine.PumpUntil(() => state.LastHitID > 0));
            BattleCamera.SetCameraFaceAngle(90f);
            Assert.True(Engine.PumpUntil(() => TargetingSystem.GetLockedTarget() == east, 0.02f));
            BattleCamera.SetCameraFaceAngle(0f);
            Assert.True(Engine.PumpUntil(() => TargetingSystem.GetLockedTarget() == north, 0.02f));

            // The north one draws off to 1 km: out of sight, it is let go and not locked again.
            north.transform.position = me.transform.position + new Vector3(0f, 0f, 1000f);
            Assert.True(Engine.PumpUntil(() => TargetingSystem.GetLockedTarget() == null, 0.02f));
            Engine.PumpFor(1f, 0.02f);
            Assert.Null(TargetingSystem.GetLockedTarget());
        }

        /// <summary>
        /// The player in a PVP battle with other's ship brought (synced) distance metres off its
        /// starboard beam, broadside on, aimed at (the view turned and the range set on the
        /// ruler; where the battle has the auto aim, locked and aimed at by its button) until
        /// every main gun bears.
        /// </summary>
        static BattleScene Facing(OtherPlayer other, float distance, int battleType = (int)DataType.BattleType.PVP)
        {
            BattleScene battle = BattleScene.EnterPvp(other, battleType);
            Wars_ShipLocalValue me = NFLSceneManager.player, enemy = battle.SceneManage.playerObj[other.SeatID];
            Vector3 at = me.transform.position + me.transform.right * distance;
            other.Send(CToSEventCode.HANDLE_SYNC_PLAYER_INFO, new Req_SyncPlayerInfo
            {
                syncSeatID = other.SeatID,
                syncInfo = new SyncInfo { positionInfo = new PositionInfo { posX = at.x, posZ = at.z }, controlInfo = new ControlInfo() }
            });
            Assert.True(Engine.PumpUntil(() => Vector3.Distance(enemy.transform.position, at) < 0.01f));
            BattleCamera.SetCameraFaceAngle(me.transform.eulerAngles.y + 90f);
            battle.Camera.DistanceToCameraAngle(distance / battle.Camera.MaxAimDistance);
            if (battle.Weapons.AutoAim.activeSelf)
            {
                Assert.True(Engine.PumpUntil(() => enemy.isShipVisible && TargetingSystem.CheckInsideEffectiveRange(enemy.CameraDistance, enemy.Conceal), 0.02f));
                MenuScene.Tap(battle.Weapons.AutoAim);
                Assert.Same(enemy, TargetingSystem.GetLockedTarget());
            }
            Assert.True(Engine.PumpUntil(() => battle.Weapons.FireImage.sprite == battle.Weapons.FireOnPic
                && battle.Weapons._gunSets[0].All(g => !g.NotAtShootAngle), 0.02f));
            return battle;
        }

        [Fact]
        public void TheFireButtonFiresTheLoadedGunsWhichReloadForTheirTimeAndTorpedoesRepeatSlower()
        {
            using (var other = OtherPlayer.LogIn("Rival"))
            {
                BattleScene battle = Facing(other, 300f);
                WeaponControl weapons = battle.Weapons;
                Wars_ShipLocalValue me = NFLSceneManager.player;
                List<Wars_NavalGun> guns = weapons._gunSets[0];
                int barrels = guns.Sum(g => g.barrels), count = int.Parse(weapons.BulletCount.text);
                other.TakeAll<Ans_PlayerFireGun>(SToCEventCode.REQ_PLAYER_FIRE_GUN_RLT);

                // A salvo: every barrel of the main guns, each told to the other player; the
                // rounds are counted off and every barrel starts its reload.
                BattleScene.PointerEnter(weapons.FireButton);
                BattleScene.PointerExit(weapons.FireButton);
                Assert.True(Engine.PumpUntil(() => guns.All(g => g.reloaded == 0)));
                float fired = Time.time;
                List<Ans_PlayerFireGun> shots = Heard(other, barrels);
                Assert.All(shots, s => Assert.Equal(me.seatID, s.shooterSeatID));
                Assert.Equal(weapons._gunSetIDs[0].OrderBy(i => i), shots.Select(s => s.gunSetID).Distinct().OrderBy(i => i));
                Assert.Equal((count - barrels).ToString(), weapons.BulletCount.text);

                // Reloading, the button fires nothing and tells why.
                BattleScene.PointerEnter(weapons.FireButton);
                BattleScene.PointerExit(weapons.FireButton);
                Engine.PumpFor(0.3f, 0.02f);
                Assert.Empty(other.TakeAll<Ans_PlayerFireGun>(SToCEventCode.REQ_PLAYER_FIRE_GUN_RLT));
                Assert.Contains(Wars_Values.stringsDic[4905], ShownErrors());
                Assert.True(Engine.PumpUntil(() => guns.All(g => g.reloaded == g.barrels), 0.02f));
                Assert.InRange(Time.time - fired, guns[0].GetMaxReloadTime() - 0.05f, guns[0].GetMaxReloadTime() + 0.05f);

                // The torpedo set (chosen on the weapon switch, which ends the auto aim), aimed
                // 45 degrees off the bow, fires one tube at a time while the button is held, one
                // every 0.75 s.
                MenuScene.Tap(battle.WeaponIcon.m_WeaponButton);
                MenuScene.Tap(battle.WeaponIcon.m_WeaponBtnsParent.transform.Cast<Transform>().First(b => UIContext.Get<int>(b.gameObject) == 2).gameObject);
                Assert.False(battle.Camera.IsAutoAim);
                BattleCamera.SetCameraFaceAngle(me.transform.eulerAngles.y + 45f);
                Assert.True(Engine.PumpUntil(() => weapons.AimerSystem.GetFireAvailable() && !weapons._gunSets[2][0].NotAtShootAngle, 0.02f));
                BattleScene.PointerEnter(weapons.FireButton);
                Engine.PumpFor(1.6f, 0.02f);
                BattleScene.PointerExit(weapons.FireButton);
                List<Ans_PlayerFireGun> torpedoes = Heard(other, 3);
                Assert.All(torpedoes, t => Assert.Equal(weapons._gunSetIDs[2][0], t.gunSetID));
                Assert.Equal(3, torpedoes.Select(t => t.barrelID).Distinct().Count());
                Engine.PumpFor(0.5f, 0.02f);
                Assert.Empty(other.TakeAll<Ans_PlayerFireGun>(SToCEventCode.REQ_PLAYER_FIRE_GUN_RLT));
            }
        }

        [Fact]
        public void ShellsHitTheTargetTheHitIsConfirmedItsHitPointsShowAndFireAndFloodingCountDown()
        {
            using (var other = OtherPlayer.LogIn("Rival"))
            {
                BattleScene battle = Facing(other, 300f);
                Wars_ShipLocalValue me = NFLSceneManager.player, enemy = battle.SceneManage.playerObj[other.SeatID];
                BattleState state = GameWorld.Host.BattleOf(GameWorld.Host.GetPlayer(Wars_Values.p_data.id));
                int full = enemy.hp;
                // The enemy's front deck has no armour left; the player's is down to its last point.
                state.Seat(other.SeatID).Info.partHP[0] = 0;
                state.Seat(me.seatID).Info.partHP[0] = 1;

                // Salvos until a shell strikes: the hit the shell reports is confirmed, every
                // player hears the target's hit points, which its marker's bar shows.
                BattleScene.PointerEnter(battle.Weapons.FireButton);
                Assert.True(Engine.PumpUntil(() => enemy.hp < full, 0.02f));
                BattleScene.PointerExit(battle.Weapons.FireButton);
                Ans_ConfirmHit hit = other.WaitFor<Ans_ConfirmHit>(SToCEventCode.REQ_CONFIRM_HIT_RLT);
                Assert.Equal(new[] { me.seatID, other.SeatID }, new[] { hit.shooterSeatID, hit.targetSeatID });
                Assert.True(Engine.PumpUntil(() => enemy.hp == state.Seat(other.SeatID).Info.shipHP[0], 0.02f));
                Engine.PumpFor(0.1f, 0.02f);
                Assert.Equal((float)enemy.hp / enemy.MaxHP, TargetingSystem.GetTarGetMarker(enemy).HP.fillAmount, 4);
                Assert.True(battle.Kills.HitMessage.gameObject.activeSelf);
                // The shell reached the hull and set the target on fire: the player is told, and
                // the fire burns its hit points down.
                Assert.True(Engine.PumpUntil(() => battle.Kills.OnFireMessage.gameObject.activeSelf, 0.02f));
                int burning = enemy.hp;
                Assert.True(Engine.PumpUntil(() => enemy.hp < burning));

                // The other player's HE shell strikes the player's front deck: the armour panel
                // shows the hit points left and the deck burns.
                SyncClock();
                Ans_ConfirmHit onMe = Hit(other, me, 0, 0);
                Assert.True(Engine.PumpUntil(() => me.hp == onMe.shipHP[0]));
                Assert.True(me.hp < me.MaxHP);
                Assert.Equal(((float)me.hp / me.MaxHP * 100f).ToString("F0") + "%", battle.Armor.HPtext.text);
                // The hit breaks through the player's deck (not the enemy's, hit before): the
                // alarm sounds and holds off the next for its cooldown.
                Assert.Equal(0, onMe.partHP[0]);
                Assert.True((float)typeof(ArmorSystem).GetField("_soundCD", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(battle.Armor) > 0f);
                Assert.True(Engine.PumpUntil(() => battle.Armor.Fire_breaking_out.gameObject.activeSelf));
                DebuffInfo fire = state.Seat(me.seatID).Info.debuffInfo.Find(d => d.debuffType == GameServerHost.DebuffFire);

                // A torpedo floods the left belt's front.
                Hit(other, me, 2, 3);
                Assert.True(Engine.PumpUntil(() => battle.Armor.Flooding_Water.gameObject.activeSelf));
                Assert.Equal(2, me.TorpHits);

                // Both count down the seconds to their end (the server's) and go.
                Assert.True(Engine.PumpUntil(() => battle.Armor.Left_time_fire.text == "5s"));
                Assert.InRange(fire.endTime - MonoSingleton<TimeSystem>.Instance.GetServerTime(), 4.0, 6.0);
                Assert.True(Engine.PumpUntil(() => !battle.Armor.Fire_breaking_out.gameObject.activeSelf));
                Assert.InRange(MonoSingleton<TimeSystem>.Instance.GetServerTime(), fire.endTime, fire.endTime + 0.1);
                Assert.True(Engine.PumpUntil(() => !battle.Armor.Flooding_Water.gameObject.activeSelf));
            }
        }

        [Fact]
        public void SwitchingTheAmmoTellsTheServerAndTheNextSalvoFiresIt()
        {
            using (var other = OtherPlayer.LogIn("Rival"))
            {
                BattleScene battle = Facing(other, 300f);
                WeaponControl weapons = battle.Weapons;
                List<Wars_NavalGun> guns = weapons._gunSets[0];
                BattleSeat mine = GameWorld.Host.BattleOf(GameWorld.Host.GetPlayer(Wars_Values.p_data.id)).Seat(NFLSceneManager.player.seatID);
                int ap = guns.Sum(g => g.gunL.bullets[1]);

                // The ammo button: AP for the main guns, which load it from the start; the server
                // fires it from the next salvo on.
                MenuScene.Tap(weapons.BulletTypeBtn.gameObject);
                Assert.Equal(Wars_Values.stringsDic[5734], weapons.BulletType.text);
                Assert.Equal(ap.ToString(), weapons.BulletCount.text);
                Assert.All(guns, g => Assert.Equal(0, g.reloaded));
                Assert.True(Engine.PumpUntil(() => weapons._gunSetIDs[0].All(id => mine.Info.fireGunInfos.Find(f => f.setsID == id).ammoSetUsing == 1)));
                Assert.True(Engine.PumpUntil(() => guns.All(g => g.reloaded == g.barrels), 0.02f));
                other.TakeAll<Ans_PlayerFireGun>(SToCEventCode.REQ_PLAYER_FIRE_GUN_RLT);
                BattleScene.PointerEnter(weapons.FireButton);
                BattleScene.PointerExit(weapons.FireButton);
                int barrels = guns.Sum(g => g.barrels);
                Assert.All(Heard(other, barrels), s => Assert.Equal(1, s.ammoSetUsing));
                Assert.True(Engine.PumpUntil(() => guns.Sum(g => g.gunL.bullets[1]) == ap - barrels));

                // The second set's own ammo button switches that set back.
                MenuScene.Tap(battle.SecondSetAmmo.m_Btn);
                Assert.True(Engine.PumpUntil(() => mine.Info.fireGunInfos.Find(f => f.setsID == 1).ammoSetUsing == 0));
            }
        }

        [Fact]
        public void ASunkShipIsInTheKillFeedAndThePlayersOwnRespawnsAfterTheReviveCountdown()
        {
            int respawn = GameWorld.Host.RespawnSeconds;
            GameWorld.Host.RespawnSeconds = 2;
            try
            {
                using (var other = OtherPlayer.LogIn("Rival"))
                {
                    BattleScene battle = Facing(other, 300f, (int)DataType.BattleType.TEAM);
                    Wars_ShipLocalValue me = NFLSceneManager.player, enemy = battle.SceneManage.playerObj[other.SeatID];
                    BattleState state = GameWorld.Host.BattleOf(GameWorld.Host.GetPlayer(Wars_Values.p_data.id));
                    Vector3 home = me.transform.position;

                    // The enemy, down to its last hit point, sinks under the player's next hit:
                    // the feed tells the player's kill and the kill prompt shows.
                    state.Seat(other.SeatID).Info.shipHP[0] = 1;
                    BattleScene.PointerEnter(battle.Weapons.FireButton);
                    Assert.True(Engine.PumpUntil(() => enemy.sunk, 0.02f));
                    BattleScene.PointerExit(battle.Weapons.FireButton);
                    Assert.Equal(0, enemy.hp);
                    Assert.Equal(GamePlayUtility.StringReplaceString(Wars_SceneManage.KillEnemyMsg, me.name), Kills(battle).Single());
                    Assert.True(Engine.PumpUntil(() => battle.Kills.KillPromptObj.activeSelf));

                    // Once the enemy is back, the player's ship sinks under its fire: the feed tells
                    // it and the revive panel counts down the seconds to the respawn.
                    Assert.True(Engine.PumpUntil(() => !enemy.sunk));
                    SyncClock();
                    state.Seat(me.seatID).Info.shipHP[0] = 1;
                    Hit(other, me, 0, 0);
                    Assert.True(Engine.PumpUntil(() => me.sunk));
                    Assert.Contains(GamePlayUtility.StringReplaceString(Wars_SceneManage.BeKilledMsg, me.name), Kills(battle));
                    Assert.True(battle.Revive.gameObject.activeSelf);
                    Assert.True(Engine.PumpUntil(() => battle.Revive.DigitOnes.sprite == battle.Revive.NumberList[1]));
                    Assert.True(Engine.PumpUntil(() => !battle.Revive.gameObject.activeSelf));

                    // The respawn puts the ship back in its place, whole.
                    Assert.True(Engine.PumpUntil(() => !me.sunk));
                    Assert.Equal(me.MaxHP, me.hp);
                    Assert.Equal(home, me.transform.position);
                    Assert.Equal("100%", battle.Armor.HPtext.text);
                }
            }
            finally
            {
                GameWorld.Host.RespawnSeconds = respawn;
            }
        }

        static List<string> Kills(BattleScene battle)
        {
            return battle.Kills.MessageList.Where(m => m.gameObject.activeSelf).Select(m => m.Message.text).ToList();
        }

        // other fires a round of its gun set (a request answered with the shot's hit id) and
        // reports it striking target's part; the answer to the report.
        static Ans_ConfirmHit Hit(OtherPlayer other, Wars_ShipLocalValue target, int gunSetID, int hitPart)
        {
            other.TakeAll<Ans_PlayerFireGun>(SToCEventCode.REQ_PLAYER_FIRE_GUN_RLT);
            other.TakeAll<Ans_ConfirmHit>(SToCEventCode.REQ_CONFIRM_HIT_RLT);
            other.Send(CToSEventCode.HANDLE_PLAYER_FIRE_GUN, new Req_PlayerFireGun { shooterSeatID = other.SeatID, gunSetID = gunSetID, firePos = new FirePosition() });
            int hitID = other.WaitFor<Ans_PlayerFireGun>(SToCEventCode.REQ_PLAYER_FIRE_GUN_RLT).hitID;
            other.Send(CToSEventCode.HANDLE_CONFIRM_HIT, new Req_ConfirmHit { shooterSeatID = other.SeatID, targetSeatID = target.seatID, hitPart = hitPart, hitID = hitID });
            return other.WaitFor<Ans_ConfirmHit>(SToCEventCode.REQ_CONFIRM_HIT_RLT);
        }

        // The frames run faster than the clock: the game's server clock is set again (as the fuel
        // panel asks for it) so that the server's times count down from now.
        static void SyncClock()
        {
            MonoSingleton<TimeSystem>.Instance.RequestServerTime();
            Assert.True(Engine.PumpUntil(() => System.Math.Abs(MonoSingleton<TimeSystem>.Instance.GetServerTime() - GameServerHost.Now()) < 1.1));
        }

        // The next count shots other is told of.
        static List<Ans_PlayerFireGun> Heard(OtherPlayer other, int count)
        {
            var shots = new List<Ans_PlayerFireGun>();
            while (shots.Count < count) shots.Add(other.WaitFor<Ans_PlayerFireGun>(SToCEventCode.REQ_PLAYER_FIRE_GUN_RLT));
            return shots;
        }

        static List<string> ShownErrors()
        {
            return MonoSingleton<ErrorMessage>.Instance.MessageList.Where(t => t.gameObject.activeSelf).Select(t => t.text).ToList();
        }
    }
}
