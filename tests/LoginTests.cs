// Issue 6, login and the step into the game, through the title scene's LoginPanel against the stand-in.
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class LoginTests : IClassFixture<GameWorld>
    {
        [Fact]
        public void AccountLoginSavesPlayerStartsHeartbeatAndGoesToMenu()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2);

            // Web login, then the server list, each answered once.
            List<string> requests;
            lock (GameWorld.Host.WebRequests) requests = GameWorld.Host.WebRequests.ToList();
            Assert.Equal(new[] { "/account/nameLogin", "/server/allVersionServer" }, requests.Where(r => !r.StartsWith("/cdn/") && !r.StartsWith("/verControl/")));
            // Ans_Login reached LoginPanel (through ServerEventMgr): the player's data is saved.
            PlayerData player = Wars_Values.p_data;
            Assert.Equal(account.PlayerID, player.id);
            Assert.Equal("Captain", player.playerName);
            Assert.Equal(2, player.progress);
            Assert.Equal(GameServerHost.ServerID, player.serverID);
            Assert.Equal(account.LoginName, PlayerPrefs.GetString("SYRITRAAcount"));
            Assert.Equal(GameWorld.Host.Port.ToString(), PlayerPrefs.GetString("SYRITRAServerPort"));
            // A progress past name creation goes to the main menu.
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            // The heartbeat runs: the first one goes out 3 s after the login.
            PlayerState onServer = GameWorld.Host.GetPlayer(account.PlayerID);
            Assert.True(Engine.PumpUntil(() => onServer.HeartBeats > 0, 0.1f));
        }
    }
}
