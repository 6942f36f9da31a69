// The main menu and its services, through MainMenuPanel on the Menu scene (MenuScene)
// against the game-server stand-in.
using System;
using System.Globalization;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : IClassFixture<GameWorld>
    {
        const string ClockFormat = "yyyy/MM/dd HH:mm:ss";

        [Fact]
        public void MainMenuFillsDocksFromServerSavesChosenDockAndTicksServerClock()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            // The starting ship (the first nation's first ship, class 0) is in dock 0; a second one in dock 1.
            ShipState second = player.AddShip(2, "Seawind", 1, GameServerHost.Now());

            MenuScene menu = MenuScene.Build();
            MainMenuPanel panel = menu.MainMenu;
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer));

            // The wars info the login asked for is the player's, shown on the menu.
            PlayerData data = Wars_Values.p_data;
            Assert.True(data.isGotDataFromServer);
            Assert.Equal(player.Gold.ToString(), panel.GoldCoinText.text);
            Assert.Equal(player.NormalMoney.ToString(), panel.SilverCoinText.text);
            Assert.Equal("Lv.1", panel.PlayerLevelText.text);
            Assert.Equal(PlayerState.StartingDocks, data.p_dockOwned);

            // The ships fill the dock list: two ships, an empty dock, then the way to the store.
            Assert.Equal("Resolute", panel.ShipButtons[0].NameText.text);
            Assert.Equal(Wars_Values.ShipInfo(0).year.ToString(), panel.ShipButtons[0].LevelText.text);
            Assert.Equal("Seawind", panel.ShipButtons[1].NameText.text);
            Assert.Equal(player.Displacement(second), data.p_ships[1].displacement);
            Assert.True(panel.ShipButtons[2].EmptyObj.activeSelf);
            Assert.True(panel.ShipButtons[3].BuyObj.activeSelf);
            // With no dock chosen before, the first ship is shown and the battle can start.
            Assert.Equal(0, data.GetDockSelected());
            Assert.True(panel.BattleButtonObj.GetComponent<UnityEngine.UI.Button>().interactable);

            // Choosing the second dock selects it and keeps the choice for this player.
            MenuScene.Tap(panel.ShipButtons[1].gameObject);
            Assert.Equal(1, data.GetDockSelected());
            Assert.Equal(1, PlayerPrefs.GetInt(account.PlayerID + "SaveDockSelected"));
            Assert.Same(panel.ShipButtons[1].transform, panel.SelectUI.transform.parent);

            // The clock shows the server time kept by TimeSystem, moving with the engine's time.
            DateTime before = DateTime.ParseExact(panel.ServerTimeText.text, ClockFormat, CultureInfo.InvariantCulture);
            double serverBefore = MonoSingleton<TimeSystem>.Instance.GetServerTime();
            Engine.PumpFor(5f);
            double serverAfter = MonoSingleton<TimeSystem>.Instance.GetServerTime();
            DateTime after = DateTime.ParseExact(panel.ServerTimeText.text, ClockFormat, CultureInfo.InvariantCulture);
            Assert.InRange(serverAfter - serverBefore, 4.9, 5.2);
            Assert.InRange((after - before).TotalSeconds, 4, 6);
        }

        [Fact]
        public void FuelSystemCountsTheRecoveryDownAndShowsAChangedAmount()
        {
            GameServerHost.Account account = GameWorld.LogIn("Stoker", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            // 50 fuel, one point due: the start asks for it, and the next is due in 355 seconds.
            player.Fuel = 50;
            player.LastRecoverFuelTime = GameServerHost.Now() - GameServerHost.FuelRecoverInterval - 5;
            MenuScene menu = MenuScene.Build();
            FuelSystem fuel = menu.MainMenu.FuelSystemComp;
            Assert.True(Engine.PumpUntil(() => fuel.PlayerEnergyText.text == "51" && fuel.EnergyCounterText.text.StartsWith("05:")));
            Assert.Equal(51, player.Fuel);
            string before = fuel.EnergyCounterText.text;
            Engine.PumpFor(3f);
            Assert.True(string.CompareOrdinal(fuel.EnergyCounterText.text, before) < 0, before + " then " + fuel.EnergyCounterText.text);

            // A wars-info change shows the new amount and is kept for the player.
            GameWorld.Host.ChangeGoods(player, GoodsType.Fuel, 20);
            Assert.True(Engine.PumpUntil(() => fuel.PlayerEnergyText.text == "71"));
            Assert.Equal(71, Wars_Values.p_data.p_fuel);

            // At the end of the count the next point is asked for (six minutes have passed on the server too).
            player.LastRecoverFuelTime -= GameServerHost.FuelRecoverInterval;
            Assert.True(Engine.PumpUntil(() => fuel.PlayerEnergyText.text == "72", 1f, 20));
            Assert.Equal(72, player.Fuel);

            // A fuel can bought from the fuel gauge's quick purchase is used at once: its 100 fuel
            // is shown, and nothing goes into the inventory.
            MenuScene.Tap(menu.MainMenu.EnergyBtn);
            Assert.True(menu.FastBuyEnergy.gameObject.activeSelf);
            MenuScene.Tap(menu.FastBuyEnergy.m_ConfirmBtn);
            Assert.True(Engine.PumpUntil(() => fuel.PlayerEnergyText.text == "172" && !menu.FastBuyEnergy.gameObject.activeSelf));
            Assert.Equal(172, player.Fuel);
            Assert.Equal(PlayerState.StartingGold - 10, player.Gold);
            Assert.Empty(player.Goods);

            // The full tank sits for an hour, then a battle's cost takes it below full: the
            // recovery starts over (the next point six minutes away), none of the hour comes back.
            player.LastRecoverFuelTime = GameServerHost.Now() - 3600;
            GameWorld.Host.ChangeGoods(player, GoodsType.Fuel, -60);
            Assert.True(Engine.PumpUntil(() => fuel.PlayerEnergyText.text == "112" && fuel.EnergyCounterText.text.StartsWith("05:")));
            Engine.PumpFor(2f);
            Assert.Equal(112, player.Fuel);
            Assert.Equal("112", fuel.PlayerEnergyText.text);
        }
    }
}
