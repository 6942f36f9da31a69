// Test helpers for the battle's outcome, built in code as the scene files would hold them (see
// BattleScene.cs):
//   - the battle scene (BattleScene.Build calls BuildOutcome): the OccupyPanel component on the
//     "OccupyPanel" object (progress image, tip, five slots a team each with their "FrontBg"),
//     the team score labels starting at "0", the statistics button and panel (its row prototype
//     BattleStatisticsItem, three condition lines), the battle result tips, the settings button
//     (ExitBattle) and the settings panel's leave question (LeaveConfirmStrId);
//   - the menu (BattleMenu.Build calls BuildResult): BattleResultPanel (hidden) with its row
//     prototype ResultMemberItem and the level-up panel (BattleLvUpPanel, hidden).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Tests.MenuScene;

namespace Tests
{
    public sealed partial class BattleScene
    {
        /// <summary>
        /// Set by BuildOutcome so tests can reach the outcome views directly instead of searching
        /// under UIRoot.
        /// </summary>
        public OccupyPanel Occupy;
        public PvpScorePanel Scores;
        public BattleStatisticsPanel Statistics;
        public GameObject StatisticsButton;
        public BattleResultTips ResultTips;
        public GameObject ExitButton;

        /// <summary>
        /// TeamSlots sizes each team's row of occupy-panel images; ShipTypes sizes the ship-type
        /// image lists of both the statistics row and the result row.
        /// </summary>
        public const int TeamSlots = 5, ShipTypes = 6;
        /// <summary>The string asking whether to leave the battle.</summary>
        public const int LeaveConfirmStrId = 2145;

        /// <summary>
        /// Must run after BuildIndicators, which creates the "OccupyPanel" and "PvpScorePanel"
        /// objects and the Settings panel this method looks up. If it ran earlier, Find would
        /// return null and the first dereference would throw. Build calls it while UIRoot is still
        /// inactive, so the added components wake only when UIRoot is activated.
        /// </summary>
        static void BuildOutcome(BattleScene scene)
        {
            // Transform.Find matches a direct child by name. This is the same inactive object
            // BattleSceneStart holds as OccupyPanelObj, so the panel component stays asleep until
            // that object is shown.
            GameObject occupy = scene.UIRoot.transform.Find("OccupyPanel").gameObject;
            OccupyPanel panel = occupy.AddComponent<OccupyPanel>();
            panel.m_OccupySlider = Node("Slider", occupy).AddComponent<Slider>();
            panel.Slider_Image = Node("Fill", occupy).AddComponent<Image>();
            panel.m_TipsText = Label("Tips", occupy);
            panel.m_OwnTeamImages = ShipSlots("Own", occupy);
            panel.m_OtherTeamImages = ShipSlots("Other", occupy);
            // Both colours are fully opaque primaries, set in code because there is no scene file
            // to hold them.
            panel.Green = new Color(0f, 1f, 0f, 1f);
            panel.Red = new Color(1f, 0f, 0f, 1f);
            scene.Occupy = panel;

            // Reuses the PvpScorePanel component BuildIndicators added and starts both team scores
            // at "0", so tests can compare against a known baseline.
            scene.Scores = scene.UIRoot.transform.Find("PvpScorePanel").GetComponent<PvpScorePanel>();
            scene.Scores.m_SelfTeamScoreText.text = "0";
            scene.Scores.m_OtherTeamScoreText.text = "0";

            scene.StatisticsButton = ButtonNode("BattleStatisticsBtn", scene.UIRoot, out Text _);
            scene.StatisticsButton.AddComponent<BattleStatisticsBtn>();
            // The statistics panel starts hidden, as the scene file would hold it.
            GameObject stats = Node("BattleStatisticsPanel", scene.UIRoot);
            stats.SetActive(false);
            scene.Statistics = stats.AddComponent<BattleStatisticsPanel>();
            scene.Statistics.m_OtherClickBK = ButtonNode("OtherClickBK", stats, out Text _);
            scene.Statistics.m_GridTrans = Node("Grid", stats).transform;
            // Three condition lines, matching the three win-condition labels on the battle start
            // panel.
            scene.Statistics.m_ConditionTextList = new Text[3];
            for (int i = 0; i < 3; i++) scene.Statistics.m_ConditionTextList[i] = Label("Condition" + i, stats);
            // The row prototype is hidden and handed over as m_ItemPrefab. The left and right
            // halves reuse the same child names, so a path lookup must include "Left" or "Right"
            // to tell them apart.
            GameObject row = Node("Item", stats);
            row.SetActive(false);
            BattleStatisticsItem item = row.AddComponent<BattleStatisticsItem>();
            item.m_ShipTypesImageList = Images("ShipType", row, ShipTypes);
            item.m_LeftObj = Node("Left", row);
            item.m_LeftPlayerName = Label("PlayerName", item.m_LeftObj);
            item.m_LeftShipIcon = Node("ShipIcon", item.m_LeftObj).AddComponent<Image>();
            item.m_LeftShipName = Label("ShipName", item.m_LeftObj);
            item.m_LeftKill = Label("Kill", item.m_LeftObj);
            item.m_LeftBlackBK = Node("BlackBK", item.m_LeftObj);
            item.m_RightObj = Node("Right", row);
            item.m_RightPlayerName = Label("PlayerName", item.m_RightObj);
            item.m_RightShipIcon = Node("ShipIcon", item.m_RightObj).AddComponent<Image>();
            item.m_RightShipName = Label("ShipName", item.m_RightObj);
            item.m_RightKill = Label("Kill", item.m_RightObj);
            item.m_RightBlackBK = Node("BlackBK", item.m_RightObj);
            scene.Statistics.m_ItemPrefab = row;

            GameObject tips = Node("BattleResultTips", scene.UIRoot);
            scene.ResultTips = tips.AddComponent<BattleResultTips>();
            // Both result tips start hidden while their parent stays active, so neither outcome
            // shows until one is switched on.
            scene.ResultTips.m_SuccessObj = Node("Success", tips);
            scene.ResultTips.m_SuccessObj.SetActive(false);
            scene.ResultTips.m_FailObj = Node("Fail", tips);
            scene.ResultTips.m_FailObj.SetActive(false);

            scene.ExitButton = ButtonNode("ExitBattle", scene.UIRoot, out Text _);
            scene.ExitButton.AddComponent<ExitBattle>();
            // Settings comes from BuildIndicators. This sets the string id of the leave question
            // on the panel that already exists.
            scene.Settings.m_LeaveConfirmStrId = LeaveConfirmStrId;
        }

