// The battle's second part, its outcome, through the real classes against the game-server
// stand-in: the capture point, the team scores and statistics, the end with its results in the
// menu, the mission's next stage, and leaving (BattleScene.Outcome.cs builds the panels). The
// stand-in's battle clock is the engine's (GameWorld), so battle time passes as frames are pumped.
using System.Linq;
using GameServer;
using MsgClass;
using NorneDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class BattleOutcomeTests : IClassFixture<GameWorld>
    {
        static PlayerState Me()
        {
            return GameWorld.Host.GetPlayer(Wars_Values.p_data.id);
        }

        [Fact]
        public void StayingInThePointCapturesItLeavingLosesItAndTheOccupyPanelShowsIt()
        {
            using (var other = OtherPlayer.LogIn("Rival"))
            {
                BattleScene battle = BattleScene.EnterPvp(other, (int)DataType.BattleType.OCCUPY);
                BattleState state = GameWorld.Host.BattleOf(Me());
                WarsCapturePointCfg point = CfgMgr.Instance.GetFromUniqueDic<WarsCapturePointCfg>(CfgType.WarsCapturePoint, state.BattleSceneID);
                Assert.True(battle.Occupy.gameObject.activeSelf);

                // The rival sails away from the point, the player's ship onto it: the player's
                // team takes it, the bar filling.
                other.Send(CToSEventCode.HANDLE_SYNC_PLAYER_INFO, new Req_SyncPlayerInfo
                {
                    syncSeatID = other.SeatID,
                    syncInfo = new SyncInfo { positionInfo = new PositionInfo { posZ = -2f * point.Radius }, controlInfo = new ControlInfo() }
                });
                int team = NFLSceneManager.player.playerTeam;
                NFLSceneManager.player.transform.position = Vector3.zero;
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.occupyPvpInfo != null && Wars_Values.p_data.occupyPvpInfo.timeFlag == 1));
                Assert.Equal(team, Wars_Values.p_data.occupyPvpInfo.holdTeam);
                Assert.Equal(Wars_Values.stringsDic[693], battle.Occupy.m_TipsText.text);
                Engine.PumpFor(point.CaptureTime / 2f);
                float half = battle.Occupy.Slider_Image.fillAmount;
                Assert.InRange(half, 0.4f, 0.6f);

                // Out of its radius the point is lost, LoseTime for the whole bar.
                NFLSceneManager.player.transform.position = new Vector3(0f, 0f, -2f * point.Radius);
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.occupyPvpInfo.timeFlag == 2));
                Engine.PumpFor(point.LoseTime / 3f);
                Assert.InRange(battle.Occupy.Slider_Image.fillAmount, 0.05f, half - 0.25f);
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.occupyPvpInfo.holdTeam == -1));
                Assert.Equal(string.Empty, battle.Occupy.m_TipsText.text);

                // Back in for the whole capture time: the point is taken and the battle won.
                NFLSceneManager.player.transform.position = Vector3.zero;
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.occupyPvpInfo.holdTeam == team));
                Engine.PumpFor(point.CaptureTime * 0.9f);
                Assert.Empty(ReceiveDataHandler.battleResultQueue);
                Assert.True(Engine.PumpUntil(() => ReceiveDataHandler.battleResultQueue.Count == 1));
                Assert.Equal(team, ReceiveDataHandler.battleResultQueue.Peek().winTeam);
                Assert.Equal(team, other.WaitFor<Ans_BattleOver>(SToCEventCode.REQ_BATTLE_OVER_RLT).winTeam);
            }
        }

        [Fact]
        public void TeamScoresRefreshAndTheStatisticsListEveryPlayer()
        {
            using (var other = OtherPlayer.LogIn("Rival"))
            {
                BattleScene battle = BattleScene.EnterPvp(other, (int)DataType.BattleType.TEAM);
                Assert.Equal(Wars_Values.stringsDic[2169] + "30", battle.Scores.m_GoalText.text);

                // Each team has everyone on the statistics, own team on the left.
                MenuScene.Tap(battle.StatisticsButton);
                Assert.True(battle.Statistics.gameObject.activeSelf);
                BattleStatisticsItem row = battle.Statistics.m_GridTrans.GetChild(0).GetComponent<BattleStatisticsItem>();
                Assert.Equal(1, battle.Statistics.m_GridTrans.childCount);
                Assert.Equal(Wars_Values.p_data.playerName, row.m_LeftPlayerName.text);
                Assert.Equal("Rival", row.m_RightPlayerName.text);
                Assert.Equal("0", row.m_RightKill.text);
                Assert.Equal("1." + Singleton<CommonFunc>.Instance.GetWinConditionStr(CfgMgr.Instance.GetFromUniqueDic<WarsWinConditionCfg>(CfgType.WarsWinCondition, 8)),
                    battle.Statistics.m_ConditionTextList[0].text);
                MenuScene.Tap(battle.Statistics.m_OtherClickBK);
                Assert.False(battle.Statistics.gameObject.activeSelf);

                // The rival rams the player's ship more often than it takes to sink both: a point
                // for each team.
                int mine = NFLSceneManager.player.seatID;
                for (int i = 0; i < 2f / GameServerHost.CollideDamage; i++)
                    other.Send(CToSEventCode.HANDLE_SHIP_COLLISION, new Req_Collide { shooterSeatID = other.SeatID, targetSeatID = mine });
                Assert.True(Engine.PumpUntil(() => battle.Scores.m_OtherTeamScoreText.text == "1"));
                Assert.Equal("1", battle.Scores.m_SelfTeamScoreText.text);
            }
        }

        [Fact]
        public void AMissionStageWonOffersTheNextAndTheEndShowsTheResultsBackInTheMenu()
        {
            MenuScene menu = BattleScene.OpenMenu("Captain", ShipOperateType.Button, p => p.Exp = 390);
            BattleScene battle = BattleScene.Enter(menu, () =>
            {
                BattleScene.OpenBattleStart(menu, true);
                BattleScene.PickMission(menu, 1);
                MenuScene.Tap(menu.Battle.Start.m_StartBattleBtn);
                BattleScene.ConfirmBox();
            });
            BattleState state = GameWorld.Host.BattleOf(Me());

            // Surviving the first stage offers the next; taking it brings its computer ship.
            Assert.True(Engine.PumpUntil(() => MessageBox.ins.m_RootObj.activeSelf, 1f, 30));
            Assert.Equal(Wars_Values.stringsDic[1125], MessageBox.ins.m_ContentText.text);
            Assert.True(Wars_Values.CombatData.battleType == 1 && battle.SceneManage.playerObj.Count == 3);
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);
            Assert.True(Engine.PumpUntil(() => battle.SceneManage.playerObj.Count == 4));
            Assert.Equal(1, state.Stage);

            // Surviving it too wins the mission: the victory tips, then the menu with the results.
            Assert.True(Engine.PumpUntil(() => ReceiveDataHandler.battleResultQueue.Count == 1, 1f, 30));
            Assert.False(battle.ResultTips.m_SuccessObj.activeSelf);
            Assert.True(Engine.PumpUntil(() => battle.ResultTips.m_SuccessObj.activeSelf));
            Assert.False(battle.ResultTips.m_FailObj.activeSelf);
            Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == "Menu"));
            menu = MenuScene.Build();
            BattleResultPanel result = menu.UIRoot.GetComponentInChildren<BattleResultPanel>(true);
            Assert.True(Engine.PumpUntil(() => result.gameObject.activeSelf));
            Assert.True(result.m_WinObj.activeSelf);
            Assert.Empty(ReceiveDataHandler.battleResultQueue);

            // Each player of the battle: the player on the left, the three computer ships right.
            ResultMemberItem[] rows = result.m_GridTrans.GetComponentsInChildren<ResultMemberItem>(true);
            Assert.Equal(3, rows.Length);
            Assert.Equal(Singleton<CommonFunc>.Instance.GetShortName(Wars_Values.p_data.playerName), rows[0].m_LeftPlayerName.text);
            Assert.True(rows[0].m_CurPlayerSelectBK.activeSelf);
            Assert.Equal("--", rows[0].m_LeftScore.text);
            Assert.False(rows[1].m_LeftObj.activeSelf);
            Assert.All(rows, r => Assert.True(r.m_RightObj.activeSelf));

            // 100 experience at 390 of level 1's 400: level 2, shown by the level-up panel; the
            // mission is done and its drops are in the inventory.
            Assert.Equal(2, Wars_Values.p_data.p_level);
            Assert.Equal(90, Wars_Values.p_data.p_exp);
            Assert.True(result.m_LvUpPanel.gameObject.activeSelf);
            Assert.True(result.m_LvUpPanel.Single_Num.activeSelf);
            Assert.Equal(2, Me().Level);
            Assert.Contains(1, Me().CompletedMissionIDs);
            Assert.Equal(2, Me().Goods.Find(g => g.goodsID == 101).goodsNum);
        }

        [Fact]
        public void TheSettingsLeaveButtonLeavesTheBattleForTheMenu()
        {
            BattleScene battle = BattleScene.EnterMission(1);
            MenuScene.Tap(battle.ExitButton);
            Assert.True(battle.Settings.gameObject.activeSelf);
            MenuScene.Tap(battle.Settings.m_LeaveBtn);
            Assert.True(MessageBox.ins.m_RootObj.activeSelf);
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);
            Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == "Menu"));
            Assert.Null(GameWorld.Host.BattleOf(Me()));
            Assert.Empty(ReceiveDataHandler.battleResultQueue);
        }
    }
}
