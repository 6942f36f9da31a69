// Test helpers for the battle, built in code as the scene files would hold them (plain engine
// objects with the values and UI references the scripts read, no art):
//
//   BattleMenu   the Menu scene's battle panels, built by MenuScene.Build (under menu.UIRoot):
//                BattleModeSelectPanel (mission / PVP), BattleStartPanel (four mission buttons,
//                two per difficulty tab; three PVP buttons; five team slots; the ship list; the
//                invite and sweep windows), CountDownTimePanel (the wait for a battle) and the
//                ReturnPanel BattleStartPanel hides. menu.Battle holds them.
//   BattleScene  the objects of the battle scene "BattleMap01", built by BattleScene.Build once
//                the game has loaded it (the start data makes it go there):
//                  - "SceneManager" (tag SceneStatus): Wars_SceneManage with the occupy point,
//                    the magazine explosion and smoke particles, the foam camera, the two wave
//                    probes and a music source without a clip; the lists the scene file gives it
//                    (shipBuffer, teamA, teamB, m_AllShipsList) empty, syncShips left for
//                    Wars_SceneManage to make;
//                  - "Main Camera" (tag MainCamera): Camera and BattleCamera (TouchInputSystem is
//                    added by it), with the sunk player's ship-switch panel;
//                  - "OceanSystem": OceanControlSystem;
//                  - "UIRoot": UIManager and the battle UI: the change-scene fader
//                    (DelayHideChangeScenePanel), ArmorSystem, SpeedControl (the speed slider,
//                    0.6 = stop), the controls (InitShipOperateType over ShipSpeedControl2's ten
//                    buttons, the steering circle DragUI and the steering wheel ShipOperateType2,
//                    in ShipOperateType order), TurningIndicator, FloatingSystem,
//                    BattleRemainTime, PvpScorePanel, the OccupyPanel object (the panel and
//                    the outcome's other views: BattleScene.Outcome.cs),
//                    BattleSceneStart, BattleSettingPanel (hidden), TargetingSystem (marker parent
//                    and marker prototype, pre-aim images) and "CtrlUI" WeaponControl (fire, shoot mode,
//                    auto aim and ammo buttons, GunAimer with its aim prototypes).
//                Later areas add their panels with a BuildXxx(BattleScene scene) under
//                scene.UIRoot, called from Build before the UI root wakes (as MenuScene's rule).
//   OtherPlayer  (tests/OtherPlayer.cs) another player on the stand-in: an account logged in over its own connection,
//                sending requests and keeping what the stand-in sends it.
//
// Getting into a battle as a player does (all through the real classes):
//   BattleScene battle = BattleScene.EnterMission(1);            // login, menu, mission 1, start
//   BattleScene battle = BattleScene.EnterPvp(other);            // other waits; the player joins
//   BattleScene battle = BattleScene.Enter(menu, () => ...);     // after the caller's own clicks
// Each pumps until the player's ship and every other ship of the battle are set up.
using System;
using System.Collections.Generic;
using GameServer;
using MsgClass;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Tests.MenuScene;

namespace Tests
{
    public sealed class BattleMenu
    {
        public BattleModeSelectPanel ModeSelect;
        public BattleStartPanel Start;
        public CountDownTimePanel Wait;
        /// <summary>The cancel button's two looks; only the normal one cancels.</summary>
        public Sprite CancelGray, CancelNormal;

        public const int MissionButtons = 4, PvpButtons = 3, TeamSlots = 5;

        public static void Build(MenuScene menu)
        {
            var battle = new BattleMenu();
            menu.Battle = battle;
            BuildReturnPanel(menu.UIRoot);
            battle.ModeSelect = BuildModeSelect(menu.UIRoot);
            battle.Start = BuildStart(menu.UIRoot);
            BuildWait(menu.UIRoot, battle);
            BattleScene.BuildResult(menu);
        }

        static void BuildReturnPanel(GameObject parent)
        {
            GameObject root = Node("ReturnPanel", parent);
            root.SetActive(false);
            ReturnPanel panel = root.AddComponent<ReturnPanel>();
            panel.m_TitleText = Label("Title", root);
            panel.m_ReturnBtn = ButtonNode("ReturnBtn", root, out Text _);
        }

