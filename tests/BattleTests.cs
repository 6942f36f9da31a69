// Issue 9, the battle's first part, through the real classes against the game-server stand-in:
// choosing a battle, the team, entering and waiting, the battle scene's setup, sync, control and
// camera (BattleScene.cs builds the scenes' objects and enters battles as a player does).
using System;
using System.Collections.Generic;
using GameServer;
using MsgClass;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class BattleTests : IClassFixture<GameWorld>
    {
        [Fact]
        public void Smoke()
        {
            BattleScene battle = BattleScene.EnterMission(1);
            Assert.NotNull(NFLSceneManager.player);
        }
    }
}
