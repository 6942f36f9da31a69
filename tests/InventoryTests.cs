// The inventory: InventoryPanel opened from the main menu (MenuScene) with its
// IconBody slots and ItemDescription, against the stand-in's inventory.
using GameServer;
using MsgClass;
using UnityEngine;
using Xunit;
using GoodsType = GameServer.GoodsType;

namespace Tests
{
    public class InventoryTests : IClassFixture<GameWorld>
    {
        [Fact]
        public void PagesShowTheGoodsArrangingIsHeldBackAndADescriptionOpens()
        {
            GameServerHost.Account account = GameWorld.LogIn("Keeper", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            // Two pages' worth of slots makes the page label read "1/2". Slot 14 shows as the
            // third slot of page two, which implies twelve slots a page (14 − 12 = 2).
            player.GoodsSlots = 2 * PlayerData.InventorySlotPerPage;
            player.Goods.Add(new PlayerGoodsInfo { slotID = 5, goodsType = (int)GoodsType.Item, goodsID = 102, goodsNum = 10 });
            player.Goods.Add(new PlayerGoodsInfo { slotID = 14, goodsType = (int)GoodsType.Item, goodsID = 101, goodsNum = 3 });
            MenuScene menu = MenuScene.Build();
            // Waits until the login has brought both goods to the client, so the panel fills from
            // them when it opens.
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.ItemList.Count == 2));
            InventoryPanel panel = menu.Inventory;

            MenuScene.Tap(menu.MainMenu.InventoryBtn);
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("1/2", panel.PageNum.text);
            Assert.Equal("10", panel.InventoryList[5].CountText.text);
            // Slot 0 holds nothing before arranging, so its icon is hidden rather than blank.
            Assert.False(panel.InventoryList[0].Icon.gameObject.activeSelf);
            MenuScene.Tap(panel.NextPage);
            Assert.Equal("2/2", panel.PageNum.text);
            Assert.Equal("3", panel.InventoryList[2].CountText.text);

            // Arranging gathers the goods from the first slot on, by item.
            MenuScene.Tap(panel.RefreshBtn);
            // Item 101 had slot 14 and item 102 had slot 5, yet 101 ends first: the order follows
            // the item, not the old slot. ItemID 0 marks a slot left empty.
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.GetItemByID(0).ItemID == 101));
            Assert.Equal(102, Wars_Values.p_data.GetItemByID(1).ItemID);
            Assert.Equal(0, Wars_Values.p_data.GetItemByID(14).ItemID);
            // The host's own record moved too, so arranging went through the server and was not
            // only redrawn locally.
            Assert.Equal(101, player.Goods.Find(g => g.slotID == 0).goodsID);
            // Then it is held back for its cooldown, and sent again after it.
            player.Goods.Find(g => g.slotID == 1).slotID = 7;
            MenuScene.Tap(panel.RefreshBtn);
            Assert.True(StoreTests.ErrorShown("Sorting is cooling down."));
            Engine.PumpFor(1f);
            // A second later it is still in slot 7, so the tap during the cooldown sent nothing.
            Assert.Equal(7, player.Goods.Find(g => g.goodsID == 102).slotID);
            // One second plus 4.5 seconds gets past the cooldown, so the next tap is sent.
            Engine.PumpFor(4.5f);
            MenuScene.Tap(panel.RefreshBtn);
            // The message box stays up while the sort request is out and closes when its answer
            // arrives.
            Assert.True(MessageBox.ins.m_RootObj.activeSelf);
            Assert.True(Engine.PumpUntil(() => !MessageBox.ins.m_RootObj.activeSelf));
            Assert.Equal(1, player.Goods.Find(g => g.goodsID == 102).slotID);

            // An item's description opens from its slot.
            MenuScene.Tap(panel.PreviousPage);
            // After arranging and going back to page one, slot 0 holds item 101, whose name and
            // text follow.
            MenuScene.Tap(panel.InventoryList[0].gameObject);
            Assert.True(panel.DescriptionUI.gameObject.activeSelf);
            Assert.Equal("Repair Kit", panel.DescriptionUI.ItemName.text);
            Assert.Equal("Repairs the hull in battle.", panel.DescriptionUI.Description.text);
            Assert.Equal(0, panel.GetSelectedSlotID());
        }
    }
}
