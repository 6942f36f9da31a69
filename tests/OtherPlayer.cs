// Test helper: a second player logged in on the stand-in beside the game's own. The game's
// NetManager is static and serves the game's player, so this one talks to the stand-in through a
// SocketClient of its own (the network layer's framing, 001_MsgClass) on its own connection: it
// logs in with a key the stand-in issues, sends requests and keeps every packet that arrives, on
// the receive thread (answers and pushes apart from refusals). Dispose closes the connection from
// this side (a connection the server closed would raise the network layer's static disconnect
// flag, which the game's NetManager reads).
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
        readonly List<KeyValuePair<int, byte[]>> _taken = new List<KeyValuePair<int, byte[]>>();
        readonly List<KeyValuePair<int, byte[]>> _refused = new List<KeyValuePair<int, byte[]>>();

        public GameServerHost.Account Account { get; private set; }

        /// <summary>This player on the stand-in.</summary>
        public PlayerState State { get; private set; }

        /// <summary>The seat of its ship once it has loaded the battle (ReadyForBattle).</summary>
        public int SeatID = -1;

        /// <summary>A new account whose player has that name and progress, logged in on a connection of its own.</summary>
        public static OtherPlayer LogIn(string name, int progress = PlayerState.ProgressSelectNation)
        {
            GameServerHost host = GameWorld.Host;
            GameServerHost.Account account = host.AddAccount("other" + (++_count), GameWorld.LogInPassword);
            var other = new OtherPlayer { Account = account, State = host.GetPlayer(account.PlayerID) };
            other.State.Name = name;
            other.State.Progress = progress;
            other.Connect("127.0.0.1", host.Port);
            other.Send(CToSEventCode.S_Login, new Req_Login { userID = account.UserID, playerID = account.PlayerID, certStr = host.IssueKey(account.PlayerID) });
            other.WaitFor<Ans_Login>(SToCEventCode.C_Login);
            return other;
        }

        public void Send(CToSEventCode cmd, object message)
        {
            SendSimple(SerializerPB.MsgToBytes(message), SessionData.TYPE_REQUEST, SessionData.OPTION_PROTOBUF, SessionData.NORMAL, (int)cmd);
        }

        /// <summary>Every message received so far under cmd (taken or not), read as T.</summary>
        public List<T> Received<T>(SToCEventCode cmd)
        {
            var list = new List<T>();
            lock (_received)
            {
                foreach (KeyValuePair<int, byte[]> packet in _taken)
                    if (packet.Key == (int)cmd) list.Add(SerializerPB.BytesToMsg<T>(packet.Value));
                foreach (KeyValuePair<int, byte[]> packet in _received)
                    if (packet.Key == (int)cmd) list.Add(SerializerPB.BytesToMsg<T>(packet.Value));
            }
            return list;
        }

        /// <summary>Takes the first message under cmd not taken before, pumping frames until it is there.</summary>
        public T WaitFor<T>(SToCEventCode cmd)
        {
            byte[] body = null;
            if (!Engine.PumpUntil(() => (body = Take(_received, (int)cmd)) != null))
                throw new InvalidOperationException("the other player got no " + cmd);
            return SerializerPB.BytesToMsg<T>(body);
        }

        /// <summary>Takes the first refusal under cmd, pumping frames until it is there.</summary>
        public ErrorMes WaitForRefusal(CToSEventCode cmd)
        {
            byte[] body = null;
            if (!Engine.PumpUntil(() => (body = Take(_refused, (int)cmd)) != null))
                throw new InvalidOperationException("the other player's " + cmd + " was not refused");
            return SerializerPB.BytesToMsg<ErrorMes>(body);
        }

        /// <summary>The messages under cmd received and not yet taken, taken now.</summary>
        public List<T> TakeAll<T>(SToCEventCode cmd)
        {
            var all = new List<T>();
            byte[] body;
            while ((body = Take(_received, (int)cmd)) != null) all.Add(SerializerPB.BytesToMsg<T>(body));
            return all;
        }

        /// <summary>Waits for the battle's start, loads it (BattleReady) and takes its ships' battle info.</summary>
        public List<Ans_PlayerBattleInfo> ReadyForBattle()
        {
            WaitFor<Ans_StartBattle>(SToCEventCode.StartBattle);
            Send(CToSEventCode.HANDLE_BATTLE_READY, new Req_BattleReady());
            var ships = new List<Ans_PlayerBattleInfo> { WaitFor<Ans_PlayerBattleInfo>(SToCEventCode.REQ_PLAYER_BATTLE_INFO) };
            SeatID = ships[0].seatID;
            Engine.PumpFor(0.2f, 0.02f);
            ships.AddRange(TakeAll<Ans_PlayerBattleInfo>(SToCEventCode.REQ_PLAYER_BATTLE_INFO));
            return ships;
        }

        protected override void DecodePacket(byte[] dataArr)
        {
            List<KeyValuePair<int, byte[]>> list = type == SessionData.TYPE_ERROR ? _refused : _received;
            lock (_received) list.Add(new KeyValuePair<int, byte[]>(cmd, dataArr ?? new byte[0]));
        }

        byte[] Take(List<KeyValuePair<int, byte[]>> list, int cmd)
        {
            lock (_received)
            {
                int index = list.FindIndex(m => m.Key == cmd);
                if (index < 0) return null;
                KeyValuePair<int, byte[]> packet = list[index];
                list.RemoveAt(index);
                if (list == _received) _taken.Add(packet);
                return packet.Value;
            }
        }

        public void Dispose()
        {
            ShutDown();
        }
    }
}
