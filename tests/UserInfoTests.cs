// The user info panel and the rename from it, on the main menu against the stand-in.
using GameServer;
using Player;
using Xunit;

namespace Tests
{
    public class UserInfoTests : IClassFixture<GameWorld>
    {
        [Fact]
        public void UserInfoShowsTheStatsAndARenameIsSentAndShown()
        {
            LoginTests.FreshTitle();
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2, p => p.Gold = 1000);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            WarsInfo();
            MainMenuPanel menu = MenuPanels.Build();
            Engine.PumpFor(0.1f);

            TitleLogin.Click(menu.UserInfoClickObj);
            UserInfoPanel info = UIManager.ins.GetCompByName<UserInfoPanel>("UserInfoPanel");
            Assert.True(info.gameObject.activeSelf);
            Assert.Equal("Captain", info.PlayerName_Text.text);
            Assert.Equal("Lv3", info.Level_Text.text);
            Assert.Equal("450/1600", info.Exp_Text.text);
            StatisticItem stats = info.StatisticItemParent.GetComponentInChildren<StatisticItem>();
            Assert.Equal(new[] { "10", "6", "3", "12", "4" }, new[] { stats.text1.text, stats.text2.text, stats.text3.text, stats.text4.text, stats.text5.text });

            TitleLogin.Click(info.PlayerEditBut);
            ChangeNamePanel rename = UIManager.ins.GetCompByName<ChangeNamePanel>("ChangeNamePanel");
            Assert.True(rename.gameObject.activeSelf);
            Assert.Equal("Captain", rename.NameInputField.text);

            // A shipped bad word is refused before anything is sent.
            rename.NameInputField.text = "Moderator1";
            TitleLogin.Click(rename.OkBut);
            Assert.Equal("", rename.NameInputField.text);
            Assert.True(LoginTests.ErrorShown(Wars_Values.stringsDic[5619]));

            rename.NameInputField.text = "Admiral";
            TitleLogin.Click(rename.OkBut);
            Assert.True(LoginTests.Await(() => info.PlayerName_Text.text == "Admiral"));
            Assert.False(rename.gameObject.activeSelf);
            Assert.Equal("Admiral", player.Name);
            Assert.Equal("Admiral", Wars_Values.p_data.playerName);
            Assert.True(LoginTests.ErrorShown(Wars_Values.stringsDic[5620]));
            // The rename is paid with the panel's gold, and the menu shows what is left.
            Assert.True(LoginTests.Await(() => Wars_Values.p_data.p_moneyG == 1000 - rename.GoldCount));
            Assert.Equal(1000 - rename.GoldCount, player.Gold);
            // Closing the info shows the new name on the main menu.
            TitleLogin.Click(info.CloseBtn);
            Assert.Equal("Admiral", menu.PlayerNameText.text);
            Assert.Equal((1000 - rename.GoldCount).ToString(), menu.GoldCoinText.text);
        }

        [Fact]
        public void RenameToANameAnotherPlayerHasIsRefusedAndThePanelStaysOpen()
        {
            LoginTests.FreshTitle();
            GameWorld.Host.GetPlayer(GameWorld.Host.AddAccount("other", GameWorld.LogInPassword).PlayerID).Name = "Admiral";
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2, p => p.Gold = 1000);
            WarsInfo();
            MainMenuPanel menu = MenuPanels.Build();
            Engine.PumpFor(0.1f);
            TitleLogin.Click(menu.UserInfoClickObj);
            UserInfoPanel info = UIManager.ins.GetCompByName<UserInfoPanel>("UserInfoPanel");
            TitleLogin.Click(info.PlayerEditBut);
            ChangeNamePanel rename = UIManager.ins.GetCompByName<ChangeNamePanel>("ChangeNamePanel");

            rename.NameInputField.text = "Admiral";
            TitleLogin.Click(rename.OkBut);
            // The refusal shows the panel again, with the name the player has.
            Assert.True(LoginTests.Await(() => rename.NameInputField.text == "Captain"));
            Assert.True(rename.gameObject.activeSelf);
            Assert.Equal("Captain", GameWorld.Host.GetPlayer(account.PlayerID).Name);
            Assert.Equal("Captain", Wars_Values.p_data.playerName);
            Assert.Equal("Captain", info.PlayerName_Text.text);
            Assert.Equal(1000, GameWorld.Host.GetPlayer(account.PlayerID).Gold);
        }

        // What the player's wars info brings (level, experience, battles), set once the login's own
        // wars info (with the stand-in's gold, enough to rename) has arrived.
        static void WarsInfo()
        {
            Assert.True(LoginTests.Await(() => Wars_Values.p_data.isGotDataFromServer));
            PlayerData data = Wars_Values.p_data;
            data.p_level = 3;
            data.p_exp = 450;
            data.win = 6;
            data.loss = 3;
            data.duce = 1;
            data.shipSunk = 12;
            data.beSunked = 4;
        }
    }
}
