// Stand-in for the game's web account service, as LoginPanel calls it: POST account/nameLogin
// (login by name with the MD5 password), account/mobileReg (registration, the quick one with a
// random name and the normal one alike) and server/allVersionServer (the server list: this
// stand-in's own game server on 127.0.0.1). Accounts are kept in memory. Each login or
// registration issues a key for the account's player, the key the game-server login
// (GameServerHost.Login) then checks.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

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

        /// <summary>One account of the web service.</summary>
        public class Account
        {
            public string LoginName;
            /// <summary>The password as the client posts it: MD5(MD5(password) + PasswordSecret), lowercase hex.</summary>
            public string Password;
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

        /// <summary>Forgets every account, issued key and player.</summary>
        public void ResetAccounts()
        {
            lock (_gate)
            {
                _accounts.Clear();
                _keys.Clear();
                _players.Clear();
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
                if (account.Password != PostedPassword(form, pwd)) return WebAnswer(WebPasswordIncorrect);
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
                var server = new Dictionary<string, object>
                {
                    ["ServerID"] = ServerID.ToString(),
                    ["ServerName"] = ServerName,
                    ["Host"] = "127.0.0.1",
                    ["Port"] = Port.ToString(),
                    ["ManualStatus"] = "-1",
                    ["RealStatus"] = "1",
                    ["Num"] = Sessions().Length.ToString(),
                    ["Time"] = Now().ToString(),
                    ["GameID"] = GameID.ToString(),
                    ["Version"] = form.TryGetValue("version", out string version) ? version : ""
                };
                return Json(new Dictionary<string, object>
                {
                    ["ret"] = WebNoError,
                    ["recommendSvr"] = ServerID.ToString(),
                    ["status"] = new[] { server }
                });
            });
        }

        // With "isEncrypt" 1 the client posts the password hashed; otherwise it is hashed here.
        static string PostedPassword(Dictionary<string, string> form, string pwd)
        {
            return form.TryGetValue("isEncrypt", out string encrypted) && encrypted == "1" ? pwd : EncryptPassword(pwd);
        }

        // The answer LoginPanel reads after a login or a registration (which also carries the password).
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
                user["Password"] = account.Password;
                user["mPwd"] = account.Password;
            }
            return Json(new Dictionary<string, object>
            {
                ["ret"] = WebNoError,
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