        static BattleModeSelectPanel BuildModeSelect(GameObject parent)
        {
            GameObject root = Node("BattleModeSelectPanel", parent);
            root.SetActive(false);
            BattleModeSelectPanel panel = root.AddComponent<BattleModeSelectPanel>();
            panel.m_ReturnBtn = ButtonNode("ReturnBtn", root, out Text _);
            panel.m_MissionBtn = ButtonNode("MissionBtn", root, out Text _);
            panel.m_PvpBtn = ButtonNode("PvpBtn", root, out Text _);
            panel.m_GoldValue = Label("Gold", root);
            panel.m_SilverValue = Label("Silver", root);
            panel.FirstReward = Node("FirstReward", root);
            panel.m_FastGoldBtn = ButtonNode("FastGoldBtn", root, out Text _);
            panel.m_FastSilverBtn = ButtonNode("FastSilverBtn", root, out Text _);
            return panel;
        }

        static BattleStartPanel BuildStart(GameObject parent)
        {
            GameObject root = Node("BattleStartPanel", parent);
            root.SetActive(false);
            BattleStartPanel panel = root.AddComponent<BattleStartPanel>();
            GameObject top = Node("Top", root);
            panel.m_OilAmountText = Label("Oil", top);
            panel.m_SilverAmountText = Label("Silver", top);
            panel.m_ReturnBtn = ButtonNode("ReturnBtn", top, out Text _);
            panel.m_TitleText = Label("Title", top);
            panel.m_FastOilBtn = ButtonNode("FastOilBtn", top, out Text _);
            panel.m_FastSilverBtn = ButtonNode("FastSilverBtn", top, out Text _);
            panel.m_TopMaskObj = Node("TopMask", root);
            panel.m_TopMaskObj.SetActive(false);
            panel.m_BattleMaskObj = Node("BattleMask", root);

            // Missions: the two difficulty tabs (each a button with its label and selection mark)
            // and the mission buttons (name, click area, lock, number, icon).
            panel.m_MissionPart = Node("MissionPart", root);
            panel.m_PuTongBtn = ButtonNode("PuTongBtn", panel.m_MissionPart, out Text _);
            panel.m_PuTongSelectObj = Node("Select", panel.m_PuTongBtn);
            panel.m_EMengBtn = ButtonNode("EMengBtn", panel.m_MissionPart, out Text _);
            panel.m_EMengSelectObj = Node("Select", panel.m_EMengBtn);
            panel.m_MissionBtnsTransList = new Transform[MissionButtons];
            for (int i = 0; i < MissionButtons; i++)
            {
                GameObject button = Node("Mission" + i, panel.m_MissionPart);
                Label("Name", button);
                ButtonNode("ClickBK", button, out Text _);
                Node("Lock", button);
                Node("Num", button).AddComponent<Image>();
                Node("Icon", button).AddComponent<RawImage>();
                panel.m_MissionBtnsTransList[i] = button.transform;
            }
            panel.m_MissionSelectTrans = (RectTransform)Node("MissionSelect", panel.m_MissionPart).transform;

            panel.m_PvpPart = Node("PvpPart", root);
            panel.m_PvpBtnsTransList = new Transform[PvpButtons];
            for (int i = 0; i < PvpButtons; i++)
            {
                GameObject button = Node("Pvp" + i, panel.m_PvpPart);
                Label("Name", button);
                ButtonNode("ClickBK", button, out Text _);
                panel.m_PvpBtnsTransList[i] = button.transform;
            }
            panel.m_PvpSelectTrans = (RectTransform)Node("PvpSelect", panel.m_PvpPart).transform;

            // The battle's description, win conditions, rewards and cost.
            GameObject info = Node("Info", root);
            panel.m_BattleDesc = Label("Desc", info);
            panel.m_TongGuanText = Label("TongGuan", info);
            panel.m_MaxNumText = Label("MaxNum", info);
            panel.m_FinishConTextList = new Text[3];
            for (int i = 0; i < 3; i++) panel.m_FinishConTextList[i] = Label("Text", Node("Condition" + i, info));
            panel.m_MissionGetParent = Node("MissionGet", info).transform;
            for (int i = 0; i < 3; i++) Node("Icon", Node("Item" + i, panel.m_MissionGetParent.gameObject)).AddComponent<RawImage>();
            panel.m_PvpGetParent = Node("PvpGet", info).transform;
            for (int i = 0; i < 2; i++) Node("Item" + i, panel.m_PvpGetParent.gameObject);
            panel.m_SilverCostText = Label("Text", Node("SilverCost", info));
            panel.m_OilCostText = Label("Text", Node("OilCost", info));

            // The fleet: the player's own state item, the team slots and the ship list.
            panel.m_ShipStateListTrans = (RectTransform)Node("ShipStateList", root).transform;
            GameObject grid = Node("Grid", panel.m_ShipStateListTrans.gameObject);
            panel.m_ShipStateGridTrans = grid.transform;
            GameObject own = ButtonNode("ShipStateItem", grid, out Text _);
            Node("Icon", own).AddComponent<RawImage>();
            Label("PlayerName", own);
            panel.m_ShipStateItem = own.transform;
            panel.m_ShipStateItemList = new RectTransform[TeamSlots];
            for (int i = 0; i < TeamSlots; i++)
            {
                GameObject slot = Node("Slot" + i, grid);
                GameObject member = Node("MemberInfo", slot);
                Label("PlayerName", member);
                GameObject leader = Node("Leader", member);
                Node("LeaderIcon", leader);
                ButtonNode("DeleteBtn", leader, out Text _);
                Node("StateLine", member);
                Label("State", member);
                Node("Icon", member).AddComponent<RawImage>();
                GameObject invite = Node("InviteMember", slot);
                ButtonNode("AddBK", invite, out Text _);
                panel.m_ShipStateItemList[i] = (RectTransform)slot.transform;
            }
            panel.m_CurPlayerFlagBK = (RectTransform)ButtonNode("CurPlayerFlag", grid, out Text _).transform;
            panel.m_ShipSelectListTrans = (RectTransform)Node("ShipSelectList", root).transform;
            panel.m_ShipItemPrefab = Node("ShipItem", panel.m_ShipSelectListTrans.gameObject);
            Label("ClassName", panel.m_ShipItemPrefab);
            Node("Icon", panel.m_ShipItemPrefab).AddComponent<RawImage>();
            ButtonNode("ClickBK", panel.m_ShipItemPrefab, out Text _);
            panel.m_ShipItemPrefab.SetActive(false);
            panel.m_ShipItemParent = (RectTransform)Node("Ships", panel.m_ShipSelectListTrans.gameObject).transform;
            panel.m_ShipSelectTrans = (RectTransform)Node("ShipSelect", panel.m_ShipSelectListTrans.gameObject).transform;

            GameObject buttons = Node("Buttons", root);
            panel.m_StartBattleBtn = ButtonNode("StartBattleBtn", buttons, out Text _);
            panel.m_GatherBtn = ButtonNode("GatherBtn", buttons, out Text _);
            panel.m_PrepareBtn = ButtonNode("PrepareBtn", buttons, out Text _);
            panel.m_CancelBtn = ButtonNode("CancelBtn", buttons, out Text _);

            panel.m_InviteMemberUI = Node("InviteMember", root);
            panel.m_InviteMemberID = Node("MemberID", panel.m_InviteMemberUI).AddComponent<InputField>();
            panel.m_InviteMemCancel = ButtonNode("Cancel", panel.m_InviteMemberUI, out Text _);
            panel.m_InviteMemClose = ButtonNode("Close", panel.m_InviteMemberUI, out Text _);
            panel.m_InviteMemConfirm = ButtonNode("Confirm", panel.m_InviteMemberUI, out Text _);
            panel.m_InviteMemberUI.SetActive(false);

            // The sweep: its opening button and window.
            panel.m_WipeBtn1 = ButtonNode("WipeBtn", buttons, out Text _);
            panel.m_WipeObj = Node("Wipe", root);
            panel.m_WipeTitle = Label("Title", panel.m_WipeObj);
            panel.m_WipeCloseBtn = ButtonNode("CloseBtn", panel.m_WipeObj, out Text _);
            panel.m_WipeOutGetItemPrefab = Node("GetItem", panel.m_WipeObj);
            GameObject temp = Node("Temp", panel.m_WipeOutGetItemPrefab);
            Label("Order", temp);
            Label("GetStr", temp);
            panel.m_WipeOutGetItemPrefab.SetActive(false);
            panel.m_WipeGetListGrid = Node("Grid", panel.m_WipeObj).transform;
            panel.m_WipeMinusBtn = ButtonNode("MinusBtn", panel.m_WipeObj, out Text _);
            panel.m_WipeTimesText = Label("Times", panel.m_WipeObj);
            panel.m_WipePlusBtn = ButtonNode("PlusBtn", panel.m_WipeObj, out Text _);
            panel.m_WipeNowHaveJuan = Label("HaveTickets", panel.m_WipeObj);
            panel.m_WipeNowHaveOil = Label("HaveOil", panel.m_WipeObj);
            panel.m_WipeCostJuan = Label("CostTickets", panel.m_WipeObj);
            panel.m_WipeCostOil = Label("CostOil", panel.m_WipeObj);
            panel.m_WipeWaitTime = Label("WaitTime", panel.m_WipeObj);
            panel.m_WipeBtn2 = ButtonNode("SweepBtn", panel.m_WipeObj, out Text _);
            panel.m_WipeOtherObj = Node("Busy", panel.m_WipeObj);
            panel.m_WipeOtherObj.SetActive(false);
            panel.m_WipeObj.SetActive(false);
            return panel;
        }

