// Activities: the activity window (ActivityPanel) with the monthly sign-in grid
// (MonthSignCtrl, MonSignRewardItem) and the paid offers (OtherRewardItem), on the Menu scene
// (MenuScene, ShipsScene) against the game-server stand-in.
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ActivityTests : IClassFixture<GameWorld>
    {
        /// <summary>WarsActivityCfg: the monthly sign-in (28 days; day 1 pays package 3003, 2000 silver and two fuel cans) and the supply offer.</summary>
        const int MonthSign = 1, SignInDays = 28;

        [Fact]
        public void TodaysSignInRewardIsClaimedOnceAndTheNextDayWaits()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            PlayerData data = Wars_Values.p_data;
            Assert.True(Engine.PumpUntil(() => data.isGotShipInfoFromServer));

            // Opening the window asks for the activities: the sign-in grid, day 1 to claim.
            UIManager.ins.SetUIVisible<ActivityPanel>("ActivityPanel", true);
            MonthSignCtrl sign = ships.Activity.monthSignCtrl;
            Assert.True(Engine.PumpUntil(() => data.curMonSignActID == MonthSign && Days(sign).Count == SignInDays));
            List<MonSignRewardItem> days = Days(sign);
            Assert.True(days[0].AllowRewardImg.activeSelf);
            Assert.False(days[1].AllowRewardImg.activeSelf);
            Assert.False(days[0].VIP.activeSelf);
            Assert.True(days[6].VIP.activeSelf);
            Assert.True(sign.SignBtn.activeSelf);
            Assert.False(sign.SignedBtn.activeSelf);
            // The offers: one row per reward, with its gold price.
            List<OtherRewardItem> offers = ships.Activity.OtherRewardItem_Parent.GetComponentsInChildren<OtherRewardItem>().ToList();
            Assert.Equal(2, offers.Count);
            Assert.Equal("Supply Offer", offers[0].Act_Tip.text);
            Assert.Contains("100", offers[0].But_Pay.GetComponentInChildren<Text>().text);

            // Signing: day 1's package is paid, the day shows claimed and the sign button is gone.
            MenuScene.Tap(sign.SignBtn);
            Assert.True(Engine.PumpUntil(() => days[0].RewardedMask.activeSelf));
            Assert.Equal(1, player.Activities[MonthSign].finishTask);
            Assert.Equal(PlayerState.StartingNormalMoney + 2000, player.NormalMoney);
            Assert.Contains(player.Goods, g => g.goodsID == 105 && g.goodsNum == 2);
            Assert.False(days[0].AllowRewardImg.activeSelf);
            Assert.False(sign.SignBtn.activeSelf);
            Assert.True(sign.SignedBtn.activeSelf);
            Assert.DoesNotContain(data.m_ActivityInfoList.Find(a => a.ActivityID == MonthSign).ActivityRewardList, r => r.RewardState == RewardState.AllowRewared);

            // The same day again: shown anew, nothing to claim; a claim of day 2 is refused.
            UIManager.ins.SetUIVisible<ActivityPanel>("ActivityPanel", false);
            UIManager.ins.SetUIVisible<ActivityPanel>("ActivityPanel", true);
            Engine.PumpFor(0.2f);
            days = Days(sign);
            Assert.True(days[0].RewardedMask.activeSelf);
            Assert.False(days[1].AllowRewardImg.activeSelf);
            Assert.False(sign.SignBtn.activeSelf);
            Assert.True(sign.SignedBtn.activeSelf);
            Singleton<ServerEventMgr>.Instance.RequestGetActAward(MonthSign, "2", 1);
            Engine.PumpFor(0.2f);
            Assert.Equal(1, player.Activities[MonthSign].finishTask);
            Assert.Equal(PlayerState.StartingNormalMoney + 2000, player.NormalMoney);
        }

        [Fact]
        public void APaidOfferIsBoughtOnceForItsGoldPrice()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2, p => p.Gold = 250);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotDataFromServer));
            UIManager.ins.SetUIVisible<ActivityPanel>("ActivityPanel", true);
            Assert.True(Engine.PumpUntil(() => ships.Activity.OtherRewardItem_Parent.GetComponentsInChildren<OtherRewardItem>().Length == 2));
            OtherRewardItem offer = ships.Activity.OtherRewardItem_Parent.GetComponentsInChildren<OtherRewardItem>()[0];
            Assert.False(offer.But_IsRewarded.activeSelf);

            // Its price (100 gold, the first number of its RewardID) is confirmed, then paid; the
            // package (two ammo crates and a promotion letter) comes and the row shows it bought.
            MenuScene.Tap(offer.But_Pay);
            ActivityConfirmBuyPanel confirm = ships.Activity.activityConfirmBuyPanel;
            Assert.True(confirm.gameObject.activeSelf);
            Assert.Equal("100", confirm.Price.text);
            MenuScene.Tap(confirm.ConfirmBtn);
            Assert.True(Engine.PumpUntil(() => offer.But_IsRewarded.activeSelf));
            Assert.False(offer.But_Pay.activeSelf);
            Assert.Equal(250 - 100, player.Gold);
            Assert.Equal(1, player.Activities[2].finishTask);
            Assert.Contains(player.Goods, g => g.goodsID == 107 && g.goodsNum == 1);
            // The other offer stays to be bought.
            Assert.True(ships.Activity.OtherRewardItem_Parent.GetComponentsInChildren<OtherRewardItem>()[1].But_Pay.activeSelf);
        }

        // The live day cells of the grid, in order.
        static List<MonSignRewardItem> Days(MonthSignCtrl sign)
        {
            return sign.MonSignRewardItem_Parent.GetComponentsInChildren<MonSignRewardItem>(true).ToList();
        }
    }
}
