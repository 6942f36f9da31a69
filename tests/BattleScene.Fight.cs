// Test helper: the battle scene's objects for the fighting (BattleScene.Build calls BuildFight
// before the UI root wakes): the sound manager "SourceInit" and, under UIRoot, "KillMessage" (five
// kill lines, the hit, fire and flooding notices and the kill prompt) and "ReviveTimePanel"
// (hidden; its two digits and caption).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Tests.MenuScene;

namespace Tests
{
    public sealed partial class BattleScene
    {
        public KillMessage Kills;
        public ReviveTimePanel Revive;

        static void BuildFight(BattleScene scene)
        {
            Single<SourceInit>("SourceInit");
            GameObject kills = Node("KillMessage", scene.UIRoot);
            scene.Kills = kills.AddComponent<KillMessage>();
            scene.Kills.GridRoot = Node("Grid", kills);
            scene.Kills.MessageList = new List<KillMessageSlot>();
            for (int i = 0; i < 5; i++) scene.Kills.MessageList.Add(Slot("Kill" + i, kills));
            scene.Kills.HitMessage = Slot("HitMessage", kills);
            scene.Kills.OnFireMessage = Slot("OnFireMessage", kills);
            scene.Kills.FloodingMessage = Slot("FloodingMessage", kills);
            scene.Kills.KillPromptObj = Node("KillPrompt", kills);
            scene.Kills.KillPromptObj.SetActive(false);
            scene.Kills.KillPromptLength = 2f;

            GameObject revive = Node("ReviveTimePanel", scene.UIRoot);
            revive.SetActive(false);
            scene.Revive = revive.AddComponent<ReviveTimePanel>();
            scene.Revive.DigitTens = Node("Tens", revive).AddComponent<Image>();
            scene.Revive.DigitOnes = Node("Ones", revive).AddComponent<Image>();
            scene.Revive.ReviveTimeText = Label("Text", revive);
            scene.Revive.NumberList = new List<Sprite>();
            for (int i = 0; i < 10; i++) scene.Revive.NumberList.Add(BattleMenu.NewSprite());
        }

        static KillMessageSlot Slot(string name, GameObject parent)
        {
            GameObject go = Node(name, parent);
            go.SetActive(false);
            KillMessageSlot slot = go.AddComponent<KillMessageSlot>();
            slot.Message = Label("Message", go);
            slot.Icon = Node("Icon", go).AddComponent<Image>();
            slot.HitTypeIcons = new[] { BattleMenu.NewSprite(), BattleMenu.NewSprite(), BattleMenu.NewSprite() };
            return slot;
        }
    }
}