        static void BuildWait(GameObject parent, BattleMenu battle)
        {
            GameObject root = Node("CountDownTimePanel", parent);
            root.SetActive(false);
            CountDownTimePanel panel = root.AddComponent<CountDownTimePanel>();
            panel.m_PredictTimeText = Label("PredictTime", root);
            panel.m_HasWaitTimeText = Label("HasWaitTime", root);
            panel.m_BattleNameText = Label("BattleName", root);
            panel.m_CancelBtnImage = ButtonNode("CancelBtn", root, out panel.m_CancelText).AddComponent<Image>();
            battle.CancelGray = NewSprite();
            battle.CancelNormal = NewSprite();
            panel.m_BtnGrayImage = Node("Gray", root).AddComponent<Image>();
            panel.m_BtnGrayImage.sprite = battle.CancelGray;
            panel.m_BtnNormalImage = Node("Normal", root).AddComponent<Image>();
            panel.m_BtnNormalImage.sprite = battle.CancelNormal;
            battle.Wait = panel;
        }

        /// <summary>A sprite asset as the scene file references one (blank).</summary>
        public static Sprite NewSprite()
        {
            return (Sprite)Activator.CreateInstance(typeof(Sprite), true);
        }
    }

    public sealed partial class BattleScene
    {
        public const string SceneName = ReceiveDataHandler.BattleScene;

