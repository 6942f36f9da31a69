// Chat: the game's player on the Menu scene (ChatPanel, the chat strip
// SMSPanelForMenu) and other players on connections of their own (OtherPlayer), against the
// stand-in's chat.
using GameServer;
using MsgClass;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ChatTests : IClassFixture<GameWorld>
    {
        const int World = (int)ChatInfo.ChatChannel.WORLD;
        const int Private = (int)ChatInfo.ChatChannel.PRIVATE;

        // The rows of the open chat tab.
        static CommonInfoCtrl[] Rows(MenuScene menu)
        {
            return System.Array.FindAll(menu.Chat.InfoParent.GetComponentsInChildren<CommonInfoCtrl>(), r => r != menu.Chat.InfoPrototype);
        }

        [Fact]
        public void WorldLineReachesTheOtherPlayerPrivateLineOnlyItsAddresseeEmptyLineNothing()
        {
            GameWorld.LogIn("Ann", 2);
            using (OtherPlayer bob = OtherPlayer.LogIn("Bob"))
            using (OtherPlayer cid = OtherPlayer.LogIn("Cid"))
            {
                MenuScene menu = MenuScene.Build();
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer));

                // Bob's world line shows on Ann's chat strip and in her chat window, which opens on the world tab.
                bob.Send(CToSEventCode.Chat, new Req_Chat { channel = World, msg = "Fair winds", param = ChatPanel.TypedMsgParam });
                Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.world_AnsChatForMenu != null));
                Assert.True(menu.ChatStrip.other1Text.activeSelf);
                Assert.Equal("World-Bob: Fair winds", menu.ChatStrip.other1Text.GetComponentInChildren<Text>().text);
                MenuScene.Tap(menu.MainMenu.ChatBtn);
                CommonInfoCtrl[] rows = Rows(menu);
                Assert.Single(rows);
                Assert.Equal("[Bob]: ", rows[0].PlayerName.text);
                Assert.Equal("Fair winds", rows[0].Message.text);

                // Ann answers Bob alone: his name opens the private tab addressed to him.
                MenuScene.Tap(rows[0].PlayerName.gameObject);
                Assert.Equal("Bob", menu.Chat.ToPlayerNameText.text);
                menu.Chat.MsgInput.text = "Meet at dawn";
                MenuScene.Tap(menu.Chat.SendBtn);
                Assert.True(Engine.PumpUntil(() => bob.Received<Ans_Chat>(SToCEventCode.Chat).Exists(c => c.channel == Private)));
                Ans_Chat line = bob.Received<Ans_Chat>(SToCEventCode.Chat).Find(c => c.channel == Private);
                Assert.Equal("Ann", line.fromPlayerName);
                Assert.Equal("Meet at dawn", line.msg);
                // The world rows go at the end of the frame the tab changed in; Ann's own line comes back to her.
                Assert.True(Engine.PumpUntil(() => Rows(menu).Length == 1 && Rows(menu)[0].Message.text == "Meet at dawn"));
                Assert.Equal("[To Bob]: ", Rows(menu)[0].PlayerName.text);

                // An empty line is not sent.
                int bobLines = bob.Received<Ans_Chat>(SToCEventCode.Chat).Count;
                menu.Chat.MsgInput.text = "";
                MenuScene.Tap(menu.Chat.SendBtn);
                Engine.PumpFor(0.5f);
                Assert.Equal(bobLines, bob.Received<Ans_Chat>(SToCEventCode.Chat).Count);
                Assert.DoesNotContain(cid.Received<Ans_Chat>(SToCEventCode.Chat), c => c.channel == Private);
                Assert.Single(cid.Received<Ans_Chat>(SToCEventCode.Chat));
            }
        }
    }
}
