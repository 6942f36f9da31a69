// Mail: the right bar's MailBoxPanel and MailPanel on the Menu scene (MenuScene)
// against the stand-in's mail.
using System.Collections.Generic;
using GameServer;
using MsgClass;
using NorneDor;
using UnityEngine;
using Xunit;
using GoodsType = GameServer.GoodsType;

namespace Tests
{
    /// <summary>
    /// Each test logs a player in through the shared GameWorld fixture and seeds that player's mail
    /// on the host's PlayerState. It then builds the menu scene and drives it by taps, and checks
    /// both the host's mail and goods and the client's Wars_Values.p_data.
    /// </summary>
    public class MailTests : IClassFixture<GameWorld>
    {
        /// <summary>
        /// Builds the menu scene and pumps frames until the client has its ship info and a
        /// non-empty item list. Mail and inventory checks then run against loaded player data, not
        /// a half-filled p_data; both tests seed their mail before calling this.
        /// </summary>
        static MenuScene OpenMenu()
        {
            MenuScene menu = MenuScene.Build();
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer && Wars_Values.p_data.ItemList.Count > 0));
            return menu;
        }

        // The mail slots shown, in list order.
        static List<MailBoxSlot> Shown(MenuScene menu)
        {
            // Slots are collected under the prototype's parent, where the mail box places its
            // copies, in hierarchy order. GetComponentsInChildren without includeInactive leaves
            // out hidden objects, and the prototype is also excluded by name.
            var slots = new List<MailBoxSlot>();
            foreach (MailBoxSlot slot in menu.MailBox.MailProtoType.transform.parent.GetComponentsInChildren<MailBoxSlot>())
                if (slot != menu.MailBox.MailProtoType) slots.Add(slot);
            return slots;
        }

        /// <summary>
        /// age is subtracted from GameServerHost.Now() for the send time, so a larger age gives an
        /// older mail; the first test expects this mail to list after the welcome mail.
        /// </summary>
        static MailInfo AddMailWithAwards(PlayerState player, string title, int age, params MailAwardInfo[] awards)
        {
            MailInfo mail = player.AddMail(GameServerHost.MailTypeCharacter, title, "See attached.", "Quartermaster", GameServerHost.Now() - age);
            mail.mailAwardInfo.AddRange(awards);
            return mail;
        }

        [Fact]
        public void MailListReadClaimDeleteAndANewMailLightsTheBadge()
        {
            GameServerHost.Account account = GameWorld.LogIn("Reader", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            // The welcome mail came with the first ship; an older one carries gold and shells.
            AddMailWithAwards(player, "Supplies", 100,
                new MailAwardInfo { goodsType = (int)GoodsType.Gold, goodsNum = 50 },
                new MailAwardInfo { goodsType = (int)GoodsType.Item, goodsID = 102, goodsNum = 5 });
            MenuScene menu = OpenMenu();
            // The badge must light from the seeded unread mails before anything is tapped.
            Assert.True(Engine.PumpUntil(() => menu.RightBar.MailNotify.activeSelf));

            MenuScene.Tap(menu.RightBar.OpenMail_Bn);
            Assert.True(Engine.PumpUntil(() => menu.MailBox.MailPanelBody.activeSelf));
            List<MailBoxSlot> slots = Shown(menu);
            Assert.Equal(2, slots.Count);
            Assert.Equal("Welcome aboard", slots[0].LetterTitle.text);
            Assert.Equal("Supplies", slots[1].LetterTitle.text);
            // Only Supplies carries awards, so only its attached mark is expected on.
            Assert.True(slots[1].AttachedMark.activeSelf);

            // Reading the welcome mail opens it and marks it read.
            MenuScene.Tap(slots[0].gameObject);
            Assert.Equal("Your first ship is waiting in the dock. Good hunting, Captain.", menu.MailBox.Mail.Content.text);
            // Two mails were unread and opening one leaves one. The host's status is awaited
            // separately because it changes only when the client's request reaches it; the failure
            // message lists each mail's id, title and status.
            Assert.Equal(1, Wars_Values.p_data.UnreadMailCount);
            Assert.True(Engine.PumpUntil(() => player.Mails[0].status == PlayerState.MailStatusOldAndDrawed), string.Join(",", player.Mails.ConvertAll(m => m.mailID + ":" + m.title + ":" + m.status)));

            // Claiming the supplies moves them into the player's goods.
            MenuScene.Tap(Shown(menu)[0].gameObject);
            // The first shown slot is now Supplies, since the list reordered once the welcome mail
            // was read.
            Assert.Equal("Supplies", menu.MailBox.Mail.LetterTitle.text);
            MenuScene.Tap(menu.MailBox.Mail.DrawBtn);
            Assert.True(Engine.PumpUntil(() => menu.MailBox.Mail.DrawedIcon.activeSelf));
            // Gold is checked on the host at once but on the client by pumping, because p_moneyG
            // changes only when the answer arrives.
            Assert.Equal(PlayerState.StartingGold + 50, player.Gold);
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.p_moneyG == PlayerState.StartingGold + 50));
            // The argument is not the item id: the asserts show that index 0 holds item 102 with
            // its count of 5.
            ItemInfo shells = Wars_Values.p_data.GetItemByID(0);
            Assert.Equal(102, shells.ItemID);
            Assert.Equal(5, shells.Count);
            // Claiming the second mail also read it, so no unread mail is left.
            Assert.Equal(0, Wars_Values.p_data.UnreadMailCount);

            // Both are read and claimed now: delete-read empties the box.
            MenuScene.Tap(menu.MailBox.DeleteAllBtn);
            Assert.True(Engine.PumpUntil(() => menu.MailBox.NoMailText.gameObject.activeSelf));
            Assert.Empty(player.Mails);
            Assert.Empty(Shown(menu));

            // A new mail lights the badge; claim-all takes its attachment.
            GameWorld.Host.SendMail(player, GameServerHost.MailTypeCharacter, "Bonus", "For the fleet.", "Admiralty",
                new MailAwardInfo { goodsType = (int)GoodsType.Item, goodsID = 101, goodsNum = 2 });
            // SendMail reaches the connected client by itself, so the badge and one new slot
            // appear without reopening the box.
            Assert.True(Engine.PumpUntil(() => menu.RightBar.MailNotify.activeSelf && Shown(menu).Count == 1));
            MenuScene.Tap(menu.MailBox.DrawAllBtn);
            // The new item 101 is expected at index 1, after the shells at index 0.
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.UnreadMailCount == 0 && Wars_Values.p_data.GetItemByID(1).ItemID == 101));
            Assert.Equal(2, Wars_Values.p_data.GetItemByID(1).Count);
            Assert.Equal(PlayerState.MailStatusOldAndDrawed, player.Mails[0].status);
        }

        [Fact]
        public void ClaimAllWithAFullInventoryTellsAndClaimsNothing()
        {
            GameServerHost.Account account = GameWorld.LogIn("Hoarder", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            // Every goods slot the player has is filled with item 103, so the crate's item 101 has
            // no free slot.
            for (int slot = 0; slot < player.GoodsSlots; slot++)
                player.Goods.Add(new PlayerGoodsInfo { slotID = slot, goodsType = (int)GoodsType.Item, goodsID = 103, goodsNum = 5 });
            AddMailWithAwards(player, "Crate", 100, new MailAwardInfo { goodsType = (int)GoodsType.Item, goodsID = 101, goodsNum = 1 });
            MenuScene menu = OpenMenu();
            MenuScene.Tap(menu.RightBar.OpenMail_Bn);
            Assert.True(Engine.PumpUntil(() => menu.MailBox.MailPanelBody.activeSelf));

            MenuScene.Tap(menu.MailBox.DrawAllBtn);
            // The refusal is checked right after the tap, with no frames pumped by the test.
            Assert.Equal("Your inventory is full.", MessageBox.ins.m_ContentText.text);
            // Half a second is pumped so that a claim, had one been sent, would have reached the
            // host; the mail must still be new and no 101 goods may exist.
            Engine.PumpFor(0.5f);
            Assert.Equal(PlayerState.MailStatusNew, player.Mails.Find(m => m.title == "Crate").status);
            Assert.DoesNotContain(player.Goods, g => g.goodsID == 101);
        }
    }
}