        public Wars_SceneManage SceneManage;
        public BattleCamera Camera;
        public GameObject UIRoot;
        public UIManager UIManager;
        public ArmorSystem Armor;
        public SpeedControl Speed;
        /// <summary>The controls of each ShipOperateType, in its order.</summary>
        public GameObject[] Controls;
        public ShipSpeedControl2 SpeedButtons;
        public DragUI SteeringCircle;
        public ShipOperateType2 SteeringWheel;
        public TurningIndicator Turning;
        public BattleSettingPanel Settings;
        public TargetingSystem Targeting;
        public WeaponControl Weapons;

        /// <summary>The radius of the steering circle (DragUI.m_MaxR).</summary>
        public const float CircleRadius = 100f;

        /// <summary>Builds the battle scene's objects in the active scene and wakes them.</summary>
        public static BattleScene Build()
        {
            var scene = new BattleScene();
            Single<EventSystem>("EventSystem");
            BuildSceneManage(scene);
            BuildCamera(scene);
            Single<OceanControlSystem>("OceanSystem");

            scene.UIRoot = Inactive("UIRoot");
            scene.UIRoot.AddComponent<RectTransform>();
            scene.UIManager = scene.UIRoot.AddComponent<UIManager>();
            Scenes.ChangeSceneFader(scene.UIRoot.transform);
            BuildArmor(scene);
            BuildSpeed(scene);
            BuildControls(scene);
            BuildIndicators(scene);
            scene.Targeting = TargetingNode(scene.UIRoot);
            scene.Weapons = WeaponsNode(scene.UIRoot);
            BuildFight(scene);
            BuildOutcome(scene);
            scene.UIRoot.SetActive(true);
            return scene;
        }

        static void BuildSceneManage(BattleScene scene)
        {
            GameObject root = Inactive("SceneManager");
            root.tag = "SceneStatus";
            Wars_SceneManage manage = root.AddComponent<Wars_SceneManage>();
            manage.m_OccupyPointObj = Child("OccupyPoint", root);
            manage.m_OccupyPointObj.SetActive(false);
            manage.magazineExplosion = Child("MagazineExplosion", root).AddComponent<ParticleSystem>();
            manage.smoke = Child("Smoke", root).AddComponent<ParticleSystem>();
            manage.foamCam = Child("FoamCam", root).AddComponent<UnityEngine.Camera>();
            manage.TestWave = new[] { Child("TestWave0", root).transform, Child("TestWave1", root).transform };
            manage.bgms = new[] { Child("Environment", root).AddComponent<AudioSource>() };
            manage.FlashRedUI = Child("FlashRed", root);
            manage.WaterDropUI = Child("WaterDrop", root);
            manage.shipBuffer = new List<Wars_SceneManage.ShipBuffer>();
            manage.teamA = new List<Wars_ShipLocalValue>();
            manage.teamB = new List<Wars_ShipLocalValue>();
            root.SetActive(true);
            scene.SceneManage = manage;
        }

