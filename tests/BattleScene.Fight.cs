// Test helper: the battle scene's objects for the fighting (BattleScene.Build calls BuildFight
// before the UI root wakes): the sound manager "SourceInit", the scene manager's (empty) list of
// magazine explosions, the weapon switch "WeaponIcon" (BattleWeaponIcon: its button opens the row
// of one button per gun set; the tutorial scene builds it too) and the second gun set's ammo
// button "ChangeBulletType" on "CtrlUI" and, under UIRoot, "KillMessage" (five kill lines, the
// hit, fire and flooding notices and the kill prompt) and "ReviveTimePanel" (hidden; its two
// digits and caption).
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
        public BattleWeaponIcon WeaponIcon;
        public ChangeBulletType SecondSetAmmo;

        static void BuildFight(BattleScene scene)
        {
            Single<SourceInit>("SourceInit");
            scene.SceneManage.meParts = new List<ParticleSystem>();
            scene.WeaponIcon = WeaponIconNode(scene.Weapons);
            GameObject ammo = ButtonNode("ChangeBulletType", scene.Weapons.gameObject, out Text _);
            scene.SecondSetAmmo = ammo.AddComponent<ChangeBulletType>();
            scene.SecondSetAmmo.m_Btn = ammo;

            scene.Kills = KillFeed(scene.UIRoot, 5);

            GameObject revive = Node("ReviveTimePanel", scene.UIRoot);
            revive.SetActive(false);
            scene.Revive = revive.AddComponent<ReviveTimePanel>();
            scene.Revive.DigitTens = Node("Tens", revive).AddComponent<Image>();
            scene.Revive.DigitOnes = Node("Ones", revive).AddComponent<Image>();
            scene.Revive.ReviveTimeText = Label("Text", revive);
            scene.Revive.NumberList = new List<Sprite>();
            scene.Revive.NumberList.AddRange(Sprites(10));
        }

        /// <summary>The weapon switch "WeaponIcon" on the weapons: its button opens the row of one button per gun set.</summary>
        internal static BattleWeaponIcon WeaponIconNode(WeaponControl weapons)
        {
            GameObject icon = Node("WeaponIcon", weapons.gameObject);
            BattleWeaponIcon weaponIcon = icon.AddComponent<BattleWeaponIcon>();
            weaponIcon.m_WeaponButton = ButtonNode("WeaponButton", icon, out Text _);
            weaponIcon.m_WeaponButton.AddComponent<Image>();
            weaponIcon.m_WeaponBtnsParent = Node("WeaponButtons", icon);
            weaponIcon.m_WeaponBtnPrefab = ButtonNode("WeaponBtn", icon, out Text _);
            weaponIcon.m_WeaponBtnPrefab.AddComponent<Image>();
            weaponIcon.m_WeaponBtnPrefab.SetActive(false);
            weaponIcon.m_CurWeapon = Node("CurWeapon", icon).AddComponent<Image>();
            weaponIcon.m_WeaponIconSprites = Sprites(5);
            weaponIcon.m_WeaponIconOnSprites = Sprites(5);
            weaponIcon.m_AttackWeaponIconList = Sprites(5);
            return weaponIcon;
        }

        internal static Sprite[] Sprites(int count)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = BattleMenu.NewSprite();
            return sprites;
        }

        /// <summary>
        /// "KillMessage" under parent: lines kill lines, the hit, fire and flooding notices and the
        /// kill prompt (hidden), each line with its icon and three hit-type icons.
        /// </summary>
        internal static KillMessage KillFeed(GameObject parent, int lines)
        {
            GameObject go = Node("KillMessage", parent);
            KillMessage kills = go.AddComponent<KillMessage>();
            kills.GridRoot = Node("Grid", go);
            kills.MessageList = new List<KillMessageSlot>();
            for (int i = 0; i < lines; i++) kills.MessageList.Add(Slot("Kill" + i, go));
            kills.HitMessage = Slot("HitMessage", go);
            kills.OnFireMessage = Slot("OnFireMessage", go);
            kills.FloodingMessage = Slot("FloodingMessage", go);
            kills.KillPromptObj = Node("KillPrompt", go);
            kills.KillPromptObj.SetActive(false);
            kills.KillPromptLength = 2f;
            return kills;
        }

        static KillMessageSlot Slot(string name, GameObject parent)
        {
            GameObject go = Node(name, parent);
            go.SetActive(false);
            KillMessageSlot slot = go.AddComponent<KillMessageSlot>();
            slot.Message = Label("Message", go);
            slot.Icon = Node("Icon", go).AddComponent<Image>();
            slot.HitTypeIcons = Sprites(3);
            return slot;
        }
    }
}
