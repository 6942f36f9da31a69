// Test helper: the "Menu" scene's objects, built in code as the scene file would hold them (plain
// engine objects with the values and UI references the scripts read, no art). The login leaves
// the game on an empty "Menu" scene (GameWorld.LogIn); a test then builds it:
//
//   GameWorld.LogIn("Captain", 2);
//   MenuScene menu = MenuScene.Build();   // objects wake now (Awake/OnEnable), Start next frame
//   Engine.PumpUntil(() => ...);          // MainMenuPanel.Start asks the server for the ships
//
// What is built: an EventSystem, the main camera on the ship-view pivot (ShipViewCamera) and the
// UI root holding UIManager, the fader that tells the scene change is over
// (DelayHideChangeScenePanel: the loading view then goes) and its panels (the services' panels:
// MenuScene.Services.cs), MainMenuPanel: the player's name,
// id, level, gold and silver, the server clock, the fuel gauge (FuelSystem), the selected ship's
// summary (BasicShipInfo), the dock list (a ScrollRect whose content holds the inactive
// ShipButton prototype; one ShipButtons entry per dock a player can own, all empty, as MainMenuPanel
// fills them), the selection frame, the battle button and the buttons to the other panels.
//
// Extending it for a later area: add a BuildXxx(MenuScene menu) here that puts the panel under
// menu.UIRoot (found by name through UIManager, so name the object as the code asks for it,
// inactive when the panel starts hidden) and call it from Build before the UI root wakes, so the
// panel is there when MainMenuPanel opens it. Node, Label, ButtonNode and Inactive make the plain
// objects; Tap presses a button the way a tap does.
using System.Collections.Generic;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tests
{
    public sealed partial class MenuScene
    {
        /// <summary>The object UIManager sits on; the panels are its children.</summary>
        public GameObject UIRoot;
        public UIManager UIManager;
        public MainMenuPanel MainMenu;
        /// <summary>The dock list's content, parent of the ShipButton prototype and its copies.</summary>
        public RectTransform DockList;

        /// <summary>Width of one dock button and the gap between two (the dock list's layout).</summary>
        public const float DockButtonWidth = 200f;
        public const float DockSpacing = 10f;

        /// <summary>Builds the scene's objects in the active scene and wakes them.</summary>
        public static MenuScene Build()
        {
            var menu = new MenuScene();
            Single<EventSystem>("EventSystem");
            BuildShipView(menu);

            menu.UIRoot = Inactive("UIRoot");
            menu.UIRoot.AddComponent<RectTransform>();
            menu.UIManager = menu.UIRoot.AddComponent<UIManager>();
            Scenes.ChangeSceneFader(menu.UIRoot.transform);
            BuildMainMenuPanel(menu);
            BuildServices(menu);
            BuildFastBuyEnergyPanel(menu);
            BattleMenu.Build(menu);
            menu.UIRoot.SetActive(true);
            return menu;
        }

        // The camera the menu looks at the ship with hangs from the ship-view pivot.
        static void BuildShipView(MenuScene menu)
        {
            GameObject pivot = Inactive("ShipViewPivot");
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.transform.SetParent(pivot.transform, false);
            cam.transform.localPosition = new Vector3(0f, 10f, -40f);
            ShipViewCamera view = pivot.AddComponent<ShipViewCamera>();
            view.CamTrans = cam.transform;
            view.OnEnterCoating = new GameObject[0];
            pivot.SetActive(true);
            menu.ShipView = view;
        }

        /// <summary>The battle panels (BattleScene.cs).</summary>
        public BattleMenu Battle;

        /// <summary>The ship-view pivot (MainMenuPanel.ShipViewCamera).</summary>
        public ShipViewCamera ShipView;

        static void BuildMainMenuPanel(MenuScene menu)
        {
            GameObject root = Node("MainMenuPanel", menu.UIRoot);
            root.SetActive(false);
            root.AddComponent<CanvasGroup>();
            MainMenuPanel panel = root.AddComponent<MainMenuPanel>();
            menu.MainMenu = panel;
            panel.ShipViewCamera = menu.ShipView;

            GameObject top = Node("TopBar", root);
            panel.UserInfoClickObj = Node("UserInfo", top);
            panel.PlayerNameText = Label("PlayerName", panel.UserInfoClickObj);
            panel.PlayerIDText = Label("PlayerID", panel.UserInfoClickObj);
            panel.PlayerLevelText = Label("PlayerLevel", panel.UserInfoClickObj);
            panel.PlayerVIP = Node("VIP", panel.UserInfoClickObj);
            panel.PlayerVIP.SetActive(false);
            panel.GoldBtn = ButtonNode("GoldBtn", top, out panel.GoldCoinLabel);
            panel.GoldCoinText = Label("Value", panel.GoldBtn);
            panel.SilverBtn = ButtonNode("SilverBtn", top, out panel.SilverCoinLabel);
            panel.SilverCoinText = Label("Value", panel.SilverBtn);
            panel.EnergyBtn = ButtonNode("EnergyBtn", top, out Text _);
            panel.FuelSystemComp = BuildFuel(panel.EnergyBtn);
            panel.ShopBtn = ButtonNode("ShopBtn", top, out Text _);
            panel.SettingBtn = ButtonNode("SettingBtn", top, out Text _);
            panel.ServerTimeText = Label("ServerTime", top);

            panel._basicShipInfoUI = BuildBasicShipInfo(root);

            GameObject bottom = Node("BottomBar", root);
            typeof(MainMenuPanel).GetField("_bottomBar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(panel, bottom);
            panel.WeaponBtn = ButtonNode("WeaponBtn", bottom, out panel.WeaponText);
            panel.ArmorBtn = ButtonNode("ArmorBtn", bottom, out panel.ArmorText);
            panel.SciencetreeBtn = ButtonNode("SciencetreeBtn", bottom, out panel.ScienceTreeText);
            panel.ReformBtn = ButtonNode("ReformBtn", bottom, out panel.ReformText);
            panel.PartBtn = ButtonNode("PartBtn", bottom, out panel.PartText);
            panel.InventoryBtn = ButtonNode("InventoryBtn", bottom, out panel.InventoryText);
            panel.OfficerBtn = ButtonNode("OfficerBtn", bottom, out Text _);
            panel.ChatBtn = ButtonNode("ChatBtn", bottom, out Text _);
            panel.BattleButtonObj = ButtonNode("BattleBtn", bottom, out panel.PVEText);

            // The dock list: a scroll view whose content lays the buttons out in a row.
            GameObject scroll = Node("DockScroll", root);
            ((RectTransform)scroll.transform).sizeDelta = new Vector2(3 * DockButtonWidth + 2 * DockSpacing, 120f);
            ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
            GameObject content = Node("Content", scroll);
            scrollRect.content = (RectTransform)content.transform;
            scrollRect.viewport = (RectTransform)scroll.transform;
            content.AddComponent<HorizontalLayoutGroup>().spacing = DockSpacing;
            menu.DockList = scrollRect.content;
            panel.ShipButtonPrototype = BuildShipButton(content);
            panel.ShipButtons = new List<ShipButton>(new ShipButton[PlayerData.MaxDockSlot]);
            panel.SelectUI = Node("SelectFrame", content);
            panel.SelectUI.SetActive(false);
            root.SetActive(true);
        }

        static FuelSystem BuildFuel(GameObject parent)
        {
            GameObject root = Node("Fuel", parent);
            root.SetActive(false);
            FuelSystem fuel = root.AddComponent<FuelSystem>();
            fuel.EnergyLabelText = Label("Label", root);
            fuel.PlayerEnergyText = Label("Energy", root);
            fuel.PlayerEnergyMaxText = Label("EnergyMax", root);
            fuel.EnergyCounterText = Label("Counter", root);
            fuel.EnergyBar = Node("Bar", root);
            root.SetActive(true);
            return fuel;
        }

        // Rows 0-5: hp, displacement, speed, main gun, torpedo, antisub; each a row object with its
        // title, value and bar.
        static BasicShipInfo BuildBasicShipInfo(GameObject parent)
        {
            GameObject root = Node("BasicShipInfo", parent);
            root.SetActive(false);
            BasicShipInfo info = root.AddComponent<BasicShipInfo>();
            info.BGPic = (RectTransform)Node("BG", root).transform;
            info.ShipName = Label("ShipName", root);
            info.OpenShipDetail = ButtonNode("OpenShipDetail", root, out Text _);
            info.InfoTitleText = new Text[6];
            info.InfoValueText = new Text[6];
            info.InfoBar = new RectTransform[6];
            for (int i = 0; i < 6; i++)
            {
                GameObject row = Node("Row" + i, root);
                info.InfoTitleText[i] = Label("Title", row);
                info.InfoValueText[i] = Label("Value", row);
                info.InfoBar[i] = (RectTransform)Node("Bar", row).transform;
            }
            return info;
        }

        // The inactive prototype the dock buttons are copied from.
        static ShipButton BuildShipButton(GameObject parent)
        {
            GameObject root = Node("ShipButton", parent);
            root.SetActive(false);
            ((RectTransform)root.transform).sizeDelta = new Vector2(DockButtonWidth, 120f);
            ShipButton button = root.AddComponent<ShipButton>();
            button.ShipInfoObj = Node("ShipInfo", root);
            button.ShipPic = Node("ShipPic", button.ShipInfoObj).AddComponent<RawImage>();
            button.PremiumMark = Node("Premium", button.ShipInfoObj);
            button.ShipTypeImage = Node("ShipType", button.ShipInfoObj).AddComponent<Image>();
            button.ShipTypeSprites = new Sprite[0];
            button.NameText = Label("Name", button.ShipInfoObj);
            button.LevelText = Label("Level", button.ShipInfoObj);
            button.EmptyObj = Node("Empty", root);
            button.BuyObj = Node("Buy", root);
            return button;
        }

        /// <summary>The quick fuel purchase (hidden).</summary>
        public FastBuyEnergyPanel FastBuyEnergy;

        static void BuildFastBuyEnergyPanel(MenuScene menu)
        {
            GameObject root = Node("FastBuyEnergyPanel", menu.UIRoot);
            root.SetActive(false);
            FastBuyEnergyPanel panel = root.AddComponent<FastBuyEnergyPanel>();
            menu.FastBuyEnergy = panel;
            panel.m_GoldIcon = Node("GoldIcon", root).AddComponent<Image>();
            panel.m_MedalIcon = Node("MedalIcon", root).AddComponent<Image>();
            panel.m_NameText = Label("Name", root);
            panel.m_DescText = Label("Desc", root);
            panel.m_HasBuyCountText = Label("HasBuyCount", root);
            panel.m_Icon = Node("Icon", root).AddComponent<RawImage>();
            panel.m_MoneyTypeImage = Node("MoneyType", root).AddComponent<Image>();
            panel.m_NeedMoneyText = Label("NeedMoney", root);
            panel.m_ConfirmBtn = ButtonNode("ConfirmBtn", root, out Text _);
            panel.m_CancelBtn = ButtonNode("CancelBtn", root, out Text _);
            panel.m_CloseBtn = ButtonNode("CloseBtn", root, out Text _);
        }

        /// <summary>A tap on the object: every click handler on it gets the click.</summary>
        public static void Tap(GameObject target)
        {
            TitleLogin.Click(target);
        }

        public static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        public static T Single<T>(string name) where T : Component
        {
            GameObject go = Inactive(name);
            T component = go.AddComponent<T>();
            go.SetActive(true);
            return component;
        }

        /// <summary>A UI node (RectTransform) under parent.</summary>
        public static GameObject Node(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        public static Text Label(string name, GameObject parent)
        {
            return Node(name, parent).AddComponent<Text>();
        }

        /// <summary>A button node with its label ("Text").</summary>
        public static GameObject ButtonNode(string name, GameObject parent, out Text label)
        {
            GameObject button = Node(name, parent);
            button.AddComponent<Button>();
            label = Label("Text", button);
            return button;
        }
    }
}