        static void BuildCamera(BattleScene scene)
        {
            GameObject cam = Inactive("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<UnityEngine.Camera>();
            BattleCamera battleCamera = cam.AddComponent<BattleCamera>();
            battleCamera.CutShipPanel = Child("CutShipPanel", cam);
            battleCamera.CutShipPanel.SetActive(false);
            cam.SetActive(true);
            scene.Camera = battleCamera;
        }

        static void BuildArmor(BattleScene scene)
        {
            GameObject root = Node("ArmorSystem", scene.UIRoot);
            ArmorSystem armor = root.AddComponent<ArmorSystem>();
            armor.Deck = Images("Deck", root, 3);
            armor.BeltLeft = Images("BeltLeft", root, 3);
            armor.BeltRight = Images("BeltRight", root, 3);
            armor.Fire_breaking_out = Node("Fire", root).AddComponent<Image>();
            Node("fire", armor.Fire_breaking_out.gameObject).AddComponent<Image>();
            armor.Left_time_fire = Label("FireTime", root);
            armor.Flooding_Water = Node("Flooding", root).AddComponent<Image>();
            Node("water", armor.Flooding_Water.gameObject).AddComponent<Image>();
            armor.Left_time_Water = Label("WaterTime", root);
            armor.Player_HPUI = Node("HP", root).AddComponent<Image>();
            armor.HPtext = Label("HPText", root);
            scene.Armor = armor;
        }

        static void BuildSpeed(BattleScene scene)
        {
            GameObject root = Node("SpeedControl", scene.UIRoot);
            root.SetActive(false);
            SpeedControl speed = root.AddComponent<SpeedControl>();
            speed.m_SpeedSlider = Node("Slider", root).AddComponent<Slider>();
            speed.m_DragUITrans = (RectTransform)Node("Knob", root).transform;
            speed.m_TrueSpeedText = Label("TrueSpeed", root);
            speed.m_UpSpeedBarTrans = (RectTransform)Node("UpBar", root).transform;
            speed.m_DownSpeedBarTrans = (RectTransform)Node("DownBar", root).transform;
            root.SetActive(true);
            scene.Speed = speed;
        }

        // InitShipOperateType shows the controls of the player's ShipOperateType.
        static void BuildControls(BattleScene scene)
        {
            GameObject root = Node("Controls", scene.UIRoot);
            root.SetActive(false);
            scene.Controls = new GameObject[3];

            GameObject buttons = Node("SpeedButtons", root);
            buttons.SetActive(false);
            scene.SpeedButtons = buttons.AddComponent<ShipSpeedControl2>();
            scene.SpeedButtons.m_SpeedBtns = new GameObject[10];
            for (int i = 0; i < 10; i++) scene.SpeedButtons.m_SpeedBtns[i] = ButtonNode("Button" + i, buttons, out Text _);
            scene.Controls[(int)ShipOperateType.Button] = buttons;

            GameObject circle = Node("SteeringCircle", root);
            circle.SetActive(false);
            scene.SteeringCircle = circle.AddComponent<DragUI>();
            scene.SteeringCircle.m_MaxR = CircleRadius;
            scene.SteeringCircle.m_CanvasRectTrans = (RectTransform)scene.UIRoot.transform;
            scene.SteeringCircle.m_ParentTrans = circle.transform;
            scene.SteeringCircle.m_DragUIRectTrans = (RectTransform)Node("Knob", circle).transform;
            scene.SteeringCircle.m_TempTrans = (RectTransform)Node("Pointer", circle).transform;
            scene.SteeringCircle.m_OutCircleUI = Node("OutCircle", circle);
            scene.Controls[(int)ShipOperateType.RockingBar] = circle;

            GameObject wheel = Node("SteeringWheel", root);
            wheel.SetActive(false);
            scene.SteeringWheel = wheel.AddComponent<ShipOperateType2>();
            SetPrivate(scene.SteeringWheel, "m_DragRegionTrans", (RectTransform)Node("DragRegion", wheel).transform);
            SetPrivate(scene.SteeringWheel, "m_ImageTrans", Node("Wheel", wheel).transform);
            SetPrivate(scene.SteeringWheel, "m_BlueImageTrans", Node("CameraArrow", wheel).transform);
            SetPrivate(scene.SteeringWheel, "m_ShipImageTrans", Node("ShipIcon", wheel).transform);
            scene.Controls[(int)ShipOperateType.Rudder] = wheel;

            root.AddComponent<InitShipOperateType>().m_OperateTypeObjs = scene.Controls;
            root.SetActive(true);
        }

        static void BuildIndicators(BattleScene scene)
        {
            GameObject turning = Node("TurningIndicator", scene.UIRoot);
            scene.Turning = turning.AddComponent<TurningIndicator>();
            scene.Turning.Indicator = Node("Needle", turning);
            scene.Turning.LeftTurn = Node("Left", turning).AddComponent<Image>();
            scene.Turning.RightTurn = Node("Right", turning).AddComponent<Image>();

            GameObject floating = Node("FloatingSystem", scene.UIRoot);
            FloatingSystem dial = floating.AddComponent<FloatingSystem>();
            dial.Belt = Node("Belt", floating);
            dial.Front = Node("Front", floating);

            GameObject remain = Node("BattleRemainTime", scene.UIRoot);
            remain.AddComponent<BattleRemainTime>().m_TimeText = Label("Time", remain);

            GameObject score = Node("PvpScorePanel", scene.UIRoot);
            score.SetActive(false);
            PvpScorePanel scores = score.AddComponent<PvpScorePanel>();
            scores.m_SelfTeamScoreText = Label("SelfScore", score);
            scores.m_OtherTeamScoreText = Label("OtherScore", score);
            scores.m_GoalText = Label("Goal", score);
            scores.TimeBg = Node("TimeBg", score);
            scores.ScoreBg = Node("ScoreBg", score);
            scores.Score = Node("Score", score);

            GameObject occupy = Node("OccupyPanel", scene.UIRoot);
            occupy.SetActive(false);
            Node("BattleSceneStart", scene.UIRoot).AddComponent<BattleSceneStart>().OccupyPanelObj = occupy;

            GameObject settings = Node("BattleSettingPanel", scene.UIRoot);
            settings.SetActive(false);
            scene.Settings = settings.AddComponent<BattleSettingPanel>();
            scene.Settings.m_HitPointAssistToggle = Node("HitPointAssist", settings).AddComponent<Toggle>();
            scene.Settings.m_LeaveBtn = ButtonNode("LeaveBtn", settings, out Text _);
            scene.Settings.m_ReturnBtn = ButtonNode("ReturnBtn", settings, out Text _);
        }

        /// <summary>"TargetingSystem" under uiRoot: the marker parent and prototype, hull icons, pre-aim images.</summary>
        internal static TargetingSystem TargetingNode(GameObject uiRoot)
        {
            GameObject root = Node("TargetingSystem", uiRoot);
            root.SetActive(false);
            TargetingSystem targeting = root.AddComponent<TargetingSystem>();
            targeting.MarkerParent = Node("Markers", root).transform;
            GameObject marker = Node("TargetMarker", root);
            marker.SetActive(false);
            TargetMarker prototype = marker.AddComponent<TargetMarker>();
            prototype.MarkerObject = (RectTransform)Node("Marker", marker).transform;
            prototype.Distance = Label("Distance", prototype.MarkerObject.gameObject);
            prototype.PlayerName = Label("PlayerName", prototype.MarkerObject.gameObject);
            prototype.HullType = Node("HullType", prototype.MarkerObject.gameObject).AddComponent<Image>();
            prototype.Sign = Node("Sign", prototype.MarkerObject.gameObject).AddComponent<Image>();
            prototype.Sunk = Node("Sunk", prototype.MarkerObject.gameObject).AddComponent<Image>();
            prototype.HPBAR = Node("HPBar", prototype.MarkerObject.gameObject).AddComponent<Image>();
            prototype.HP = Node("HP", prototype.HPBAR.gameObject).AddComponent<Image>();
            targeting.markerObject = prototype;
            targeting.TargetShipHullIcon = new Sprite[Enum.GetValues(typeof(HULLClASSIFICATION)).Length];
            for (int i = 0; i < targeting.TargetShipHullIcon.Length; i++) targeting.TargetShipHullIcon[i] = BattleMenu.NewSprite();
            targeting.PreAim = Node("PreAim", root).AddComponent<Image>();
            targeting.PreAimLine = Node("PreAimLine", root).AddComponent<Image>();
            targeting.PreAim.gameObject.SetActive(false);
            targeting.PreAimLine.gameObject.SetActive(false);
            root.SetActive(true);
            return targeting;
        }

        /// <summary>
        /// WeaponControl on "CtrlUI" under uiRoot (BattleWeaponIcon finds it by that name): fire, shoot
        /// mode, auto aim and ammo buttons, the reload bar, GunAimer with its aim prototypes.
        /// </summary>
        internal static WeaponControl WeaponsNode(GameObject uiRoot)
        {
            GameObject root = Node("CtrlUI", uiRoot);
            root.SetActive(false);
            WeaponControl weapons = root.AddComponent<WeaponControl>();
            weapons.FireButton = ButtonNode("FireButton", root, out Text _);
            weapons.FireImage = weapons.FireButton.AddComponent<Image>();
            weapons.FireWeaponIcon = Node("FireIcon", weapons.FireButton).AddComponent<Image>();
            weapons.ShootModeBtn = ButtonNode("ShootModeBtn", root, out Text _);
            weapons.ShootModeBtn.AddComponent<Image>();
            weapons.AutoAim = ButtonNode("AutoAim", root, out Text _);
            weapons.BulletTypeBtn = ButtonNode("BulletTypeBtn", root, out Text _).AddComponent<Image>();
            weapons.reloader = Node("Reloader", root).AddComponent<Image>();
            weapons.BulletType = Label("BulletType", root);
            weapons.BulletCount = Label("BulletCount", root);
            weapons.HEAP = new[] { BattleMenu.NewSprite(), BattleMenu.NewSprite() };
            weapons.ShootModeSingle = BattleMenu.NewSprite();
            weapons.ShootModeSalvo = BattleMenu.NewSprite();
            weapons.FireOffPic = BattleMenu.NewSprite();
            weapons.FireOnPic = BattleMenu.NewSprite();

            GameObject aimer = Node("GunAimer", root);
            GunAimer gunAimer = aimer.AddComponent<GunAimer>();
            GameObject aim = Node("GunAim", aimer);
            aim.SetActive(false);
            GunAimObject aimObject = aim.AddComponent<GunAimObject>();
            aimObject.GunAim = aim.AddComponent<Image>();
            aimObject.GunAimReload = Node("Reload", aim).AddComponent<Image>();
            aimObject.GunReloadMask = Node("Mask", aim).AddComponent<Image>();
            gunAimer.gunAimIcon = aimObject;
            GameObject torp = Child("TorpAimer", aimer);
            torp.SetActive(false);
            gunAimer.TorpAimer = torp.AddComponent<TorpAimer>();
            gunAimer.TorpAimer.AimSprite = torp.AddComponent<SpriteRenderer>();
            gunAimer.TorpAimers = new List<TorpAimer>();
            weapons.AimerSystem = gunAimer;
            root.SetActive(true);
            return weapons;
        }

        static Image[] Images(string name, GameObject parent, int count)
        {
            var images = new Image[count];
            for (int i = 0; i < count; i++) images[i] = Node(name + i, parent).AddComponent<Image>();
            return images;
        }

        // A scene object that is no UI node.
        static GameObject Child(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static void SetPrivate(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
        }

        #region getting into a battle
        /// <summary>
        /// Logs a player in with the menu built and the selected dock's detail known (so the battle
        /// checks see its guns); the player steers with operateType in battle.
        /// </summary>
        public static MenuScene OpenMenu(string playerName = "Captain", ShipOperateType operateType = ShipOperateType.Button, Action<PlayerState> setUp = null)
        {
            PlayerPrefs.SetInt("NFLShipOperateType", (int)operateType);
            GameWorld.LogIn(playerName, 2, setUp);
            MenuScene menu = MenuScene.Build();
            if (!Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer && Wars_Values.p_data.GetDockSelected() >= 0
                && Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].ready))
                throw new InvalidOperationException("the menu did not get the ships");
            return menu;
        }

