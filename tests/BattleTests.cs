// Issue 9, the battle's first part, through the real classes against the game-server stand-in:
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
        public void BattleChoiceListsTheServersBattlesAndRefusesWhatFuelOrLevelCannotEnter()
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
            using (var other = new OtherPlayer("Rival"))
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
    }
}
