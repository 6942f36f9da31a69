// The battle's first part, through the real classes against the game-server stand-in:
// choosing a battle, the team, entering and waiting, the battle scene's setup, sync, control and
// camera (BattleScene.cs builds the scenes' objects and enters battles as a player does).
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using MsgClass;
using NorneDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BattleTests : IClassFixture<GameWorld>
    {
        static List<string> ShownErrors()
        {
            return MonoSingleton<ErrorMessage>.Instance.MessageList.Where(t => t.gameObject.activeSelf).Select(t => t.text).ToList();
        }

        static PlayerState Me()
        {
            return GameWorld.Host.GetPlayer(Wars_Values.p_data.id);
        }

        static string ButtonName(Transform button)
        {
            return button.Find("Name").GetComponent<Text>().text;
        }

        [Fact]
        public void BattleChoiceListsTheServersBattlesRefusesWhatFuelOrLevelCannotEnterAndSweepsAClearedMission()
        {
            MenuScene menu = BattleScene.OpenMenu("Captain", ShipOperateType.Button, p =>
            {
                p.Fuel = 5;
                p.CompletedMissionIDs.Add(3);
            });
            BattleStartPanel start = menu.Battle.Start;

            // PVP: the server's battles of game type 2, in their order, the first chosen with its cost.
            BattleScene.OpenBattleStart(menu, false);
            List<WarsBattleCfg> pvp = CfgMgr.Instance.GetUniqueDic<WarsBattleCfg>(CfgType.WarsBattle).Values
                .Where(b => b.ServerID == Wars_Values.p_data.serverID && b.GameType == 2).OrderBy(b => b.Order).ToList();
            Assert.Equal(pvp.Select(b => b.Name), start.m_PvpBtnsTransList.Select(ButtonName));
            Assert.True(start.m_PvpPart.activeSelf);
            Assert.False(start.m_MissionPart.activeSelf);
            Assert.Equal(pvp[0].TipNormalMoney.ToString(), start.m_SilverCostText.text);

            // Missions: the normal tab lists the difficulty-1 missions, open to a level-1 player;
            // the hard tab's need the mission before them and level 3 (tapping the one whose
            // mission before is done tells the level).
            MenuScene.Tap(start.m_ReturnBtn);
            Assert.True(menu.Battle.ModeSelect.gameObject.activeSelf);
            FramePump.Tick(1f / 60f);
            MenuScene.Tap(menu.Battle.ModeSelect.m_MissionBtn);
            Dictionary<int, WarsMissionCfg> missions = CfgMgr.Instance.GetUniqueDic<WarsMissionCfg>(CfgType.WarsMission);
            Assert.Equal(new[] { missions[1].Name, missions[3].Name }, start.m_MissionBtnsTransList.Take(2).Select(ButtonName));
            Assert.False(start.m_MissionBtnsTransList[0].Find("Lock").gameObject.activeSelf);
            Assert.Equal(missions[1].TipFuel.ToString(), start.m_OilCostText.text);
            MenuScene.Tap(start.m_EMengBtn);
            Assert.Equal(new[] { missions[2].Name, missions[4].Name }, start.m_MissionBtnsTransList.Take(2).Select(ButtonName));
            Assert.True(start.m_MissionBtnsTransList[0].Find("Lock").gameObject.activeSelf);
            Assert.True(start.m_MissionBtnsTransList[1].Find("Lock").gameObject.activeSelf);
            MenuScene.Tap(start.m_MissionBtnsTransList[1].Find("ClickBK").gameObject);
            Assert.Contains(GamePlayUtility.StringReplaceDigit(656, missions[4].RequiredPlayerLv.ToString()), ShownErrors());

            // Mission 1 costs more fuel than the player has: refused on the start button.
            BattleScene.PickMission(menu, 1);
            MenuScene.Tap(start.m_StartBattleBtn);
            Engine.PumpFor(0.5f);
            Assert.Contains(Wars_Values.stringsDic[657], ShownErrors());
            Assert.Null(GameWorld.Host.BattleOf(Me()));
            Assert.True(start.gameObject.activeSelf);

            // A level-8 player (the sweep's) with mission 1 cleared and 3 tickets sweeps it once:
            // a ticket and the fuel taken, the waiting box closed (no time-out box 10 s later),
            // the run's drops shown after its wait and kept in the inventory.
            menu = BattleScene.OpenMenu("Captain", ShipOperateType.Button, p =>
            {
                p.Level = 8;
                p.CompletedMissionIDs.Add(1);
                p.Goods.Add(new PlayerGoodsInfo { slotID = 0, goodsType = (int)GameServer.GoodsType.Item, goodsID = GameServerHost.SweepTicketID, goodsNum = 3 });
            });
            start = menu.Battle.Start;
            BattleScene.OpenBattleStart(menu, true);
            BattleScene.PickMission(menu, 1);
            MenuScene.Tap(start.m_WipeBtn1);
            Assert.Equal("3", start.m_WipeNowHaveJuan.text);
            MenuScene.Tap(start.m_WipeBtn2);
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.GetItemCount(GameServerHost.SweepTicketID) == 2));
            Engine.PumpFor(11f, 1f);
            Assert.False(MessageBox.ins.m_RootObj.activeSelf);
            Assert.Equal(2, Me().Goods.Find(g => g.goodsID == GameServerHost.SweepTicketID).goodsNum);
            Assert.Equal(PlayerState.StartingFuel - missions[1].TipFuel, Me().Fuel);
            Assert.Equal(Me().Fuel.ToString(), start.m_WipeNowHaveOil.text);
            // The run's wait (WipeoutTime, 600 engine seconds) is 30,000 physics steps: more than
            // the default ten seconds of wall time on a slow machine.
            Assert.True(Engine.PumpUntil(() => !start.m_WipeOtherObj.activeSelf, 1f, 60));
            Assert.Equal("，Repair KitX2", start.m_WipeGetListGrid.GetChild(0).Find("Temp/GetStr").GetComponent<Text>().text);
            Assert.Equal("2", start.m_WipeNowHaveJuan.text);
            Assert.Equal(2, Wars_Values.p_data.GetItemCount(101));
        }

        // The team as the other player is told of it next that passes check.
        static TeamInfo TeamTold(OtherPlayer other, Func<TeamInfo, bool> check)
        {
            while (true)
            {
                TeamInfo team = other.WaitFor<Ans_GetPlayerTeamInfo>(SToCEventCode.TeamInfo).teamInfo;
                if (check(team)) return team;
            }
        }

        static TeamMemberInfo Member(TeamInfo team, int playerID)
        {
            return team == null ? null : team.members.Find(m => m.playerID == playerID);
        }

        [Fact]
        public void TeamInvitesShipChangesKicksAndTheGatheredBattleReachEveryMember()
        {
            MenuScene menu = BattleScene.OpenMenu("Captain", ShipOperateType.Button, p => p.AddShip(2, "Seawind", 1, GameServerHost.Now()));
            int me = Wars_Values.p_data.id;
            BattleStartPanel start = menu.Battle.Start;
            Dictionary<int, WarsMissionCfg> missions = CfgMgr.Instance.GetUniqueDic<WarsMissionCfg>(CfgType.WarsMission);
            using (var leader = OtherPlayer.LogIn("Leader"))
            using (var third = OtherPlayer.LogIn("Third"))
            {
                // The leader invites the player, then a third player: every member hears the team.
                leader.Send(CToSEventCode.InviteJoinTeam, new Req_InviteJoinTeam { playerID = me });
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.teamInfo != null));
                TeamInfo team = Wars_Values.p_data.teamInfo;
                Assert.Equal(leader.Account.PlayerID, team.members.Find(m => m.memberID == 0).playerID);
                Assert.Equal(Wars_Values.p_data.p_ships[0].shipClass, Member(team, me).shipClass);
                leader.Send(CToSEventCode.InviteJoinTeam, new Req_InviteJoinTeam { playerID = third.Account.PlayerID });
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.teamInfo.members.Count == 3));
                Assert.Equal(3, third.WaitFor<Ans_GetPlayerTeamInfo>(SToCEventCode.TeamInfo).teamInfo.members.Count);

                // The player picks the ship of the second dock: the leader sees the new class.
                MenuScene.Tap(menu.MainMenu.ShipButtons[1].gameObject);
                Assert.Equal(2, Member(TeamTold(leader, t => Member(t, me).shipClass == 2), me).shipClass);

                // The leader kicks the third player: the team is gone for that player.
                leader.Send(CToSEventCode.KickTeamMember, new Req_KickTeamMember { targetMemberID = Member(Wars_Values.p_data.teamInfo, third.Account.PlayerID).memberID });
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.teamInfo.members.Count == 2));
                Assert.Empty(TeamTold(third, t => t.members.Count == 0).members);

                // The leader gathers for mission 1: the player gets the gather tips, answers the call
                // (status 1, at the battle start) and is taken to the battle start panel of mission 1,
                // masked (only the leader changes the battle), with the prepare button.
                leader.Send(CToSEventCode.GatherAllTeamMember, new Req_GatherAllTeamMember { battleType = 1, nationID = 0, missionID = 1 });
                Assert.True(Engine.PumpUntil(() => start.gameObject.activeSelf));
                Assert.Contains(Wars_Values.stringsDic[10041], ShownErrors());
                Assert.False(menu.MainMenu.gameObject.activeSelf);
                Assert.Equal(missions[1].Name, start.CurSelectBattleName);
                Assert.True(start.m_BattleMaskObj.activeSelf);
                Assert.Equal(1, Member(TeamTold(leader, t => Member(t, me).status != 0), me).status);
                Assert.True(start.m_PrepareBtn.activeSelf);

                // The leader changes to mission 3: the player's panel follows.
                leader.Send(CToSEventCode.ChangeBattle, new Req_ChangeBattle { battleType = 1, nationID = 1, missionID = 3 });
                Assert.True(Engine.PumpUntil(() => start.CurSelectBattleName == missions[3].Name));

                // The player gets ready, the leader starts: both enter the battle.
                MenuScene.Tap(start.m_PrepareBtn);
                BattleScene.ConfirmBox();
                Assert.Equal(3, Member(TeamTold(leader, t => Member(t, me).status == 3), me).status);
                leader.Send(CToSEventCode.EnterBattle, new Req_EnterBattle { battleType = 1, dockID = 0, nationID = 1, missionID = 3 });
                Assert.Equal(3, leader.WaitFor<Ans_StartBattle>(SToCEventCode.StartBattle).missionID);
                Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == BattleScene.SceneName));
                Assert.Same(GameWorld.Host.BattleOf(leader.State), GameWorld.Host.BattleOf(Me()));
                Assert.Equal(3, Wars_Values.CombatData.MissionID);

                // The leader kicks the player: the team is gone for the player.
                leader.Send(CToSEventCode.KickTeamMember, new Req_KickTeamMember { targetMemberID = Member(Wars_Values.p_data.teamInfo, me).memberID });
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.teamInfo == null));
            }
        }

        [Fact]
        public void TheGatheredLeadersDifficultyTabTellsTheMembersTheMissionItSelects()
        {
            MenuScene menu = BattleScene.OpenMenu("Captain", ShipOperateType.Button, p =>
            {
                p.Level = 3;
                p.CompletedMissionIDs.AddRange(new[] { 1, 3 });
            });
            BattleStartPanel start = menu.Battle.Start;
            Dictionary<int, WarsMissionCfg> missions = CfgMgr.Instance.GetUniqueDic<WarsMissionCfg>(CfgType.WarsMission);
            using (var mate = OtherPlayer.LogIn("Mate"))
            {
                // The player invites a mate (as the panel's invite box sends it) and leads the team.
                NetManager.Send(new Req_InviteJoinTeam { playerID = mate.Account.PlayerID }, CToSEventCode.InviteJoinTeam);
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.teamInfo != null && Wars_Values.p_data.teamInfo.members.Count == 2));
                BattleScene.OpenBattleStart(menu, true);
                Assert.Equal(missions[3].Name, start.CurSelectBattleName);
                MenuScene.Tap(start.m_GatherBtn);
                BattleScene.ConfirmBox();
                Assert.Equal(3, mate.WaitFor<Ans_GatherAllTeamMember>(SToCEventCode.GatherAllTeamMember).missionID);

                // The hard tab selects its last open mission, and the mate is told that one.
                MenuScene.Tap(start.m_EMengBtn);
                Assert.Equal(missions[4].Name, start.CurSelectBattleName);
                Assert.Equal(4, mate.WaitFor<Ans_ChangeBattle>(SToCEventCode.ChangeBattle).missionID);
            }
        }

        [Fact]
        public void EnteringWaitsWithACountdownCancelLeavesAndTheStartTakesThePlayerToTheBattle()
        {
            MenuScene menu = BattleScene.OpenMenu();
            BattleMenu panels = menu.Battle;
            PlayerState me = Me();
            int silver = me.NormalMoney;

            // Alone in the PVP queue: the menu waits, the wait panel counting up from 0.
            BattleScene.OpenBattleStart(menu, false);
            MenuScene.Tap(panels.Start.m_StartBattleBtn);
            Assert.True(Engine.PumpUntil(() => panels.Wait.gameObject.activeSelf));
            Assert.False(panels.Start.gameObject.activeSelf);
            Assert.True(menu.MainMenu.gameObject.activeSelf);
            Assert.False(menu.MainMenu.BattleButtonObj.transform.parent.gameObject.activeSelf);
            Assert.Equal("01:00", panels.Wait.m_PredictTimeText.text);
            Assert.Equal(panels.Start.CurSelectBattleName, panels.Wait.m_BattleNameText.text);
            Engine.PumpFor(3.05f, 0.05f);
            Assert.Equal("0" + Wars_Values.stringsDic[609] + "3" + Wars_Values.stringsDic[610], panels.Wait.m_HasWaitTimeText.text);

            // Cancelling is locked for the first 30 s (GlobalSettingCfg 2): a tap sends nothing.
            MenuScene.Tap(panels.Wait.m_CancelBtnImage.gameObject);
            Engine.PumpFor(0.5f);
            Assert.NotNull(GameWorld.Host.BattleOf(me));
            Assert.Same(panels.CancelGray, panels.Wait.m_CancelBtnImage.sprite);
            Engine.PumpFor(27f);
            Assert.Same(panels.CancelNormal, panels.Wait.m_CancelBtnImage.sprite);
            Assert.Equal(Wars_Values.stringsDic[102], panels.Wait.m_CancelText.text);
            MenuScene.Tap(panels.Wait.m_CancelBtnImage.gameObject);
            Assert.True(Engine.PumpUntil(() => !panels.Wait.gameObject.activeSelf));
            Assert.Null(GameWorld.Host.BattleOf(me));
            Assert.False(Wars_Values.p_data.IsShowingPvpWaitTime);
            Assert.True(menu.MainMenu.BattleButtonObj.transform.parent.gameObject.activeSelf);
            Assert.False(MessageBox.ins.m_RootObj.activeSelf);

            // Waiting again; another player's side starts the battle, which takes the player to its scene.
            MenuScene.Tap(menu.MainMenu.BattleButtonObj);
            FramePump.Tick(1f / 60f);
            MenuScene.Tap(panels.ModeSelect.m_PvpBtn);
            MenuScene.Tap(panels.Start.m_StartBattleBtn);
            Assert.True(Engine.PumpUntil(() => panels.Wait.gameObject.activeSelf));
            using (var other = OtherPlayer.LogIn("Rival"))
            {
                other.Send(CToSEventCode.EnterBattle, new Req_EnterBattle { battleType = (int)DataType.BattleType.PVP, dockID = 0 });
                Assert.Equal(0, other.WaitFor<Ans_EnterBattle>(SToCEventCode.EnterBattle).waitTime);
                Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == BattleScene.SceneName));
                BattleState battle = GameWorld.Host.BattleOf(me);
                Assert.Equal(battle.BattleID, ReceiveDataHandler.currentBattleID);
                Assert.Equal((int)DataType.BattleType.PVP, ReceiveDataHandler.battleStartInfoDic[battle.BattleID].battleType);
                Assert.Equal(battle.BattleID, Wars_Values.CombatData.battleID);
                Assert.Equal((int)DataType.BattleType.PVP, Wars_Values.CombatData.battleType);
                Assert.Equal(battle.BattleSceneID, Wars_Values.CombatData.BattleSceneID);
                Assert.Equal(battle.ConditionID, Wars_Values.CombatData.Condition);
                Assert.Equal(silver - CfgMgr.Instance.GetFromUniqueDic<WarsBattleCfg>(CfgType.WarsBattle, 2).TipNormalMoney, me.NormalMoney);
            }
        }

        [Fact]
        public void TheBattleSceneLoadsItsSettingsAndConditionsAndMakesEveryShipFromItsBattleInfo()
        {
            BattleScene battle = BattleScene.EnterMission(1);
            PlayerState me = Me();
            BattleState state = GameWorld.Host.BattleOf(me);

            // The battle's settings (WarsBattleCfg 1) and the stage condition (MissionData's first).
            WarsBattleCfg settings = CfgMgr.Instance.GetFromUniqueDic<WarsBattleCfg>(CfgType.WarsBattle, 1);
            Assert.Equal(settings.AutoAim, battle.Weapons.AutoAim.activeSelf);
            Assert.Equal(settings.WeaponReloadRate, Wars_ShipLocalValue.WEAPON_RELOAD_RATE);
            Assert.False(Wars_ShipLocalValue.BUFF_SHIP_PERFORMANCE);
            Wars_MissionData.STAGECONDITIONS condition = Wars_Values.missionData.conditions[state.ConditionID];
            Assert.Equal(condition.nearFog, RenderSettings.fogStartDistance);
            Assert.Equal(condition.farFog, RenderSettings.fogEndDistance);
            Assert.NotNull(RenderSettings.skybox);
            Assert.NotNull(GameObject.Find(condition.seaLight + "(Clone)"));

            // BattleReady was answered with every ship; each was made and confirmed.
            BattleSeat mySeat = state.SeatOf(me);
            Assert.True(mySeat.Ready);
            Assert.True(Engine.PumpUntil(() => mySeat.Received.Count == state.Seats.Count));
            Assert.Equal(state.Seats.Select(s => s.SeatID).OrderBy(id => id), mySeat.Received.OrderBy(id => id));
            Assert.Equal(state.Seats.Count, battle.SceneManage.playerObj.Count);
            Assert.Equal(3, state.Seats.Count);

            // The player's ship: its armour, guns and displacement as the player fitted it.
            Wars_ShipLocalValue ship = NFLSceneManager.player;
            ShipState fitted = me.Ship(Wars_Values.p_data.GetDockSelected());
            Assert.Same(battle.SceneManage.playerObj[mySeat.SeatID], ship);
            Assert.Equal(fitted.ArmorDeck, ship.deckArmor);
            Assert.Equal(fitted.ArmorBelt, ship.beltArmor);
            for (int i = 0; i < fitted.Guns.Length; i++)
            {
                if (fitted.Guns[i] < 0) Assert.Null(ship.gunMounted[i]);
                else
                {
                    Assert.Same(Wars_Values.GunInfo(fitted.Guns[i]), ship.gunMounted[i].gunData);
                    Assert.Equal(fitted.BulletsA[i], ship.gunMounted[i].bullets[0]);
                }
            }
            Assert.Equal(me.Displacement(fitted), ship.displacement);
            Assert.Equal(ship.shipData.maxHp, ship.hp);
            Assert.Equal("100%", battle.Armor.HPtext.text);
            Assert.Equal(ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].shipName, fitted.Name);

            // The mission's computer ships: their captains' names, team and AI level (WarsMissionAICfg).
            List<WarsMissionAICfg> ais = CfgMgr.Instance.GetFromMultipleDic<WarsMissionAICfg>(CfgType.WarsMissionAI, 1).FindAll(a => a.StageID == 0);
            foreach (BattleSeat seat in state.Seats.Where(s => s.Player == null))
            {
                Wars_ShipLocalValue ai = battle.SceneManage.playerObj[seat.SeatID];
                Assert.Equal(Wars_Values.npcNameDic[int.Parse(seat.Info.playerName)], ai.name);
                Assert.Equal(1, ai.playerTeam);
                Assert.Equal(ais.Find(a => a.MissionAIID == ai.playerID).AiLevel, ai.GetComponentInChildren<Wars_AIObject>().aiLevel);
                Assert.Equal(new Vector3(seat.Info.syncInfo.positionInfo.posX, 0f, seat.Info.syncInfo.positionInfo.posZ), ai.transform.position);
                Assert.True(ai.gameObject.activeSelf);
            }
            // The enemies are the player's lockable targets.
            Assert.Equal(2, TargetingSystem.GetEnimyPlayerTargetList(ship.playerTeam).Count);
        }

        [Fact]
        public void AnEntryTheServerRefusesClosesTheWaitingBoxAndStaysInTheMenu()
        {
            MenuScene menu = BattleScene.OpenMenu();
            // The silver is spent elsewhere after the menu knew it: the client's check passes.
            Me().NormalMoney = 0;
            BattleScene.OpenBattleStart(menu, false);
            MenuScene.Tap(menu.Battle.Start.m_StartBattleBtn);
            Assert.True(MessageBox.ins.m_RootObj.activeSelf);
            Assert.True(Engine.PumpUntil(() => !MessageBox.ins.m_RootObj.activeSelf, 1f / 60f, 3));
            Engine.PumpFor(1f);
            Assert.False(MessageBox.ins.m_RootObj.activeSelf);
            Assert.False(menu.Battle.Wait.gameObject.activeSelf);
            Assert.True(menu.Battle.Start.gameObject.activeSelf);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void SyncSendsThePlayersChangesAtMostEveryFifthOfASecondAndMovesTheShipAnotherPlayerSyncs()
        {
            using (var other = OtherPlayer.LogIn("Rival"))
            {
                BattleScene battle = BattleScene.EnterPvp(other);
                Wars_ShipLocalValue mine = NFLSceneManager.player;
                // Another player's ship turned the sync on: the scene made its list of ships to sync.
                Assert.True(battle.SceneManage._needSync);
                Assert.Contains(mine, battle.SceneManage.syncShips);

                // Nothing changes: nothing is sent.
                Engine.PumpFor(0.5f, 1f / 60f);
                other.TakeAll<Ans_SyncPlayerInfo>(SToCEventCode.REQ_SYNC_PLAYER_INFO_RLT);
                Engine.PumpFor(1f, 1f / 60f);
                Assert.Empty(other.TakeAll<Ans_SyncPlayerInfo>(SToCEventCode.REQ_SYNC_PLAYER_INFO_RLT));

                // The speed changes every frame for a second: the other player hears it at most
                // once in every fifth of a second, and once more for the last change.
                for (int frame = 0; frame < 60; frame++)
                {
                    battle.Speed.m_SpeedSlider.value = 0.1f + frame * 0.005f;
                    FramePump.Tick(1f / 60f);
                }
                Engine.PumpFor(0.5f, 0.02f);
                List<Ans_SyncPlayerInfo> heard = other.TakeAll<Ans_SyncPlayerInfo>(SToCEventCode.REQ_SYNC_PLAYER_INFO_RLT);
                Assert.InRange(heard.Count, 4, 6);
                Assert.All(heard, h => Assert.Equal(mine.seatID, h.syncSeatID));
                for (int i = 1; i < heard.Count; i++) Assert.True(heard[i].syncInfo.controlInfo.speed < heard[i - 1].syncInfo.controlInfo.speed);

                // The other player's ship, told where it is and how it is steered, goes there.
                Wars_ShipLocalValue theirs = battle.SceneManage.playerObj[other.SeatID];
                other.Send(CToSEventCode.HANDLE_SYNC_PLAYER_INFO, new Req_SyncPlayerInfo
                {
                    syncSeatID = other.SeatID,
                    syncInfo = new SyncInfo
                    {
                        positionInfo = new PositionInfo { posX = 100f, posY = 0f, posZ = 300f, rotY = 90f },
                        controlInfo = new ControlInfo { speed = 0.7f, turn = 0.3f, focus = 45f, shootDis = 500f }
                    }
                });
                // The stand-in's physics is state only: a ship's manager steps while its body moves
                // or sits at the origin, where the first side's first ship starts.
                Assert.True(Engine.PumpUntil(() => theirs.transform.position.x == 100f));
                Assert.Equal(300f, theirs.transform.position.z);
                Assert.Equal(90f, theirs.transform.eulerAngles.y, 3);
                Assert.Equal(0.7f, theirs.objectSpeed);
                Assert.Equal(0.3f, theirs.turnAngle);
            }
        }

        [Fact]
        public void SpeedButtonsAndSliderSetTheShipsSpeedAndTurnWhichItsManagerFollowsAndACollisionIsAnswered()
        {
            BattleScene battle = BattleScene.EnterMission(1);
            Wars_ShipLocalValue ship = NFLSceneManager.player;
            Wars_ShipManager manager = ship.shipManager;
            GameObject[] buttons = battle.SpeedButtons.m_SpeedBtns;
            // In button mode the ship starts full ahead, the slider at its top.
            Assert.True(battle.SpeedButtons.gameObject.activeSelf);
            Assert.False(battle.SteeringCircle.gameObject.activeSelf);
            Assert.Equal(1f, ship.objectSpeed);
            Assert.Equal(0f, battle.Speed.m_SpeedSlider.value);

            // The engine speeds up toward full ahead over the frames (the forward bar with it).
            float power = manager.GetEnginePower();
            Engine.PumpFor(1f, 0.02f);
            Assert.True(manager.GetEnginePower() > power && manager.GetEnginePower() <= 1f);
            Assert.Equal(manager.GetEnginePower() * 190.5f, battle.Speed.m_UpSpeedBarTrans.sizeDelta.y, 2);

            // A held slow-down button takes 0.02 off at once and again every 0.1 s until left.
            BattleScene.PointerEnter(buttons[7]);
            Assert.Equal(0.98f, ship.objectSpeed, 4);
            Engine.PumpFor(0.35f, 0.02f);
            BattleScene.PointerExit(buttons[7]);
            float slowed = ship.objectSpeed;
            Assert.InRange(slowed, 0.899f, 0.921f);
            Engine.PumpFor(0.3f, 0.02f);
            Assert.Equal(slowed, ship.objectSpeed);
            Assert.Equal((1f - slowed) * 0.6f, battle.Speed.m_SpeedSlider.value, 4);

            // The turn buttons step the rudder by halves; the ship's helm eases after it.
            BattleScene.Press(buttons[2]);
            Assert.Equal(0.5f, ship.turnAngle);
            BattleScene.Press(buttons[5]);
            Assert.Equal(1f, ship.turnAngle);
            BattleScene.Press(buttons[0]);
            Assert.Equal(0.5f, ship.turnAngle);
            Engine.PumpFor(1f, 0.02f);
            float helm = ship.trueTurn;
            Assert.InRange(helm, 0.001f, 0.5f);
            Engine.PumpFor(1f, 0.02f);
            Assert.InRange(ship.trueTurn, helm + 0.001f, 0.5f);
            // The rudder needle follows the helm by steps of 0.01 (37 degrees a whole turn).
            Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(-ship.trueTurn * 37f, battle.Turning.Indicator.transform.eulerAngles.z)), 0f, 0.38f);
            Assert.True(battle.Turning.Indicator.transform.eulerAngles.z > 180f);

            // The slider below its stop point means astern: the engine slows toward it.
            battle.Speed.m_SpeedSlider.value = 0.8f;
            Assert.Equal(-0.5f, ship.objectSpeed, 4);
            power = manager.GetEnginePower();
            Engine.PumpFor(1f, 0.02f);
            Assert.True(manager.GetEnginePower() < power);

            // A collision with an enemy is reported and answered: both lose hit points, once for
            // the pair in 20 s of server time.
            Wars_ShipLocalValue enemy = TargetingSystem.GetEnimyPlayerTargetList(ship.playerTeam)[0];
            int shipHp = ship.hp, enemyHp = enemy.hp;
            Wars_SceneManage.ShipCollisionDetected(ship, enemy, 0, 1);
            Assert.True(Engine.PumpUntil(() => ship.hp < shipHp));
            Assert.True(Engine.PumpUntil(() => enemy.hp < enemyHp));
            int hitShip = ship.hp, hitEnemy = enemy.hp;
            Assert.Equal((int)(ship.shipData.maxHp * GameServerHost.CollideDamage), shipHp - hitShip);
            Wars_SceneManage.ShipCollisionDetected(enemy, ship, 0, 0);
            Engine.PumpFor(0.5f);
            Assert.Equal(hitShip, ship.hp);
            Engine.PumpFor(20f);
            Wars_SceneManage.ShipCollisionDetected(enemy, ship, 0, 0);
            Assert.True(Engine.PumpUntil(() => ship.hp < hitShip));
            Assert.True(enemy.hp < hitEnemy);
        }

        [Fact]
        public void TheSteeringCircleSetsSpeedAndTurnAndTheSliderMovesItsKnob()
        {
            BattleScene battle = BattleScene.EnterMission(1, ShipOperateType.RockingBar);
            Wars_ShipLocalValue ship = NFLSceneManager.player;
            DragUI circle = battle.SteeringCircle;
            Assert.True(circle.gameObject.activeSelf);
            Assert.False(battle.SpeedButtons.gameObject.activeSelf);
            float r = BattleScene.CircleRadius;

            // The knob at rest in the centre turns the ship neither way.
            FramePump.Tick(1f / 60f);
            Assert.Equal(0f, ship.turnAngle);

            // Half way up the circle: half ahead, straight on; dragged on past its rim to the
            // right: full ahead, turning right by the knob's angle from straight up.
            BattleScene.Drag(circle.gameObject, new Vector2(0f, r / 2f), new Vector2(r / 2f, r / 2f));
            FramePump.Tick(1f / 60f);
            Vector2 knob = circle.m_DragUIRectTrans.anchoredPosition;
            Assert.Equal(r, knob.magnitude, 2);
            Assert.Equal(1f, ship.objectSpeed, 3);
            Assert.Equal(Mathf.Sin(Mathf.Acos(Vector2.Dot(Vector2.up, knob.normalized))), ship.turnAngle, 3);
            Assert.True(ship.turnAngle > 0.4f);
            Assert.Equal(0f, battle.Speed.m_SpeedSlider.value, 4);

            // The slider below its stop point puts the knob straight down: astern.
            battle.Speed.m_SpeedSlider.value = 0.8f;
            FramePump.Tick(1f / 60f);
            Assert.Equal(new Vector2(0f, -r / 2f), circle.m_DragUIRectTrans.anchoredPosition);
            Assert.Equal(-0.5f, ship.objectSpeed, 3);
            Assert.Equal(0f, ship.turnAngle);
            float power = ship.shipManager.GetEnginePower();
            Engine.PumpFor(1f, 0.02f);
            Assert.True(ship.shipManager.GetEnginePower() < power);
        }

        [Fact]
        public void TheCameraFollowsZoomFaceAngleAndAimDistanceWithinTheirLimits()
        {
            BattleScene battle = BattleScene.EnterMission(1);
            BattleCamera camera = battle.Camera;
            Camera cam = camera.cam;
            Wars_ShipLocalValue ship = NFLSceneManager.player;

            BattleCamera.SetZoomValue(1.7f);
            FramePump.Tick(1f / 60f);
            Assert.Equal(1f, camera.zoomValue);
            Assert.Equal(camera.MinFieldOfView, cam.fieldOfView);
            BattleCamera.SetZoomValue(-0.5f);
            FramePump.Tick(1f / 60f);
            Assert.Equal(0f, camera.zoomValue);
            Assert.Equal(camera.MaxFieldOfView, cam.fieldOfView);
            BattleCamera.SetZoomValue(0.5f);
            FramePump.Tick(1f / 60f);
            Assert.Equal((camera.MaxFieldOfView + camera.MinFieldOfView) / 2f, cam.fieldOfView, 3);

            // The face angle wraps into 0..360; the camera and the player's aim turn with it.
            BattleCamera.SetCameraFaceAngle(370f);
            Assert.Equal(10f, BattleCamera.GetCameraFaceAngle(), 3);
            FramePump.Tick(1f / 60f);
            Assert.Equal(10f, cam.transform.eulerAngles.y, 2);
            Assert.Equal(10f, ship.faceAngle, 3);
            BattleCamera.SetCameraFaceAngle(-30f);
            FramePump.Tick(1f / 60f);
            Assert.Equal(330f, ship.faceAngle, 3);
            Assert.Equal(330f, cam.transform.eulerAngles.y, 2);

            // The aim distance stays on the ruler (1 to 50 km); the camera looks down less the
            // farther it aims, and the player's shot distance follows.
            camera.DistanceToCameraAngle(2f);
            FramePump.Tick(1f / 60f);
            Assert.Equal(camera.MaxAimDistance, camera.AimDistance);
            Assert.Equal(camera.MaxAimDistance, ship.shootAngle);
            float farPitch = cam.transform.eulerAngles.x;
            camera.DistanceToCameraAngle(0f);
            FramePump.Tick(1f / 60f);
            Assert.Equal(camera.MinAimDistance, camera.AimDistance);
            Assert.Equal(camera.MinAimDistance, ship.shootAngle);
            Assert.True(cam.transform.eulerAngles.x > farPitch);
        }

        [Fact]
        public void TheBattleDrawsItsRandomNumbersFromTheMissionsTable()
        {
            BattleScene.EnterMission(1);
            float[] table = Wars_Values.missionData.RandomTable;
            int index = 3;
            Assert.Equal(table[3], NFLSceneManager.GetRandomTable(ref index));
            Assert.Equal(4, index);
            // The table wraps at its own length.
            index = table.Length + 1;
            Assert.Equal(table[1], NFLSceneManager.GetRandomTable(ref index));
        }
    }
}
