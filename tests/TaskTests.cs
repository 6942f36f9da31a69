// Tasks: the achievement list (TaskManager) and the task window (TasksPanel), on the Menu
// scene (MenuScene, ShipsScene) against the game-server stand-in.
using System.Collections.Generic;
using System.Linq;
using GameServer;
using MsgClass;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TaskTests : IClassFixture<GameWorld>
    {
        /// <summary>WarsAchieveCfg: Basic Training (permanent, package 3003: 2000 silver and two fuel cans) and First Victory, which waits for it.</summary>
        const int BasicTraining = 1, FirstVictory = 2;
        const int FuelCan = 105;

        [Fact]
        public void TheListArrivesAFinishedTaskPaysItsPackageOnceAndAnUnfinishedOneHasNoClaim()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2, FinishedTraining);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            PlayerData data = Wars_Values.p_data;

            // The list: every task of the table, Basic Training finished with its reward waiting.
            Assert.True(Engine.PumpUntil(() => data.m_TaskList.Count > 0 && Task(BasicTraining).AchieveState == AchieveState.CompletedAndNotRewarded));
            Assert.Equal(AchieveState.NotCompleted, Task(FirstVictory).AchieveState);
            Assert.Equal(0, Task(FirstVictory).EventCurrentNum);

            UIManager.ins.SetUIVisible<TasksPanel>("TasksPanel", true);
            TasksPanel tasks = ships.Tasks;
            MenuScene.Tap(tasks.PermanentBtn);
            Assert.True(tasks.PermanentRedPrompt.activeSelf);
            Assert.False(tasks.DailyRedPrompt.activeSelf);
            // First Victory waits for Basic Training's reward: only Basic Training is listed.
            List<Transform> rows = Rows(tasks);
            Assert.Equal(new[] { "Basic Training" }, rows.Select(r => r.Find("Name").GetComponent<Text>().text));
            Assert.True(rows[0].Find("GetBtn").gameObject.activeSelf);

            // A claim the server refuses (it has no reward waiting) closes its waiting box; the task
            // stays claimable.
            AchieveRow row = GameWorld.Host.Achievements(player)[BasicTraining];
            row.status = GameServerHost.AchieveRewarded;
            MenuScene.Tap(rows[0].Find("GetBtn").gameObject);
            Assert.True(MessageBox.ins.m_RootObj.activeSelf);
            Assert.True(Engine.PumpUntil(() => !MessageBox.ins.m_RootObj.activeSelf));
            Assert.Equal(AchieveState.CompletedAndNotRewarded, Task(BasicTraining).AchieveState);
            row.status = GameServerHost.AchieveNotRewarded;

            // Claiming it pays the package and marks it rewarded; First Victory shows, not claimable.
            MenuScene.Tap(rows[0].Find("GetBtn").gameObject);
            Assert.True(Engine.PumpUntil(() => Task(BasicTraining).AchieveState == AchieveState.Rewarded && !MessageBox.ins.m_RootObj.activeSelf));
            Assert.Equal(PlayerState.StartingNormalMoney + 2000, player.NormalMoney);
            Assert.Contains(player.Goods, g => g.goodsID == FuelCan && g.goodsNum == 2);
            Assert.Equal(GameServerHost.AchieveRewarded, GameWorld.Host.Achievements(player)[BasicTraining].status);
            rows = Rows(tasks);
            Assert.Equal(new[] { "Basic Training", "First Victory" }, rows.Select(r => r.Find("Name").GetComponent<Text>().text));
            Assert.True(rows[0].Find("Rewarded").gameObject.activeSelf);
            Assert.False(rows[0].Find("GetBtn").gameObject.activeSelf);
            Assert.False(rows[1].Find("GetBtn").gameObject.activeSelf);
            Assert.Equal("0/1", rows[1].Find("Progress").GetComponent<Text>().text);
            Assert.False(tasks.PermanentRedPrompt.activeSelf);
        }

        [Fact]
        public void TheTaskMarkerWaitsForLevelFiveAndShowsWhenABattleRaisesTheLevel()
        {
            GameWorld.LogIn("Captain", 2, p => { p.Level = 4; FinishedTraining(p); });
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.m_TaskList.Count > 0 && Task(BasicTraining).AchieveState == AchieveState.CompletedAndNotRewarded));
            Assert.False(ships.TaskManager.RedPrompt.activeSelf);

            // A battle's settlement, as the result panel applies it, brings level 5.
            Singleton<CommonFunc>.Instance.DealBattleResultSettleInfo(new SettleInfo { playerLevel = 5, nationLevel = 1 }, 2, 0, 0);
            Assert.Equal(5, Wars_Values.p_data.p_level);
            Assert.True(ships.TaskManager.RedPrompt.activeSelf);
        }

        // Basic Training done, its reward waiting.
        static void FinishedTraining(PlayerState player)
        {
            AchieveRow row = GameWorld.Host.Achievements(player)[BasicTraining];
            row.counter = row.count;
            row.status = GameServerHost.AchieveNotRewarded;
        }

        static Task Task(int id)
        {
            return Wars_Values.p_data.m_TaskList.Find(t => t.Id == id);
        }

        // The shown rows of the task window, in order.
        static List<Transform> Rows(TasksPanel tasks)
        {
            Transform list = tasks.TaskItemPrototype.transform.parent;
            var rows = new List<Transform>();
            foreach (Transform child in list)
                if (child.gameObject != tasks.TaskItemPrototype && child.gameObject.activeSelf) rows.Add(child);
            return rows;
        }
    }
}