        /// <summary>From the main menu to the battle start panel of a mission or of the PVP battles.</summary>
        public static void OpenBattleStart(MenuScene menu, bool mission)
        {
            Tap(menu.MainMenu.BattleButtonObj);
            FramePump.Tick(1f / 60f);
            Tap(mission ? menu.Battle.ModeSelect.m_MissionBtn : menu.Battle.ModeSelect.m_PvpBtn);
            FramePump.Tick(1f / 60f);
        }

        /// <summary>Logs in and starts the mission (tab and button as the player picks them) alone.</summary>
        public static BattleScene EnterMission(int missionID = 1, ShipOperateType operateType = ShipOperateType.Button, string playerName = "Captain")
        {
            MenuScene menu = OpenMenu(playerName, operateType);
            return Enter(menu, () =>
            {
                OpenBattleStart(menu, true);
                PickMission(menu, missionID);
                Tap(menu.Battle.Start.m_StartBattleBtn);
                ConfirmBox();
            });
        }

        /// <summary>
        /// Presses OK on the message box when one asks (the inventory the menu has not asked for
        /// counts as full, so a mission with drops warns before it starts).
        /// </summary>
        public static void ConfirmBox()
        {
            if (MessageBox.ins.m_RootObj.activeSelf && MessageBox.ins.m_OkBtn.gameObject.activeInHierarchy)
                Tap(MessageBox.ins.m_OkBtn.gameObject);
        }