        // A team's ship slots, each with the "FrontBg" a sunk ship hides.
        static Image[] ShipSlots(string name, GameObject parent)
        {
            // Images names the slots by suffix, for example "Own0" through "Own4" for TeamSlots =
            // 5.
            Image[] slots = Images(name, parent, TeamSlots);
            // Each slot gets one "FrontBg" child, which the outcome code can hide for a sunk ship.
            // The node is found by name rather than kept here.
            foreach (Image slot in slots) Node("FrontBg", slot.gameObject);
            return slots;
        }

        /// <summary>The menu's battle result panel with its level-up panel.</summary>
        public static void BuildResult(MenuScene menu)
        {
            // Parented under the menu's UIRoot, not the battle scene, because BattleMenu.Build
            // calls this while building the menu.
            GameObject root = Node("BattleResultPanel", menu.UIRoot);
            root.SetActive(false);
            BattleResultPanel panel = root.AddComponent<BattleResultPanel>();
            panel.m_GridTrans = Node("Grid", root).transform;
            panel.m_WinObj = Node("Win", root);
            panel.m_LoseObj = Node("Lose", root);
            panel.m_CloseBtn = ButtonNode("CloseBtn", root, out Text _);

            // Like the statistics row, this prototype is hidden and stored as m_ItemPrefab.
            GameObject row = Node("Item", root);
            row.SetActive(false);
            ResultMemberItem item = row.AddComponent<ResultMemberItem>();
            item.m_ShipTypesImageList = Images("ShipType", row, ShipTypes);
            item.m_CurPlayerSelectBK = Node("CurPlayer", row);
            // The current-player highlight starts hidden.
            item.m_CurPlayerSelectBK.SetActive(false);
            // Two MVP images and three number icons are kept as lists; each half also gets its own
            // single NumIcon and Mvp image below.
            item.m_MvpImages = Images("Mvp", row, 2);
            item.m_NumIconList = Images("NumIcon", row, 3);
            item.m_LeftObj = Node("Left", row);
            item.m_LeftNumIcon = Node("NumIcon", item.m_LeftObj).AddComponent<Image>();
            item.m_LeftNum = Label("Num", item.m_LeftObj);
            item.m_LeftPlayerName = Label("PlayerName", item.m_LeftObj);
            item.m_LeftShipIcon = Node("ShipIcon", item.m_LeftObj).AddComponent<Image>();
            item.m_LeftHurtValue = Label("Hurt", item.m_LeftObj);
            item.m_LeftKill = Label("Kill", item.m_LeftObj);
            item.m_LeftScore = Label("Score", item.m_LeftObj);
            item.m_LeftMvpImage = Node("Mvp", item.m_LeftObj).AddComponent<Image>();
            item.m_LeftBlackBK = Node("BlackBK", item.m_LeftObj);
            item.m_RightObj = Node("Right", row);
            item.m_RightNumIcon = Node("NumIcon", item.m_RightObj).AddComponent<Image>();
            item.m_RightNum = Label("Num", item.m_RightObj);
            item.m_RightPlayerName = Label("PlayerName", item.m_RightObj);
            item.m_RightShipIcon = Node("ShipIcon", item.m_RightObj).AddComponent<Image>();
            item.m_RightHurtValue = Label("Hurt", item.m_RightObj);
            item.m_RightKill = Label("Kill", item.m_RightObj);
            item.m_RightScore = Label("Score", item.m_RightObj);
            item.m_RightMvpImage = Node("Mvp", item.m_RightObj).AddComponent<Image>();
            item.m_RightBlackBK = Node("BlackBK", item.m_RightObj);
            panel.m_ItemPrefab = row;

            // Nested under the result panel's root, so it can only be visible while that inactive
            // root is also active.
            GameObject lvUp = Node("BattleLvUpPanel", root);
            lvUp.SetActive(false);
            BattleLvUpPanel lvUpPanel = lvUp.AddComponent<BattleLvUpPanel>();
            lvUpPanel.Logo = Node("Logo", lvUp);
            lvUpPanel.Logo.AddComponent<Animator>();
            // Three digit objects, each hidden with an Animator and an Image: a single one plus a
            // tens and ones pair.
            lvUpPanel.Single_Num = Digit("Single", lvUp);
            lvUpPanel.Mul_Num1 = Digit("Tens", lvUp);
            lvUpPanel.Mul_Num2 = Digit("Ones", lvUp);
            // Ten blank sprites, copied into a new List because the field is a List rather than an
            // array.
            lvUpPanel.DightSpriteList = new List<Sprite>(Sprites(10));
            panel.m_LvUpPanel = lvUpPanel;
        }

        /// <summary>
        /// Builds one hidden digit object with an Animator and an Image on the same object.
        /// </summary>
        static GameObject Digit(string name, GameObject parent)
        {
            GameObject digit = Node(name, parent);
            digit.AddComponent<Animator>();
            digit.AddComponent<Image>();
            digit.SetActive(false);
            return digit;
        }
    }
}
