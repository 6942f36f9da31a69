// The store: GameStorePanel opened from the main menu (MenuScene), its products
// bought through ConfirmBuyPanel or given through SendGoodsPanel, against the stand-in's store.
using GameServer;
using MsgClass;
using NorneDor;
using GoodsType = GameServer.GoodsType;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test logs in its own player. The GameWorld fixture is created once and shared by every
    /// test in the class, so whatever a test changes on the host stays there for the tests after
    /// it.
    /// </summary>
    public class StoreTests : IClassFixture<GameWorld>
    {
        /// <summary>
        /// Product IDs used as keys both in the server's PlayerState.ProductBuys and in the
        /// client's productBuyDataList.
        /// </summary>
        const int DailyBox = 1201, MedalBox = 1202;

        /// <summary>
        /// The shop button is tapped only after the client has its ship info and a non-empty item
        /// list. It returns only once the buy data for DailyBox has reached the client, so a test
        /// can read prices and limits straight away.
        /// </summary>
        static MenuScene OpenStore(PlayerState player)
        {
            MenuScene menu = MenuScene.Build();
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer && Wars_Values.p_data.ItemList.Count > 0));
            MenuScene.Tap(menu.MainMenu.ShopBtn);
            Assert.True(menu.Store.gameObject.activeSelf);
            // The buy data holds a record of every product with a buy limit, the daily box's among them.
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.productBuyDataList.Exists(d => d.productID == DailyBox)));
            return menu;
        }

        // The product shown under that name on the open tab.
        static StoreProp Prop(MenuScene menu, string name)
        {
            // Passing true includes inactive children, so a product hidden at its limit is still
            // found and its activeSelf can be checked. The first product whose label matches
            // exactly is returned, and null if none does.
            foreach (StoreProp prop in menu.Store.m_PropsTrans.GetComponentsInChildren<StoreProp>(true))
                if (prop.m_NameText.text == name) return prop;
            return null;
        }

        internal static bool ErrorShown(string text)
        {
            // Matches only message objects that are active and whose text is exactly equal, so an
            // old message that has been hidden does not count.
            return MonoSingleton<ErrorMessage>.Instance.MessageList.Exists(t => t.gameObject.activeSelf && t.text == text);
        }

        [Fact]
        public void StoreFetchesBuyDataAndAGoodBoughtWithGoldArrivesAsTheGoldFalls()
        {
            GameServerHost.Account account = GameWorld.LogIn("Buyer", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            // Seeded on the server before the store opens, with lastBuyTime set to now so that the
            // purchase counts as made today.
            player.ProductBuys[DailyBox] = new ProductBuyData { productID = DailyBox, buyNum = 1, lastBuyTime = GameServerHost.Now() };
            MenuScene menu = OpenStore(player);
            // The buy data came with the opening: one daily box bought today, so the next costs its second price.
            Assert.Equal(1, Wars_Values.p_data.productBuyDataList.Find(d => d.productID == DailyBox).buyNum);
            MenuScene.Tap(menu.Store.Bottom_Buttons[2]);
            Assert.Equal("60", Prop(menu, "Daily Supply Box").m_MoneyCostText.text);

            MenuScene.Tap(menu.Store.Bottom_Buttons[0]);
            StoreProp kit = Prop(menu, "Repair Kit");
            Assert.Equal("20", kit.m_MoneyCostText.text);
            MenuScene.Tap(kit.m_BuyBtnTrans.gameObject);
            Assert.True(menu.ConfirmBuy.gameObject.activeSelf);
            // Each tap on add raises the amount by one, from 1 to 3. The cost shown is then 3 × 20
            // = 60.
            MenuScene.Tap(menu.ConfirmBuy.m_AddBtn);
            MenuScene.Tap(menu.ConfirmBuy.m_AddBtn);
            Assert.Equal("60", menu.ConfirmBuy.m_NeedMoneyText.text);
            MenuScene.Tap(menu.ConfirmBuy.m_ConfirmBtn);

            // The server's UnlockScreen closes the panel and the waiting box: no time-out follows.
            Assert.True(Engine.PumpUntil(() => !menu.ConfirmBuy.gameObject.activeSelf && menu.Store.m_GoldText.text == "40" && !MessageBox.ins.m_RootObj.activeSelf));
            Assert.Equal(PlayerState.StartingGold - 60, player.Gold);
            Assert.Equal(40, Wars_Values.p_data.p_moneyG);
            // The purchase shows up as a single stack in item slot 0, holding the 3 kits that were
            // bought.
            ItemInfo slot = Wars_Values.p_data.GetItemByID(0);
            Assert.Equal(101, slot.ItemID);
            Assert.Equal(3, slot.Count);
            Assert.True(ErrorShown("Purchase complete."));
        }

        [Fact]
        public void NotEnoughGoldWarnsAndSendsNothing()
        {
            GameServerHost.Account account = GameWorld.LogIn("Poor", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            // ChangeGoods is given a change in gold, not a new total. Adding 10 - Gold leaves
            // exactly 10 gold, which is below the kit's price of 20.
            GameWorld.Host.ChangeGoods(player, GoodsType.Gold, 10 - player.Gold);
            MenuScene menu = OpenStore(player);
            Assert.Equal(10, Wars_Values.p_data.p_moneyG);
            MenuScene.Tap(Prop(menu, "Repair Kit").m_BuyBtnTrans.gameObject);
            MenuScene.Tap(menu.ConfirmBuy.m_ConfirmBtn);

            Assert.True(MessageBox.ins.m_OkBtn.gameObject.activeInHierarchy, MessageBox.ins.m_ContentText.text);
            Assert.Equal("Not enough gold.", MessageBox.ins.m_ContentText.text);
            // Pumping for half a second gives any stray request time to reach the server. The
            // server state checked afterwards must still be untouched, and the confirm panel must
            // stay open.
            Engine.PumpFor(0.5f);
            Assert.True(menu.ConfirmBuy.gameObject.activeSelf);
            Assert.Equal(10, player.Gold);
            Assert.Empty(player.ProductBuys);
            Assert.Empty(player.Goods);
        }

        [Fact]
        public void BoughtOutProductsAreHiddenOrHeldAtTheirLimit()
        {
            GameServerHost.Account account = GameWorld.LogIn("Collector", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            // The medal box has a limit of one, so buyNum 1 uses it up. The daily box allows three
            // a day, so buyNum 2 leaves exactly one.
            player.ProductBuys[MedalBox] = new ProductBuyData { productID = MedalBox, buyNum = 1, lastBuyTime = GameServerHost.Now() };
            player.ProductBuys[DailyBox] = new ProductBuyData { productID = DailyBox, buyNum = 2, lastBuyTime = GameServerHost.Now() };
            MenuScene menu = OpenStore(player);
            MenuScene.Tap(menu.Store.Bottom_Buttons[2]);

            // One medal box per captain: bought, so no longer offered.
            Assert.False(Prop(menu, "Medal Supply Box").gameObject.activeSelf);
            // Two of three daily boxes bought today: one more at the third price, not two.
            StoreProp daily = Prop(menu, "Daily Supply Box");
            Assert.True(daily.gameObject.activeSelf);
            Assert.Equal("90", daily.m_MoneyCostText.text);
            MenuScene.Tap(daily.m_BuyBtnTrans.gameObject);
            // With only one purchase left, add leaves the amount at 1 and shows the limit message
            // instead.
            MenuScene.Tap(menu.ConfirmBuy.m_AddBtn);
            Assert.Equal("1", menu.ConfirmBuy.m_AmountText.text);
            Assert.True(ErrorShown("You cannot buy more of this item."));

            MenuScene.Tap(menu.ConfirmBuy.m_ConfirmBtn);
            // Buying the last allowed box hides its row, just as the medal box row is hidden.
            Assert.True(Engine.PumpUntil(() => !daily.gameObject.activeSelf));
            Assert.Equal(PlayerState.StartingGold - 90, player.Gold);
            Assert.Equal(3, player.ProductBuys[DailyBox].buyNum);
        }

        [Fact]
        public void AGiftArrivesInTheOtherPlayersMail()
        {
            GameServerHost.Account account = GameWorld.LogIn("Giver", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            // Disposing the second connection at the end of the using block logs the friend out,
            // even when an assertion fails.
            using (OtherPlayer friend = OtherPlayer.LogIn("Friend"))
            {
                MenuScene menu = OpenStore(player);
                // Two daily boxes, a product with a buy limit never bought.
                MenuScene.Tap(menu.Store.Bottom_Buttons[2]);
                StoreProp box = Prop(menu, "Daily Supply Box");
                Assert.True(box.m_GiveBtn.activeSelf);
                MenuScene.Tap(box.m_GiveBtn);
                SendGoodsPanel gift = menu.Store.m_SendGoodsPanel;
                Assert.True(gift.gameObject.activeSelf);
                MenuScene.Tap(gift.m_AddBtn);
                Assert.Equal("2", gift.m_AmountText.text);
                Assert.Equal("60", gift.m_NeedMontyText.text);
                // The recipient is entered by player ID. Title and content are the mail's fields,
                // and the title is checked again on the received mail.
                gift.m_ToIDInput.text = friend.State.PlayerID.ToString();
                gift.m_TitleInput.text = "For you";
                gift.m_ContentInput.text = "Fair winds";
                MenuScene.Tap(gift.m_SentBtn);

                // Waits for exactly one new-mail notification to the friend and for the gift panel
                // to close.
                Assert.True(Engine.PumpUntil(() => friend.Received<Ans_NotifyNewMail>(SToCEventCode.NTYC_NotifyNewMail).Count == 1 && !gift.gameObject.activeSelf));
                MailInfo mail = friend.Received<Ans_NotifyNewMail>(SToCEventCode.NTYC_NotifyNewMail)[0].mail[0];
                Assert.Equal("For you", mail.title);
                Assert.Equal("Giver", mail.senderName);
                Assert.Equal(104, mail.mailAwardInfo[0].goodsID);
                Assert.Equal(2, mail.mailAwardInfo[0].goodsNum);
                // The friend's server-side mailbox holds exactly one mail with the notified
                // mailID, so the gift was stored and not only announced.
                Assert.Single(friend.State.Mails, m => m.mailID == mail.mailID);
                // The giver paid and keeps nothing.
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.p_moneyG == PlayerState.StartingGold - 60));
                // The gift goes only into the friend's mail. The giver pays 60 but receives no
                // goods.
                Assert.Empty(player.Goods);
            }
        }
    }
}
