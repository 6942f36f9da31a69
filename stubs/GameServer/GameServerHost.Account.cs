// Stand-in for the game's web account service, as LoginPanel calls it: POST account/nameLogin
// (login by name with the MD5 password), account/mobileReg (registration, the quick one with a
// random name and the normal one alike) and server/allVersionServer (the server list: this
// stand-in's own game server on 127.0.0.1, and the servers AddServer lists beside it).
// Accounts are kept in memory. Each login or registration issues a key for the account's player,
// the key the game-server login (GameServerHost.Login) then checks. A registration also gives the
// account a password of the stand-in's own, answered as mPwd (the one LoginPanel keeps to type
// back; the password it posted, hashed, cannot be given back), which it logs in with as well as
// with the posted one. Also the game server's naming requests: Req_UpdatePlayerName (a new
// player's name, which moves progress 0 on to CREATE_NAME, or a rename paid with RenameGold) and
// Req_UpdatePlayerProgress.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        // The "ret" codes of the account service, as LoginPanel maps them (its ErrorCode).
        public const int WebNoError = 0;
        public const int WebParameterError = -1;
        public const int WebUserInfoError = -2;
        public const int WebPlayerNotExist = -10;
        public const int WebPasswordIncorrect = -11;

        /// <summary>What LoginPanel appends to the MD5 of the password before hashing again (its _secretKey).</summary>
        public const string PasswordSecret = "YOUR_SECRET_KEY";

        /// <summary>The game id the client posts (LoginPanel.MGameId).</summary>
        public const int GameID = 31065;

        /// <summary>The id of the one game server in the list (the shipped WarsBattleCfg names server 1).</summary>
        public const int ServerID = 1;

        public const string ServerName = "Server 1";

        // The game server's result codes for naming, CommonErrCodeCfg ids as the client shows them
        // (RetCode.RET_FAIL, "That name is already taken.").
        public const int ErrorFail = 1;
        public const int ErrorNotEnoughGold = 4;
        public const int ErrorNameTaken = 6;

        /// <summary>The gold a rename costs (ChangeNamePanel.GoldCount).</summary>
        public const int RenameGold = 750;

        // PlayerData.PROGRESS: a named player, then one who has chosen a nation.
        public const int ProgressCreateName = 1;

        /// <summary>A further game server in the list: its own port on 127.0.0.1, this host's handlers and players.</summary>
        class ListedServer
        {
            public int ID;
            public string Name;
            public TcpListener Listener;
            public int Port;
            public string ManualStatus = "-1";
        }

        readonly List<ListedServer> _listedServers = new List<ListedServer>();

        /// <summary>One account of the web service.</summary>
        public class Account
        {
            public string LoginName;
            /// <summary>The password as the client posts it: MD5(MD5(password) + PasswordSecret), lowercase hex.</summary>
            public string Password;
            /// <summary>The password the registration answer gave (its mPwd), in the same form; null when none was given.</summary>
            public string IssuedPassword;
            public int UserID;
            public int PlayerID;
            public int CreateTime;
            public int LastLoginTime;
        }

        readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, int> _keys = new Dictionary<string, int>();
        int _lastUserID;

        /// <summary>
        /// Adds an account with a plain password (as a player would type it) and returns it; its
        /// player is GetPlayer(account.PlayerID), new with an empty name and progress 0.
        /// </summary>
        public Account AddAccount(string loginName, string password)
        {
            lock (_gate)
            {
                if (_accounts.ContainsKey(loginName)) throw new InvalidOperationException("account " + loginName + " exists");
                return NewAccount(loginName, EncryptPassword(password));
            }
        }

        /// <summary>The account of that name, or null.</summary>
        public Account FindAccount(string loginName)
        {
            lock (_gate) return _accounts.TryGetValue(loginName, out Account account) ? account : null;
        }

        /// <summary>Forgets every account, issued key and player, and closes the servers AddServer listed.</summary>
        public void ResetAccounts()
        {
            lock (_gate)
            {
                _accounts.Clear();
                _keys.Clear();
                _players.Clear();
                _ownManualStatus = "-1";
            }
            StopListedServers();
        }

        /// <summary>
        /// Lists one more game server, named name, listening on its own port of 127.0.0.1 (PortOf)
        /// and answering as this one does; returns its id.
        /// </summary>
        public int AddServer(string name)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var server = new ListedServer { Name = name, Listener = listener, Port = ((IPEndPoint)listener.LocalEndpoint).Port };
            lock (_gate)
            {
                server.ID = ServerID + 1 + _listedServers.Count;
                _listedServers.Add(server);
            }
            new Thread(() => AcceptLoop(listener, server.ID)) { IsBackground = true, Name = "GameServer.Accept" + server.ID }.Start();
            return server.ID;
        }

        /// <summary>The port of a listed game server.</summary>
        public int PortOf(int serverID)
        {
            if (serverID == ServerID) return Port;
            lock (_gate) return _listedServers.Find(s => s.ID == serverID).Port;
        }

        /// <summary>
        /// The status the list gives a server by hand ("ManualStatus": -1 none, so its real status
        /// counts; 0 maintenance; 1 to 3 fluent to crowded).
        /// </summary>
        public void SetManualStatus(int serverID, int status)
        {
            lock (_gate)
            {
                if (serverID == ServerID) _ownManualStatus = status.ToString();
                else _listedServers.Find(s => s.ID == serverID).ManualStatus = status.ToString();
            }
        }

        string _ownManualStatus = "-1";

        void StopListedServers()
        {
            ListedServer[] servers;
            lock (_gate)
            {
                servers = _listedServers.ToArray();
                _listedServers.Clear();
            }
            foreach (ListedServer server in servers)
            {
                server.Listener.Stop();
                foreach (ClientSession session in Sessions())
                    if (session.ServerID == server.ID) session.Close();
            }
        }

        /// <summary>The password as LoginPanel posts it: MD5(MD5(password) + PasswordSecret).</summary>
        public static string EncryptPassword(string password)
        {
            return Md5(Md5(password) + PasswordSecret);
        }

        /// <summary>Makes key (a new one when null) one the game-server login accepts for playerID, and returns it.</summary>
        public string IssueKey(int playerID, string key = null)
        {
            key = key ?? Guid.NewGuid().ToString("N");
            lock (_gate) _keys[key] = playerID;
            return key;
        }

        /// <summary>Whether key was issued for playerID.</summary>
        bool IsKeyOf(string key, int playerID)
        {
            return !string.IsNullOrEmpty(key) && _keys.TryGetValue(key, out int owner) && owner == playerID;
        }

        Account NewAccount(string loginName, string password)
        {
            _lastUserID++;
            var account = new Account
            {
                LoginName = loginName,
                Password = password,
                UserID = _lastUserID,
                PlayerID = 100000 + _lastUserID,
                CreateTime = Now()
            };
            _accounts.Add(loginName, account);
            GetPlayer(account.PlayerID);
            return account;
        }

        void RegisterAccount()
        {
            OnWeb("/account/nameLogin", (form, path) =>
            {
                lock (WebRequests) WebRequests.Add(path);
                if (!form.TryGetValue("username", out string name) || !form.TryGetValue("pwd", out string pwd))
                    return WebAnswer(WebParameterError);
                if (!_accounts.TryGetValue(name, out Account account)) return WebAnswer(WebPlayerNotExist);
                string posted = PostedPassword(form, pwd);
                if (account.Password != posted && account.IssuedPassword != posted) return WebAnswer(WebPasswordIncorrect);
                return LoginAnswer(account, form, false);
            });
            OnWeb("/account/mobileReg", (form, path) =>
            {
                lock (WebRequests) WebRequests.Add(path);
                if (!form.TryGetValue("username", out string name) || name.Length == 0
                    || !form.TryGetValue("pwd", out string pwd) || pwd.Length == 0)
                    return WebAnswer(WebParameterError);
                if (_accounts.ContainsKey(name)) return WebAnswer(WebUserInfoError);
                return LoginAnswer(NewAccount(name, PostedPassword(form, pwd)), form, true);
            });
            OnWeb("/server/allVersionServer", (form, path) =>
            {
                lock (WebRequests) WebRequests.Add(path);
                string version = form.TryGetValue("version", out string v) ? v : "";
                var servers = new List<Dictionary<string, object>>();
                lock (_gate)
                {
                    servers.Add(ServerEntry(ServerID, ServerName, Port, _ownManualStatus, version));
                    foreach (ListedServer server in _listedServers)
                        servers.Add(ServerEntry(server.ID, server.Name, server.Port, server.ManualStatus, version));
                }
                return Json(new Dictionary<string, object>
                {
                    ["ret"] = WebNoError,
                    ["recommendSvr"] = ServerID.ToString(),
                    ["status"] = servers
                });
            });
        }

        // One server of the list, with the fields LoginPanel reads; its number of players is the
        // connections it holds.
        Dictionary<string, object> ServerEntry(int id, string name, int port, string manualStatus, string version)
        {
            int players = 0;
            foreach (ClientSession session in _sessions)
                if (session.ServerID == id) players++;
            return new Dictionary<string, object>
            {
                ["ServerID"] = id.ToString(),
                ["ServerName"] = name,
                ["Host"] = "127.0.0.1",
                ["Port"] = port.ToString(),
                ["ManualStatus"] = manualStatus,
                ["RealStatus"] = "1",
                ["Num"] = players.ToString(),
                ["Time"] = Now().ToString(),
                ["GameID"] = GameID.ToString(),
                ["Version"] = version
            };
        }

        // Ans_UpdatePlayerProgress as the server writes it: progress always on the wire (the client's
        // class leaves out its default, 1, and an empty body reads as no answer at all).
        [ProtoBuf.ProtoContract(Name = "Ans_UpdatePlayerProgress")]
        class ProgressAnswer
        {
            [ProtoBuf.ProtoMember(1, IsRequired = true, Name = "progress", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public int progress;
        }

        void RegisterNaming()
        {
            On(CToSEventCode.UpdatePlayerName, (session, seq, body) =>
            {
                const int cmd = (int)CToSEventCode.UpdatePlayerName;
                var req = ClientSession.Parse<Req_UpdatePlayerName>(body);
                PlayerState player = session.Player;
                string name = req.playerName ?? "";
                if (player == null)
                {
                    session.Refuse(cmd, seq, ErrorInvalidCert, "not logged in");
                    return;
                }
                if (name.Trim().Length == 0)
                {
                    session.Refuse(cmd, seq, ErrorFail, "empty name");
                    return;
                }
                foreach (PlayerState other in _players.Values)
                {
                    if (other.Name == name)
                    {
                        session.Refuse(cmd, seq, ErrorNameTaken, "name taken");
                        return;
                    }
                }
                // A named player (past progress 0) pays for a rename.
                if (player.Progress > 0 && player.Gold < RenameGold)
                {
                    session.Refuse(cmd, seq, ErrorNotEnoughGold, "not enough gold");
                    return;
                }
                player.Name = name;
                session.Answer(cmd, seq, null);
                if (player.Progress > 0) ChangeGoods(player, GoodsType.Gold, -RenameGold, cmd);
                // Naming is the step from a new player (progress 0) to CREATE_NAME.
                if (player.Progress == 0)
                {
                    player.Progress = ProgressCreateName;
                    session.Push((int)SToCEventCode.UpdatePlayerProgress, new ProgressAnswer { progress = player.Progress });
                }
            });
            On(CToSEventCode.UpdatePlayerProgress, (session, seq, body) =>
            {
                const int cmd = (int)CToSEventCode.UpdatePlayerProgress;
                var req = ClientSession.Parse<Req_UpdatePlayerProgress>(body);
                PlayerState player = session.Player;
                if (player == null)
                {
                    session.Refuse(cmd, seq, ErrorInvalidCert, "not logged in");
                    return;
                }
                // Only the next step, and the first one (CREATE_NAME) only by naming.
                if (player.Progress == 0 || req.targetProgress != player.Progress + 1)
                {
                    session.Refuse(cmd, seq, ErrorFail, "progress " + player.Progress + " cannot go to " + req.targetProgress);
                    return;
                }
                player.Progress = req.targetProgress;
                session.Answer(cmd, seq, new ProgressAnswer { progress = player.Progress });
            });
        }

        // With "isEncrypt" 1 the client posts the password hashed; otherwise it is hashed here.
        static string PostedPassword(Dictionary<string, string> form, string pwd)
        {
            return form.TryGetValue("isEncrypt", out string encrypted) && encrypted == "1" ? pwd : EncryptPassword(pwd);
        }

        // The answer LoginPanel reads after a login or a registration (which also carries the
        // password as posted, and the one it gives the account, mPwd).
        byte[] LoginAnswer(Account account, Dictionary<string, string> form, bool registered)
        {
            account.LastLoginTime = Now();
            var user = new Dictionary<string, object>
            {
                ["UserID"] = account.UserID.ToString(),
                ["GameID"] = form.TryGetValue("gameId", out string gameId) ? gameId : GameID.ToString(),
                ["GameName"] = "",
                ["LoginName"] = account.LoginName,
                ["PlatType"] = "0",
                ["PlatID"] = "0",
                ["Email"] = "",
                ["Mobile"] = "",
                ["Amount"] = "0",
                ["NickName"] = "",
                ["Gender"] = "0",
                ["TrueName"] = "",
                ["IDCard"] = "",
                ["QQ"] = "",
                ["Status"] = "1",
                ["CreateTime"] = account.CreateTime.ToString(),
                ["LastLoginTime"] = account.LastLoginTime.ToString(),
                ["LastLoginIp"] = "127.0.0.1"
            };
            if (registered)
            {
                string issued = Guid.NewGuid().ToString("N").Substring(0, 8);
                account.IssuedPassword = EncryptPassword(issued);
                user["Password"] = account.Password;
                user["mPwd"] = issued;
            }
            return Json(new Dictionary<string, object>
            {
                ["ret"] = WebNoError,
                ["regStatus"] = registered ? 1 : 0,
                ["key"] = IssueKey(account.PlayerID),
                ["expireTime"] = Now() + TokenLifetime,
                ["playerInfo"] = new Dictionary<string, object>
                {
                    ["PlayerID"] = account.PlayerID.ToString(),
                    ["UserID"] = account.UserID.ToString(),
                    ["Identity"] = "0"
                },
                ["userInfo"] = user
            });
        }

        static byte[] WebAnswer(int ret)
        {
            return Json(new Dictionary<string, object> { ["ret"] = ret });
        }

        static byte[] Json(Dictionary<string, object> value)
        {
            return JsonSerializer.SerializeToUtf8Bytes(value);
        }

        static string Md5(string text)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
