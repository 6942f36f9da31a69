// The platform: analytics (TalkingData stand-in), the platform SDK's login, account switch
// and pay callbacks (SDKHandler, as the SDK calls it), the real-money purchase (StoreProp, Purchaser,
// the web order on the stand-in, IAPManager and the store stand-in) and the quick buy panels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameServer;
using MsgClass;
using Player;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The class fixture shares one GameWorld across these tests. Each test still calls Load, Start
    /// or LogIn itself to reach its starting point.
    /// </summary>
    public class PlatformTests : IClassFixture<GameWorld>
    {
        /// <summary>
        /// This is the first argument the game must pass to TalkingDataGA.OnStart.
        /// </summary>
        const string AppID = "abc";

        [Fact]
        public void AnalyticsStartsWithTheGameAndHearsTheAccountProgressAndMenuClicks()
        {
            GameWorld.Load();
            // Args returns every recorded call in order. [0] is the first OnStart call, which must
            // carry AppID and the channel name of a default Scenes.Settings.
            Assert.Equal(new object[] { AppID, new Scenes.Settings().ChannelName }, Args("TalkingDataGA.OnStart")[0]);

            GameServerHost.Account account = GameWorld.LogIn("Captain", 2);
            MenuScene menu = MenuScene.Build();
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer));
            // These two taps are what produce the "Setting" and "Store" event ids that are
            // expected last in the assertion below.
            MenuScene.Tap(menu.MainMenu.SettingBtn);
            MenuScene.Tap(menu.MainMenu.ShopBtn);

            string id = account.PlayerID.ToString();
            Assert.Equal(new object[] { id }, Args("TDGAAccount.SetAccount")[0]);
            Assert.Equal(new object[] { id, GameServerHost.ServerID.ToString() }, Args("TDGAAccount.SetGameServer")[0]);
            Assert.Equal(new object[] { id, 1 }, Args("TDGAAccount.SetLevel")[0]);
            // The event ids must come in exactly this order: the web login, the game-server login,
            // the level, then the two menu taps.
            Assert.Equal(new[] { "NFLLoginWebServer", "NFLLoginGameServer", "Level1", "Setting", "Store" }, Events());
        }

        [Fact]
        public void AnalyticsOffSendsNothing()
        {
            // Start is used instead of Load so the analytics switch can be cleared as soon as
            // GameSetting exists. That happens before the wait below for the loaded title screen,
            // with 1/60 s steps.
            GameWorld.Start();
            Assert.True(Engine.PumpUntil(() => GameSetting.ins != null));
            GameSetting.ins.isAllowedAnalytics = false;
            Assert.True(Engine.PumpUntil(() => AssetBundleHandler.runLoadImportant && TitleLogin.Ready, 1f / 60f, 30));

            GameWorld.LogIn("Captain", 2);
            MenuScene menu = MenuScene.Build();
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer));
            MenuScene.Tap(menu.MainMenu.ShopBtn);

            // The shared call list is locked here as it is in Args. It must stay empty through
            // start, login and the store tap.
            lock (TalkingDataGA.calls) Assert.Empty(TalkingDataGA.calls);
        }

        [Fact]
        public void SdkLoginAndAccountSwitchLogInThroughTheThirdPartyWebLogin()
        {
            TitleScreen();
            string key = GameWorld.Host.PlatformSignIn("uc1001");
            SDKHandler.ins.OnLoginFinished(1, SdkAnswer("uc1001", key, "Sailor"));
            Assert.Equal("uc1001", Wars_Values.playerSDKInfo.userId);
            Assert.Equal("Sailor", Wars_Values.playerSDKInfo.nickName);
            Assert.True(Engine.PumpUntil(() => TitleLogin.ServerListShown));
            Assert.Equal(GameWorld.Host.PlatformAccount("uc1001").PlayerID, Wars_Values.p_data.id);
            // The platform's login keeps no account name or password of the game's own login.
            Assert.False(PlayerPrefs.HasKey("SYRITRAAcount"));
            Assert.False(PlayerPrefs.HasKey("SYRITRAPassword"));

            // The SDK switches to another platform user: the web login runs again for that user.
            string otherKey = GameWorld.Host.PlatformSignIn("uc2002");
            SDKHandler.ins.OnSwitchAccountFinished(1, SdkAnswer("uc2002", otherKey, "Mate"));
            Assert.Equal("Mate", Wars_Values.playerSDKInfo.nickName);
            // PlatformAccount("uc2002") is null until the switched web login creates it, so the
            // null check comes first and the && skips the id comparison until then.
            Assert.True(Engine.PumpUntil(() => GameWorld.Host.PlatformAccount("uc2002") != null
                && Wars_Values.p_data.id == GameWorld.Host.PlatformAccount("uc2002").PlayerID));

            // The key the switched login received is the one the game server takes.
            TitleLogin.GotoGame();
            // GotoGame leaves the title scene only if the game server accepts the key from the
            // switched login.
            Assert.True(Engine.PumpUntil(() => ChangeScenePanel.m_SceneName != GameWorld.TitleScene));
            Assert.Equal(GameWorld.Host.PlatformAccount("uc2002").PlayerID, Wars_Values.p_data.id);
        }

        [Fact]
        public void SdkLoginFailureRaisesTheErrorEventAndNoWebLogin()
        {
            TitleScreen();
            int logins = 0, errors = 0;
            // The panel's own handlers are saved and called from the wrappers, so counting the
            // events leaves the login panel's behaviour in place.
            DelegateVoid panelLogin = EventClass.OnSdkLogin, panelError = EventClass.OnSdkLoginError;
            EventClass.OnSdkLogin = () => { logins++; panelLogin(); };
            EventClass.OnSdkLoginError = () => { errors++; panelError(); };

            // Result code 0 with an empty answer plays a failed SDK login.
            SDKHandler.ins.OnLoginFinished(0, "");
            Engine.PumpFor(0.5f);

            Assert.Equal(0, logins);
            Assert.Equal(1, errors);
            Assert.Null(Wars_Values.playerSDKInfo);
            // The request list is locked while searched. It must contain no mobile web login.
            lock (GameWorld.Host.WebRequests) Assert.DoesNotContain("/account/mobileLogin", GameWorld.Host.WebRequests);
            Assert.True(TitleLogin.Panel.m_LoginPart.activeSelf);
        }

        [Fact]
        public void SdkKeyThePlatformDidNotIssueIsRefusedWithItsMessage()
        {
            TitleScreen();
            GameWorld.Host.PlatformSignIn("uc1001");
            SDKHandler.ins.OnLoginFinished(1, SdkAnswer("uc1001", "forged", "Sailor"));

            Assert.True(Engine.PumpUntil(() => MessageBox.ins.m_RootObj.activeSelf));
            Assert.Equal("Platform login: signature check failed.", MessageBox.ins.m_ContentText.text);
            Assert.False(TitleLogin.ServerListShown);
            Assert.Null(GameWorld.Host.PlatformAccount("uc1001"));
            // The message box is dismissed so it does not stay open.
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);
        }

        [Fact]
        public void RealMoneyGoodIsOrderedThenDeclinedWithoutGoodsAndPaidOnlyWhenTheTestPays()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            MenuScene menu = OpenStoreWithSdk();

            // payNextPurchase is not set, so this purchase is declined. The web order is still
            // placed first, so exactly one order exists.
            MenuScene.Tap(Prop(menu, 5001).m_BuyBtnTrans.gameObject);
            Assert.True(Engine.PumpUntil(() => ErrorShown("Purchase failed.")));
            GameServerHost.Order order = Assert.Single(GameWorld.Host.Orders);
            Assert.Equal(5001, order.ProductID);
            Assert.Equal(account.PlayerID, order.PlayerID);
            Assert.Equal(GameServerHost.ServerID, order.ServerID);
            // The charge request is recorded with the order's id and these exact values. No charge
            // success follows a declined purchase.
            Assert.Equal(new object[] { order.OrderID, "5001", 6.0, "USD", 0.0, "GooglePlay" }, Args("TDGAVirtualCurrency.OnChargeRequest")[0]);
            Assert.Empty(Args("TDGAVirtualCurrency.OnChargeSuccess"));
            // A declined purchase must leave the gold unchanged on both the server and the client.
            Assert.Equal(PlayerState.StartingGold, player.Gold);
            Assert.Equal(PlayerState.StartingGold, Wars_Values.p_data.p_moneyG);

            // The test's own call pays the next purchase: the order is placed again and the store pays it.
            UnityPurchasing.payNextPurchase = true;
            MenuScene.Tap(Prop(menu, 5001).m_BuyBtnTrans.gameObject);
            Assert.True(Engine.PumpUntil(() => ErrorShown("Purchase complete.")));
            Assert.Equal(2, GameWorld.Host.Orders.Count);
            Assert.Equal(new object[] { GameWorld.Host.Orders[1].OrderID }, Assert.Single(Args("TDGAVirtualCurrency.OnChargeSuccess")));
            // The flag is cleared once used, so it pays only one purchase.
            Assert.False(UnityPurchasing.payNextPurchase);
        }

        [Fact]
        public void RefusedOrderShowsPurchaseFailedAndStartsNoStorePurchase()
        {
            GameWorld.LogIn("Captain", 2);
            MenuScene menu = OpenStoreWithSdk();
            // With orders refused, the order step fails before any store purchase. payNextPurchase
            // is set only to show that no purchase consumed it.
            GameWorld.Host.RefuseOrdersWith = -1;
            UnityPurchasing.payNextPurchase = true;

            MenuScene.Tap(Prop(menu, 5002).m_BuyBtnTrans.gameObject);
            Assert.True(Engine.PumpUntil(() => ErrorShown("Purchase failed.")));
            // The extra half second gives a late order or charge request time to appear before the
            // empty checks.
            Engine.PumpFor(0.5f);

            Assert.Empty(GameWorld.Host.Orders);
            Assert.Empty(Args("TDGAVirtualCurrency.OnChargeRequest"));
            Assert.True(UnityPurchasing.payNextPurchase);
        }

        [Fact]
        public void SdkPayCallbackRaisesThePayEventOfItsReturnCode()
        {
            // The fixture shares the world, so the game is loaded only if no earlier test already
            // did.
            if (SDKHandler.ins == null) GameWorld.Load();
            var raised = new List<string>();
            // Assigning with = drops handlers left from earlier tests. The += below then adds a
            // second OnSdkPay handler to capture the info.
            EventClass.OnSdkPay = info => raised.Add("pay");
            EventClass.OnSdkPayError = info => raised.Add("error");
            EventClass.OnSdkPayCancel = info => raised.Add("cancel");
            var payInfo = new ZenPayInfo();
            ZenPayInfo handed = null;
            EventClass.OnSdkPay += info => handed = info;

            // Codes 1, 0 and 2 raise pay, error and cancel in turn. Code 3 raises nothing, so only
            // three entries are recorded.
            SDKHandler.ins.OnPayFinished(1, payInfo, "{}");
            SDKHandler.ins.OnPayFinished(0, payInfo, "{}");
            SDKHandler.ins.OnPayFinished(2, payInfo, "{}");
            SDKHandler.ins.OnPayFinished(3, payInfo, "{}");

            Assert.Equal(new[] { "pay", "error", "cancel" }, raised);
            Assert.Same(payInfo, handed);
        }

        [Fact]
        public void QuickBuyPanelsSendTheBuyAndHandRealMoneyGoodsToTheSdkAsJson()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2);
            MenuScene menu = MenuScene.Build();
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer));
            // BuyRequests is the host's live list of (player id, request) pairs, so the waits
            // below watch its count grow.
            List<KeyValuePair<int, Req_BuyProduct>> requests = GameWorld.Host.BuyRequests;

            // The fuel gauge opens the quick purchase of the fuel can, bought with gold.
            MenuScene.Tap(menu.MainMenu.EnergyBtn);
            MenuScene.Tap(menu.FastBuyEnergy.m_ConfirmBtn);
            Assert.True(Engine.PumpUntil(() => requests.Count == 1));
            AssertBuy(requests[0], account.PlayerID, 1301, 1);

            // A store good bought two at a time through the quantity dialog.
            MenuScene.Tap(menu.MainMenu.ShopBtn);
            MenuScene.Tap(Prop(menu, 1001).m_BuyBtnTrans.gameObject);
            // The add button raises the quantity from 1 to 2 before confirming.
            MenuScene.Tap(menu.ConfirmBuy.m_AddBtn);
            MenuScene.Tap(menu.ConfirmBuy.m_ConfirmBtn);
            Assert.True(Engine.PumpUntil(() => requests.Count == 2));
            AssertBuy(requests[1], account.PlayerID, 1001, 2);

            // A real-money good goes to the SDK's pay as the product JSON of the signed-in platform user.
            SDKHandler.ins.OnLoginFinished(1, SdkAnswer("uc1001", "k", "Sailor"));
            menu.ConfirmBuy.Init(NorneDor.CfgMgr.Instance.GetFromUniqueDic<NorneDor.WarsStoreCfg>(NorneDor.CfgType.WarsStore, 5002));
            MenuScene.Tap(menu.ConfirmBuy.m_AddBtn);
            // The JSON is captured from the log line, since this build hands the product only to
            // the log.
            string paid = SdkPayArgument(() => MenuScene.Tap(menu.ConfirmBuy.m_ConfirmBtn));
            var product = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(paid);
            // SimpleJson reads JSON integers as long, so the expected values are long literals.
            Assert.Equal(5002L, product["goodsid"]);
            Assert.Equal(2L, product["goodscount"]);
            Assert.Equal(30L, product["price"]);
            Assert.Equal("uc1001", product["userid"]);
            Assert.Equal((long)LoginPanel.MGameId, product["gameid"]);
            Assert.Equal("Gold Chest (large)", product["goodsname"]);
            Engine.PumpFor(0.5f);
            // A real-money good sends no buy request to the host, so the count stays at the two
            // earlier buys.
            Assert.Equal(2, requests.Count);
        }

        // A fresh game on the title screen, LoginPanel started (listening to the SDK's events).
        static void TitleScreen()
        {
            GameWorld.Load();
            // TitleLogin.Ready is awaited so LoginPanel is listening before an SDK callback is
            // played.
            Assert.True(Engine.PumpUntil(() => TitleLogin.Ready));
        }

        static void AssertBuy(KeyValuePair<int, Req_BuyProduct> request, int playerID, int productID, int count)
        {
            Assert.Equal(playerID, request.Key);
            Assert.Equal(productID, request.Value.productID);
            Assert.Equal(count, request.Value.count);
            Assert.Equal((int)NorneDor.GoodsType.GOLD_MONEY, request.Value.moneyType);
            // Every buy in these tests is paid in gold with givePlayerID -1.
            Assert.Equal(-1, request.Value.givePlayerID);
        }

        // The menu with the store open on the real-money tab, shown when the SDK is open.
        static MenuScene OpenStoreWithSdk()
        {
            MenuScene menu = MenuScene.Build();
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer));
            // IsOpenSDK is set before the store opens, because the real-money tab is shown only
            // when the SDK is open.
            GameSetting.ins.IsOpenSDK = true;
            MenuScene.Tap(menu.MainMenu.ShopBtn);
            MenuScene.Tap(menu.Store.Bottom_Buttons[(int)EnumProductGroup.GooglePlay]);
            return menu;
        }

        static StoreProp Prop(MenuScene menu, int id)
        {
            // A good is found by the int each child carries in UIContext. The throw gives a
            // readable failure instead of a null.
            foreach (Transform child in menu.Store.m_PropsTrans)
                if (UIContext.Get<int>(child.gameObject) == id) return child.GetComponent<StoreProp>();
            throw new InvalidOperationException("the store shows no good " + id);
        }

        static bool ErrorShown(string text)
        {
            // The message must be shown (active) with exactly this text. A hidden entry with the
            // same text does not count.
            return MonoSingleton<ErrorMessage>.Instance.MessageList.Exists(t => t.gameObject.activeSelf && t.text == text);
        }

        // What the platform SDK answers a login or a switch with.
        static string SdkAnswer(string userId, string key, string nickName)
        {
            return "{\"state\":\"1\",\"ret\":\"0\",\"msg\":\"\",\"userId\":\"" + userId + "\",\"key\":\"" + key
                + "\",\"time\":" + GameServerHost.Now() + ",\"nickName\":\"" + nickName + "\"}";
        }

        // SDKHandler.Pay(string) hands the product to the SDK's log line in this build: read it there.
        static string SdkPayArgument(Action pay)
        {
            const string prefix = "SDKHandler.Pay.payInfoStr:";
            // DebugHandler's private static log switch is turned on through reflection so the pay
            // call writes its log line.
            FieldInfo logSwitch = typeof(DebugHandler).GetField("m_IsOpenLog", BindingFlags.NonPublic | BindingFlags.Static);
            TextWriter console = Console.Out;
            var log = new StringWriter();
            logSwitch.SetValue(null, true);
            Console.SetOut(log);
            try
            {
                pay();
            }
            finally
            {
                // The console writer and the log switch are reset even if the pay call throws, so
                // later tests log as before.
                Console.SetOut(console);
                logSwitch.SetValue(null, false);
            }
            // Lines are split on '\n'. Trim drops a trailing '\r' and spaces from the captured
            // JSON.
            foreach (string line in log.ToString().Split('\n'))
                if (line.Contains(prefix)) return line.Substring(line.IndexOf(prefix) + prefix.Length).Trim();
            throw new InvalidOperationException("nothing was handed to the SDK's pay");
        }

        static List<object[]> Args(string method)
        {
            var found = new List<object[]>();
            // The lock is taken because the recorded calls are a shared static list, as in the
            // other readers.
            lock (TalkingDataGA.calls)
                foreach (TalkingDataGA.Call call in TalkingDataGA.calls)
                    if (call.method == method) found.Add(call.args);
            return found;
        }

        static string[] Events()
        {
            var ids = new List<string>();
            // The first argument of each OnEvent call is the event id.
            foreach (object[] args in Args("TalkingDataGA.OnEvent")) ids.Add((string)args[0]);
            return ids.ToArray();
        }
    }
}