        /// <summary>Taps the mission's button on the battle start panel (its tab first).</summary>
        public static void PickMission(MenuScene menu, int missionID)
        {
            BattleStartPanel start = menu.Battle.Start;
            NorneDor.WarsMissionCfg cfg = NorneDor.CfgMgr.Instance.GetFromUniqueDic<NorneDor.WarsMissionCfg>(NorneDor.CfgType.WarsMission, missionID);
            Tap(cfg.DifficultyID == 1 ? start.m_PuTongBtn : start.m_EMengBtn);
            foreach (Transform button in start.m_MissionBtnsTransList)
            {
                GameObject click = button.Find("ClickBK").gameObject;
                if (UIContext.Get<int>(click) == missionID) Tap(click);
            }
        }

        /// <summary>
        /// Logs in and joins other's waiting PVP battle of battleType (other has entered it), on
        /// the PVP button of that type.
        /// </summary>
        public static BattleScene EnterPvp(OtherPlayer other, int battleType = (int)DataType.BattleType.PVP, ShipOperateType operateType = ShipOperateType.Button)
        {
            MenuScene menu = OpenMenu("Captain", operateType);
            other.Send(CToSEventCode.EnterBattle, new Req_EnterBattle { battleType = battleType, dockID = 0 });
            other.WaitFor<Ans_EnterBattle>(SToCEventCode.EnterBattle);
            BattleScene battle = Enter(menu, () =>
            {
                OpenBattleStart(menu, false);
                foreach (Transform button in menu.Battle.Start.m_PvpBtnsTransList)
                {
                    GameObject click = button.Find("ClickBK").gameObject;
                    if (UIContext.Get<int>(click) == battleType) Tap(click);
                }
                Tap(menu.Battle.Start.m_StartBattleBtn);
            });
            other.ReadyForBattle();
            return battle;
        }

