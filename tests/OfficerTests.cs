// Officers: the officer list (OfficerInventoryPanel), a ship's officer places
// (ShipOfficerPanel, OfficerSlotPanel), the ID card, the promotion (OfficerPromotionPanel) and
// the dismissal, on the Menu scene (MenuScene, ShipsScene) against the game-server stand-in.
using System.Collections.Generic;
using System.Linq;
using GameServer;
using MsgClass;
using NorneDor;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class OfficerTests : IClassFixture<GameWorld>
    {
        /// <summary>The promotion letter WarsOfficerTransferCfg asks for a first promotion.</summary>
        const int PromotionLetter = 107;

        [Fact]
        public void OfficersArriveGoAboardAndAshoreAndAPromotionTakesTheTransferGoodsOnce()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            int now = GameServerHost.Now();
            // Two Lt. Carters at their level limit (10), the first one published first.
            PlayerOfficerInfo carter = player.AddOfficer(1, 10, now - 100);
            PlayerOfficerInfo second = player.AddOfficer(1, 10, now);
            player.Goods.Add(new PlayerGoodsInfo { slotID = 0, goodsType = (int)GameServer.GoodsType.Item, goodsID = PromotionLetter, goodsNum = 1 });

            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            PlayerData data = Wars_Values.p_data;
            Assert.True(Engine.PumpUntil(() => data.isGotShipInfoFromServer && data.OfficerDic.Count == 2));

            // The officer list, opened from the main menu: one icon per owned slot, the officers first.
            MenuScene.Tap(menu.MainMenu.OfficerBtn);
            OfficerInventoryPanel inventory = ships.OfficerInventory;
            Assert.True(inventory.PanelBody.activeSelf);
            Assert.False(menu.MainMenu.gameObject.activeSelf);
            List<OfficerIcon> icons = Icons(ships);
            Assert.Equal(PlayerState.StartingOfficerSlots, icons.Count);
            Assert.True(icons[0].Body.activeSelf);
            Assert.Equal("10", icons[0].LvText.text);
            Assert.True(icons[1].Body.activeSelf);
            Assert.False(icons[2].Body.activeSelf);
            Assert.EndsWith("2/" + PlayerState.StartingOfficerSlots, inventory.Counter.text);

            // Aboard: the ship's first place opens the list for choosing, the ID card puts him on.
            MenuScene.Tap(inventory.Return);
            UIManager.ins.SetUIVisible<ShipOfficerPanel>("ShipOfficerPanel", true);
            OfficerSlotPanel place = Places(ships)[0];
            Assert.False(place.SubList.activeSelf);
            MenuScene.Tap(place.gameObject);
            MenuScene.Tap(icons[0].gameObject);
            Assert.Equal(Wars_Values.stringsDic[IDCardPanel.SelectMsg], inventory.IDCard.SelectText.text);
            MenuScene.Tap(inventory.IDCard.Select);
            Assert.True(Engine.PumpUntil(() => carter.dock == 0 && data.OfficerDic[carter.dataID].Dock == 0 && !MessageBox.ins.m_RootObj.activeSelf));
            Assert.Equal(0, carter.setsID);
            Assert.True(place.SubList.activeSelf);
            Assert.Equal("Lt. Carter", place.OfficerName.text);
            Assert.Equal(carter.dataID, data.p_ships[0].officers[0].ServerID);

            // Ashore again from the place's remove button: the place empties.
            MenuScene.Tap(place.RemoveOfficer);
            Assert.True(Engine.PumpUntil(() => data.OfficerDic[carter.dataID].Dock == -1));
            Assert.Equal(-1, carter.dock);
            Assert.False(place.SubList.activeSelf);

            // A promotion from the list's ID card: the money and the letter are taken, the officer
            // becomes the next rank's (WarsOfficerCfg TransferID 3) at level 1.
            MenuScene.Tap(inventory.Return);
            MenuScene.Tap(ships.ShipOfficers.Return);
            MenuScene.Tap(menu.MainMenu.OfficerBtn);
            HoldInventory(PromotionLetter, 1);
            MenuScene.Tap(icons[0].gameObject);
            Assert.Equal(Wars_Values.stringsDic[IDCardPanel.PromotionMsg], inventory.IDCard.SelectText.text);
            MenuScene.Tap(inventory.IDCard.Select);
            OfficerPromotionPanel promotion = inventory.PromotionUI;
            Assert.True(promotion.gameObject.activeSelf);
            Assert.True(promotion.IconList[0].gameObject.activeSelf);
            Assert.Equal("5000", promotion.MoneyNum.text);
            MenuScene.Tap(promotion.PromotionBtn);
            Assert.True(Engine.PumpUntil(() => data.OfficerDic[carter.dataID].ID == 3));
            Assert.Equal(3, carter.officerID);
            Assert.Equal(1, carter.level);
            Assert.Equal(PlayerState.StartingNormalMoney - 5000, player.NormalMoney);
            Assert.DoesNotContain(player.Goods, g => g.goodsID == PromotionLetter);
            Assert.Equal("Lt. Cdr. Carter", data.OfficerDic[carter.dataID].OfficerName);
            Assert.Equal(Wars_Values.stringsDic[OfficerPromotionPanel.PromotionSuccessMsg], MessageBox.ins.m_ContentText.text);
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);

            // The second Lt. Carter, with the letter used up: the check refuses before sending.
            HoldInventory(PromotionLetter, 0);
            MenuScene.Tap(promotion.Return);
            MenuScene.Tap(icons[1].gameObject);
            MenuScene.Tap(inventory.IDCard.Select);
            MenuScene.Tap(promotion.PromotionBtn);
            Assert.Equal(Wars_Values.stringsDic[OfficerPromotionPanel.PromotionIllegalMsg], MessageBox.ins.m_ContentText.text);
            Engine.PumpFor(0.5f);
            Assert.Equal(1, second.officerID);
            Assert.Equal(1, data.OfficerDic[second.dataID].ID);

            // Put aboard instead, then dismissed from his ID card in the list, for the silver its
            // confirmation offers (20 a rank): he leaves the ship's place and the list.
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);
            MenuScene.Tap(promotion.Return);
            MenuScene.Tap(inventory.Return);
            UIManager.ins.SetUIVisible<ShipOfficerPanel>("ShipOfficerPanel", true);
            MenuScene.Tap(place.gameObject);
            MenuScene.Tap(icons[1].gameObject);
            MenuScene.Tap(inventory.IDCard.Select);
            Assert.True(Engine.PumpUntil(() => second.dock == 0 && data.p_ships[0].officers[0].ServerID == second.dataID));
            MenuScene.Tap(inventory.Return);
            MenuScene.Tap(ships.ShipOfficers.Return);
            MenuScene.Tap(menu.MainMenu.OfficerBtn);
            MenuScene.Tap(icons[1].gameObject);
            MenuScene.Tap(inventory.IDCard.Dismiss);
            Assert.Equal(GamePlayUtility.StringReplaceDigit(IDCardPanel.DismissConfirmMsg, "20"), MessageBox.ins.m_ContentText.text);
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);
            int silver = PlayerState.StartingNormalMoney - 5000 + 20;
            Assert.True(Engine.PumpUntil(() => !data.OfficerDic.ContainsKey(second.dataID) && data.p_moneyN == silver));
            Assert.DoesNotContain(second, player.Officers);
            Assert.Equal(-1, second.dock);
            Assert.Equal(silver, player.NormalMoney);
            Assert.Equal(0, data.p_ships[0].officers[0].ServerID);
            Assert.True(icons[0].Body.activeSelf);
            Assert.False(icons[1].Body.activeSelf);
            Assert.EndsWith("1/" + PlayerState.StartingOfficerSlots, inventory.Counter.text);
            MenuScene.Tap(inventory.Return);
            MenuScene.Tap(menu.MainMenu.OfficerBtn);
            Assert.False(icons[1].Body.activeSelf);
        }

        [Fact]
        public void AnOfficerOfAnotherNationStaysAshore()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            // Lt. Sato (WarsOfficerCfg 2) serves Japan; the player's ship is the US destroyer.
            PlayerOfficerInfo sato = player.AddOfficer(2, 10, GameServerHost.Now());
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            PlayerData data = Wars_Values.p_data;
            Assert.True(Engine.PumpUntil(() => data.isGotShipInfoFromServer && data.OfficerDic.Count == 1));

            MenuScene.Tap(menu.MainMenu.OfficerBtn);
            MenuScene.Tap(ships.OfficerInventory.Return);
            UIManager.ins.SetUIVisible<ShipOfficerPanel>("ShipOfficerPanel", true);
            MenuScene.Tap(Places(ships)[0].gameObject);
            MenuScene.Tap(Icons(ships)[0].gameObject);
            MenuScene.Tap(ships.OfficerInventory.IDCard.Select);
            Assert.True(Engine.PumpUntil(() => MessageBox.ins.m_ContentText.text == Wars_Values.stringsDic[OfficerSlotPanel.NationErrorMsg]));
            Engine.PumpFor(0.5f);
            Assert.Equal(-1, sato.dock);
            Assert.Equal(-1, data.OfficerDic[sato.dataID].Dock);
        }

        // The clones of the list's icon prototype, in order.
        static List<OfficerIcon> Icons(ShipsScene ships)
        {
            return ships.OfficerInventory.IconPrototype.transform.parent.GetComponentsInChildren<OfficerIcon>(true)
                .Where(i => i != ships.OfficerInventory.IconPrototype).ToList();
        }

        // The five places ShipOfficerPanel made from its prototype.
        static List<OfficerSlotPanel> Places(ShipsScene ships)
        {
            return ships.ShipOfficers.GetComponentsInChildren<OfficerSlotPanel>(true)
                .Where(p => p != ships.ShipOfficers.OfficerSlotPrototype).ToList();
        }

        // The client's inventory (one page) holding count of an item in its first slot, as the
        // inventory answer leaves it (kept by the inventory area's join).
        static void HoldInventory(int itemID, int count)
        {
            var page = new ItemInfo[PlayerData.InventorySlotPerPage];
            for (int i = 0; i < page.Length; i++) page[i] = new ItemInfo();
            if (count > 0) page[0].SetItem(itemID, count, 0);
            Wars_Values.p_data.ItemList.Clear();
            Wars_Values.p_data.ItemList.Add(page);
        }
    }
}
