// Stand-in for the game's server: the platform parts. The web services' third-party login (POST
// account/mobileLogin, as LoginPanel.WebLoginSDK posts the platform SDK's answer: the platform
// user id and the key the platform gave it) and order endpoint (POST pay/createOrder, as
// Purchaser.SendOrderToWeb places a real-money order: it is recorded, no payment is taken and no
// goods are given). The platform's own sign-in is PlatformSignIn: it issues the key its SDK hands
// to the game. On the game server, the buy requests (BuyProductReq) are recorded; the answer is
// the main menu's services' (their handler, registered before RegisterPlatform, gets each request).
using System;
using System.Collections.Generic;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        // The third-party ret codes LoginPanel maps (its ErrorCode.ThirdParty_UC_*).
        public const int WebThirdPartySignError = -12;

        /// <summary>One real-money order placed with the web service.</summary>
        public class Order
        {
            public string OrderID;
            public int PlayerID;
            public int ServerID;
            public int ProductID;
            public string Channel;
            public int Time;
        }

        /// <summary>The orders placed, in order.</summary>
        public readonly List<Order> Orders = new List<Order>();

        /// <summary>The buy requests received (BuyProductReq), in order, with the player who sent each.</summary>
        public readonly List<KeyValuePair<int, Req_BuyProduct>> BuyRequests = new List<KeyValuePair<int, Req_BuyProduct>>();

        /// <summary>When not 0, every order is refused with this ret.</summary>
        public int RefuseOrdersWith;

        // Platform user id -> the key the platform issued; platform user id -> the game account.
        readonly Dictionary<string, string> _platformKeys = new Dictionary<string, string>();
        readonly Dictionary<string, Account> _platformAccounts = new Dictionary<string, Account>();
        int _lastOrder;

        /// <summary>The platform signs its user in: returns the key its SDK hands to the game with the user id.</summary>
        public string PlatformSignIn(string platformUserId)
        {
            string key = Guid.NewGuid().ToString("N");
            lock (_gate) _platformKeys[platformUserId] = key;
            return key;
        }

        /// <summary>The game account the third-party login made for a platform user, or null.</summary>
        public Account PlatformAccount(string platformUserId)
        {
            lock (_gate) return _platformAccounts.TryGetValue(platformUserId, out Account account) ? account : null;
        }

        /// <summary>Forgets the platform's users and keys, the orders and buy requests; orders are taken again.</summary>
        public void ResetPlatform()
        {
            lock (_gate)
            {
                _platformKeys.Clear();
                _platformAccounts.Clear();
                Orders.Clear();
                BuyRequests.Clear();
                RefuseOrdersWith = 0;
            }
        }

        void RegisterPlatform()
        {
            // A platform user's first login makes the game account (no password: no login by name).
            OnWeb("/account/mobileLogin", (form, path) =>
            {
                lock (WebRequests) WebRequests.Add(path);
                if (!form.TryGetValue("userId", out string userId) || userId.Length == 0 || !form.TryGetValue("key", out string key))
                    return WebAnswer(WebParameterError);
                if (!_platformKeys.TryGetValue(userId, out string issued) || issued != key) return WebAnswer(WebThirdPartySignError);
                if (!_platformAccounts.TryGetValue(userId, out Account account))
                {
                    account = NewAccount("platform:" + userId, "");
                    _platformAccounts.Add(userId, account);
                }
                return LoginAnswer(account, form, false);
            });
            // Only a known player's real-money good (WarsStoreCfg GroupType 5) is ordered.
            OnWeb("/pay/createOrder", (form, path) =>
            {
                lock (WebRequests) WebRequests.Add(path);
                if (!int.TryParse(form.GetValueOrDefault("playerId"), out int playerID) || !_players.ContainsKey(playerID)
                    || !int.TryParse(form.GetValueOrDefault("productId"), out int productID) || !IsRealMoneyGood(productID))
                    return WebAnswer(WebParameterError);
                if (RefuseOrdersWith != 0) return WebAnswer(RefuseOrdersWith);
                var order = new Order
                {
                    OrderID = "order" + (++_lastOrder),
                    PlayerID = playerID,
                    ServerID = int.TryParse(form.GetValueOrDefault("serverId"), out int serverID) ? serverID : 0,
                    ProductID = productID,
                    Channel = form.GetValueOrDefault("channel"),
                    Time = Now()
                };
                Orders.Add(order);
                return Json(new Dictionary<string, object> { ["ret"] = WebNoError, ["orderId"] = order.OrderID });
            });
            // Recorded, then handed to the store's own handler when one is registered before this.
            _handlers.TryGetValue((int)CToSEventCode.BuyProductReq, out Handler answer);
            OnPlayer(CToSEventCode.BuyProductReq, (session, seq, body) =>
            {
                BuyRequests.Add(new KeyValuePair<int, Req_BuyProduct>(session.Player.PlayerID, ClientSession.Parse<Req_BuyProduct>(body)));
                answer?.Invoke(session, seq, body);
            });
        }

        bool IsRealMoneyGood(int productID)
        {
            foreach (Dictionary<string, string> row in Data.Table("WarsStoreCfg"))
                if (row["ID"] == productID.ToString()) return row["GroupType"] == "5";
            return false;
        }
    }
}