        /// <summary>
        /// Runs start (the clicks that start a battle), then pumps until the game is in the battle
        /// scene, builds it and pumps until every ship of the battle is set up.
        /// </summary>
        public static BattleScene Enter(MenuScene menu, Action start)
        {
            start();
            if (!Engine.PumpUntil(() => SceneManager.GetActiveScene().name == SceneName))
                throw new InvalidOperationException("the game did not go to the battle: " + SceneManager.GetActiveScene().name);
            BattleScene battle = Build();
            int ships = 0;
            if (!Engine.PumpUntil(() =>
            {
                if (NFLSceneManager.player == null || !NFLSceneManager.player.ready) return false;
                BattleState state = GameWorld.Host.BattleOf(GameWorld.Host.GetPlayer(Wars_Values.p_data.id));
                ships = state == null ? 0 : state.Seats.FindAll(s => !s.Left).Count;
                return battle.SceneManage.playerObj.Count == ships && AllReady(battle);
            }))
                throw new InvalidOperationException("the battle was not set up: " + (battle.SceneManage.playerObj == null ? 0 : battle.SceneManage.playerObj.Count) + " of " + ships + " ships");
            return battle;
        }

        static bool AllReady(BattleScene battle)
        {
            foreach (Wars_ShipLocalValue ship in battle.SceneManage.playerObj.Values)
                if (!ship.ready) return false;
            return true;
        }
        #endregion

        #region touches
        /// <summary>A pointer (finger pointerId) at position pressed on target: its pointer-down handlers.</summary>
        public static void Press(GameObject target, Vector2 position = default(Vector2), int pointerId = 0)
        {
            foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
                handler.OnPointerDown(Pointer(position, pointerId));
        }

        /// <summary>A finger entering target (its pointer-enter handlers) and leaving it.</summary>
        public static void PointerEnter(GameObject target, int pointerId = 0)
        {
            foreach (IPointerEnterHandler handler in target.GetComponents<IPointerEnterHandler>())
                handler.OnPointerEnter(Pointer(Vector2.zero, pointerId));
        }

        public static void PointerExit(GameObject target, int pointerId = 0)
        {
            foreach (IPointerExitHandler handler in target.GetComponents<IPointerExitHandler>())
                handler.OnPointerExit(Pointer(Vector2.zero, pointerId));
        }

        /// <summary>A drag over target through the screen points: begin at the first, move through the rest, end.</summary>
        public static void Drag(GameObject target, params Vector2[] points)
        {
            foreach (IBeginDragHandler handler in target.GetComponents<IBeginDragHandler>())
                handler.OnBeginDrag(Pointer(points[0], 0));
            for (int i = 1; i < points.Length; i++)
                foreach (IDragHandler handler in target.GetComponents<IDragHandler>())
                    handler.OnDrag(Pointer(points[i], 0));
            foreach (IEndDragHandler handler in target.GetComponents<IEndDragHandler>())
                handler.OnEndDrag(Pointer(points[points.Length - 1], 0));
        }

        static PointerEventData Pointer(Vector2 position, int pointerId)
        {
            return new PointerEventData(EventSystem.current) { position = position, pointerId = pointerId };
        }
        #endregion
    }
}
