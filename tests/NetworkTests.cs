// The network layer (001_MsgClass) against the game-server stand-in on loopback.
using System;
using System.Collections.Generic;
using GameServer;
using MsgClass;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit creates a new instance of this class for each test, so every test gets its own server
    /// from the constructor and has it torn down by Dispose.
    /// </summary>
    public class NetworkTests : IDisposable
    {
        /// <summary>
        /// This host is owned by one test instance. The constructor starts it and Dispose stops it.
        /// </summary>
        readonly GameServerHost _server = new GameServerHost();

        public NetworkTests()
        {
            // Connect reads the listening port back from _server.Port, so the argument given here
            // is never used as the address to dial.
            _server.Start(0);
            // The key is issued for player 7 with the same text as loginInfo.key and the key
            // LoginRequest passes. A request with any other key is refused, as
            // RefusedLoginReachesErrorListener shows with an empty key.
            _server.IssueKey(7, "cert-key");
            // NetManager.loginInfo is static and shared by every test, so it is reset here before
            // each one. PushedCertificateReplacesLoginKey relies on it starting as "cert-key".
            NetManager.loginInfo = new WebLoginInfo
            {
                key = "cert-key",
                userInfo = new WebLoginInfo.WebUserInfo { PlatType = "1" },
                playerInfo = new WebLoginInfo.WebPlayerInfo { PlayerID = "7", UserID = "3", Identity = "0" }
            };
        }

        public void Dispose()
        {
            // NetManager is static and outlives this instance, so it is disconnected before the
            // server stops. The short pump then lets engine frames run after the close.
            NetManager.Disconnect();
            _server.Stop();
            Engine.PumpFor(0.2f);
        }

        void Connect()
        {
            bool connected = false;
            // The connect callback only raises a flag. The pumped frames give it the chance to
            // run, and the assertion fails with its message if it never does.
            NetManager.ConnectAsync("127.0.0.1", _server.Port, socket => connected = true, null);
            Assert.True(Engine.PumpUntil(() => connected), "connect callback did not run");
        }

        static Req_Login LoginRequest(string key)
        {
            // userID 3 and playerID 7 match the playerInfo set in the constructor.
            return new Req_Login { userID = 3, playerID = 7, certStr = key, expireTime = 0 };
        }

        [Fact]
        public void LoginAnswerReachesListenerWithStoredPlayer()
        {
            PlayerState player = _server.GetPlayer(7);
            player.Name = "Captain";
            player.Progress = 2;
            Ans_Login answer = null;
            // The delegate is kept in a local so the same instance can be removed in finally.
            // Without that it would stay registered on the static NetManager.
            SessionCallBack onLogin = sd => answer = sd.getData<Ans_Login>();
            NetManager.AddListener(SToCEventCode.C_Login, onLogin);
            try
            {
                Connect();
                NetManager.Send(LoginRequest("cert-key"), CToSEventCode.S_Login);
                // The listener runs during pumped frames, so the answer is polled for rather than
                // read right after Send.
                Assert.True(Engine.PumpUntil(() => answer != null));
                Assert.Equal("Captain", answer.playerName);
                Assert.Equal(2, answer.progress);
            }
            finally
            {
                NetManager.RemoveListener(SToCEventCode.C_Login, onLogin);
            }
        }

        [Fact]
        public void RefusedLoginReachesErrorListener()
        {
            // Zero stands for "no refusal yet". The wait below only ends because
            // GameServerHost.ErrorInvalidCert is nonzero.
            int errorCode = 0;
            SessionCallBack onError = sd => errorCode = sd.getData<ErrorMes>().errorCode;
            NetManager.AddErrorListener(SToCEventCode.C_Login, onError);
            try
            {
                Connect();
                NetManager.Send(LoginRequest(""), CToSEventCode.S_Login);
                Assert.True(Engine.PumpUntil(() => errorCode != 0));
                Assert.Equal(GameServerHost.ErrorInvalidCert, errorCode);
            }
            finally
            {
                NetManager.RemoveErrorListener(SToCEventCode.C_Login, onError);
            }
        }

        [Fact]
        public void PushedCertificateReplacesLoginKey()
        {
            Connect();
            NetManager.Send(LoginRequest("cert-key"), CToSEventCode.S_Login);
            Assert.True(Engine.PumpUntil(() => NetManager.loginInfo.key != "cert-key"));
            Assert.Equal(32, NetManager.loginInfo.key.Length);
            Assert.True(NetManager.loginInfo.expireTime > GameServerHost.Now());
        }

        [Fact]
        public void HeartbeatMeasuresDelayThenReportsLossAndServerLost()
        {
            // The server address is stored under these PlayerPrefs keys with this test's port.
            // They are deleted in finally so later tests do not see them.
            PlayerPrefs.SetString("SYRITRAServerIP", "127.0.0.1");
            PlayerPrefs.SetString("SYRITRAServerPort", _server.Port.ToString());
            var events = new List<string>();
            NetManager.OnSignalLostDel onLost = () => events.Add("signal lost");
            NetManager.OnServerLostDel onServerLost = () => events.Add("server lost");
            NetManager.AddSignalLostCallback(onLost);
            NetManager.AddServerLostCallback(onServerLost);
            try
            {
                Connect();
                NetManager.HeartBeatStart();
                // The first heartbeat goes out after 3 s of engine time and its answer sets the delay.
                Engine.PumpFor(2.9f, 0.1f);
                // At 2.9 s no heartbeat has gone out yet, so the delay is still 0.
                Assert.Equal(0, NetManager.GetDelay());
                // A finer 0.02 s step polls from the 3 s mark until the first heartbeat answer
                // sets a positive delay.
                Assert.True(Engine.PumpUntil(() => NetManager.GetDelay() > 0, 0.02f));

                // Stopping the server while the heartbeat runs is what triggers the two lost
                // callbacks.
                _server.Stop();
                Assert.True(Engine.PumpUntil(() => events.Contains("server lost"), 0.5f, 20));
                // Each callback must fire exactly once, with signal lost before server lost.
                Assert.Equal(new[] { "signal lost", "server lost" }, events);
            }
            finally
            {
                NetManager.RemoveSignalLostCallback(onLost);
                NetManager.RemoveServerLostCallback(onServerLost);
                PlayerPrefs.DeleteKey("SYRITRAServerIP");
                PlayerPrefs.DeleteKey("SYRITRAServerPort");
            }
        }
    }

    /// <summary>
    /// These tests feed bytes straight into SocketClient's receive path with no socket, to check
    /// how frames are reassembled.
    /// </summary>
    public class FramingTests
    {
        class RecordingClient : SocketClient
        {
            /// <summary>
            /// Each entry records the command and body length that DecodePacket saw, in arrival
            /// order.
            /// </summary>
            public readonly List<(int cmd, int length)> Packets = new List<(int, int)>();

            public void Feed(byte[] data) { Receive(data, data.Length); }

            /// <summary>
            /// This wraps a zero-filled body of bodyLength bytes in the header AddHead builds, so
            /// Feed parses the same framing as real traffic.
            /// </summary>
            public byte[] Frame(int cmd, int bodyLength) { return AddHead(new byte[bodyLength], 2, 2, 0, cmd, 1); }

            /// <summary>
            /// cmd is read from the base class as parsed from the frame's header. A null body is
            /// recorded as length 0.
            /// </summary>
            protected override void DecodePacket(byte[] dataArr) { Packets.Add((cmd, dataArr == null ? 0 : dataArr.Length)); }
        }

        [Fact]
        public void FrameSplitAcrossTwoReadsArrivesWhole()
        {
            var client = new RecordingClient();
            byte[] frame = client.Frame(1001, 20);
            // The first 10 bytes hold less than the whole frame, which carries a 20-byte body, so
            // nothing may be decoded yet.
            client.Feed(frame[..10]);
            Assert.Empty(client.Packets);
            client.Feed(frame[10..]);
            Assert.Equal(new[] { (1001, 20) }, client.Packets);
        }

        [Fact]
        public void TwoFramesInOneReadBothArrive()
        {
            var client = new RecordingClient();
            // Two frames arrive back to back in a single read. Both must be decoded, in order,
            // with their own commands and lengths.
            byte[] both = Concat(client.Frame(1001, 5), client.Frame(1002, 7));
            client.Feed(both);
            Assert.Equal(new[] { (1001, 5), (1002, 7) }, client.Packets);
        }

        static byte[] Concat(byte[] a, byte[] b)
        {
            byte[] all = new byte[a.Length + b.Length];
            a.CopyTo(all, 0);
            b.CopyTo(all, a.Length);
            return all;
        }
    }
}
