// Test helper: a second player logged in on the stand-in beside the game's own. The game's
// NetManager is static and serves the game's player, so this one talks to the stand-in through a
// SocketClient of its own (the network layer's framing, 001_MsgClass) on its own connection: it
// logs in with a key the stand-in issues, sends requests and keeps every packet that arrives, on
// the receive thread. Dispose closes the connection from this side (a connection the server closed
// would raise the network layer's static disconnect flag, which the game's NetManager reads).
using System;
using System.Collections.Generic;
using GameServer;
using MsgClass;

namespace Tests
{
    public sealed class OtherPlayer : SocketClient, IDisposable
    {
        static int _count;

        readonly List<KeyValuePair<int, byte[]>> _received = new List<KeyValuePair<int, byte[]>>();

        /// <summary>This player on the stand-in.</summary>
        public PlayerState State { get; private set; }

        /// <summary>A new account whose player has that name and progress, logged in on a connection of its own.</summary>
        public static OtherPlayer LogIn(string name, int progress = 2)
        {
            GameServerHost host = GameWorld.Host;
            GameServerHost.Account account = host.AddAccount("other" + (++_count), GameWorld.LogInPassword);
            var other = new OtherPlayer { State = host.GetPlayer(account.PlayerID) };
            other.State.Name = name;
            other.State.Progress = progress;
            other.Connect("127.0.0.1", host.Port);
            other.Request(CToSEventCode.S_Login, new Req_Login { userID = account.UserID, playerID = account.PlayerID, certStr = host.IssueKey(account.PlayerID) });
            if (!Engine.PumpUntil(() => other.Received<Ans_Login>(SToCEventCode.C_Login).Count > 0))
                throw new InvalidOperationException("the other player's login was not answered");
            return other;
        }

        public void Request(CToSEventCode cmd, object message)
        {
            SendSimple(SerializerPB.MsgToBytes(message), SessionData.TYPE_REQUEST, SessionData.OPTION_PROTOBUF, SessionData.NORMAL, (int)cmd);
        }

        /// <summary>The packets received so far under cmd, read as T.</summary>
        public List<T> Received<T>(SToCEventCode cmd)
        {
            var list = new List<T>();
            lock (_received)
                foreach (KeyValuePair<int, byte[]> packet in _received)
                    if (packet.Key == (int)cmd) list.Add(SerializerPB.BytesToMsg<T>(packet.Value));
            return list;
        }

        protected override void DecodePacket(byte[] dataArr)
        {
            lock (_received) _received.Add(new KeyValuePair<int, byte[]>(cmd, dataArr ?? new byte[0]));
        }

        public void Dispose()
        {
            ShutDown();
        }
    }
}
