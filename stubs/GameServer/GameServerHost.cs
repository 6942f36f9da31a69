// Stand-in for the game's server: a TCP listener on 127.0.0.1 that keeps its players in memory
// and answers each request through the handler registered for its cmd. Handlers run one at a
// time under a single lock.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public partial class GameServerHost : IDisposable
    {
        public delegate void Handler(ClientSession session, int seq, byte[] body);

        readonly object _gate = new object();
        readonly Dictionary<int, Handler> _handlers = new Dictionary<int, Handler>();
        readonly List<ClientSession> _sessions = new List<ClientSession>();
        readonly Dictionary<int, PlayerState> _players = new Dictionary<int, PlayerState>();
        TcpListener _listener;

        public GameServerHost()
        {
            RegisterLogin();
            RegisterCore();
            RegisterLoading();
            RegisterAccount();
            RegisterMenu();
            RegisterStore();
            RegisterMail();
            RegisterInventory();
            RegisterChat();
            RegisterNaming();
            RegisterOfficers();
            RegisterShips();
            RegisterTasks();
            RegisterActivities();
            RegisterBattle();
            RegisterFight();
            RegisterOutcome();
            RegisterPlatform();
        }

        public int Port { get; private set; }

        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            TcpListener listener = _listener;
            var thread = new Thread(() => AcceptLoop(listener, ServerID)) { IsBackground = true, Name = "GameServer.Accept" };
            thread.Start();
        }

        public void Stop()
        {
            StopWeb();
            StopListedServers();
            _listener?.Stop();
            foreach (ClientSession session in Sessions()) session.Close();
        }

        public void Dispose() { Stop(); }

        // Serves the connections of one listed game server (serverID) with this host's handlers.
        void AcceptLoop(TcpListener listener, int serverID)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                var session = new ClientSession(this, client) { ServerID = serverID };
                lock (_gate) _sessions.Add(session);
                new Thread(session.Run) { IsBackground = true, Name = "GameServer.Client" }.Start();
            }
        }

        ClientSession[] Sessions()
        {
            lock (_gate) return _sessions.ToArray();
        }

        internal void Forget(ClientSession session)
        {
            lock (_gate) _sessions.Remove(session);
        }

        void On(CToSEventCode cmd, Handler handler) { _handlers[(int)cmd] = handler; }

        internal void Dispatch(ClientSession session, int cmd, int seq, byte[] body)
        {
            lock (_gate)
            {
                if (_handlers.TryGetValue(cmd, out Handler handler)) handler(session, seq, body);
                else Console.WriteLine("game server stand-in: no handler for cmd " + cmd);
            }
        }

        /// <summary>The player kept under this id; a new one starts as PlayerState says (empty name, progress 0).</summary>
        public PlayerState GetPlayer(int playerID)
        {
            lock (_gate)
            {
                if (!_players.TryGetValue(playerID, out PlayerState player))
                {
                    player = new PlayerState(Data, playerID, Now());
                    _players.Add(playerID, player);
                }
                return player;
            }
        }

        public static int Now() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }
}
