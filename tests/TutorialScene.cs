// Test helper: the "Tutorial" scene's objects, built in code as the scene file would hold them
// (plain engine objects with the values and references the scripts read, no art). A new player
// (progress 0) lands on the empty "Tutorial" scene after the login (GameWorld.LogIn); a test then
// builds it:
//
//   GameWorld.LogIn("Captain", 0);
//   TutorialScene tutorial = TutorialScene.Build();   // objects wake now, Start next frame
//
// What is built:
//   - "EventSystem", "SourceInit" (the sound manager) and "MusicListener" (the scene's music);
//   - "TutorialManager" (tag SceneStatus): TutorialManager with its fleets from the objects
//     bundle's tutorial models: FriendShips (team 0) WoErKe, GeWen, PuLeiSiDun, BenHaMu (USA
//     destroyers) and HuaShengDun, NanDe (USA battleships) in a column heading north around
//     (0, 0, -1500); EnemyShipsFirst (team 1) two TargetShip(JAPAN) destroyers at (600, 0, -1200)
//     and (700, 0, -1300); EnemyShipsSecond (team 1) ChangLiang(JAPAN) and a TargetShip(JAPAN),
//     placed in WoErKe's own space (500 ahead and 100 to its left and right, broadside on);
//   - "DD1" and "CL1": ShipSpawner (ShipClass 0, US destroyer, team 0; ShipClass 3, Japanese
//     cruiser, team 1) making the training ships "DD1" and "CL1" and handing them to the steps
//     (ShipPlayer, TranformPlayer snap/look targets, ChangeCurrentPlayerShip);
//   - "Main Camera" (tag MainCamera): Camera, TutorialCamera (canRotate off, as the tutorial
//     starts with the view held; TouchInputSystem is added by it) and ColorCorrectionCurves;
//   - "UIRoot": UIManager, "ChangeSceneFader" (DelayHideChangeScenePanel, which tells the scene
//     change is over: the loading view then goes) and the HUD the steps drive: "SpeedControl"
//     (m_IsInTutorial, with the masks SpeedControlMask and SpeedControl2Mask), "TurningIndicator",
//     "TargetingSystem"
//     (markers, pre-aim), "CtrlUI" (WeaponControl: fire, shoot mode, auto aim and ammo buttons,
//     each with its mask, the reload bar, GunAimer, and the weapon switch "WeaponIcon"
//     BattleWeaponIcon), the telescope "Zoomer" (TelescopeControl, with ZoomButtonMask),
//     "TutorialArmorSystem" (deck and belt images), "KillMessage" (its hit line), "Dialog"
//     (TutorialDialog, hidden), "PerspectivePrompt" (TutorialPerspectivePrompt, hidden),
//     "OfficerPanel" (OfficerPanelCtrl, hidden; a tap on it is the officer's click), "SkipBtn",
//     "ResultTips" (BattleResultTips), the highlight background, the fingers and the zone
//     arrows;
//   - "TutorialPlayer": TutorialPlayer with InitObjs ("Init": StepHelper starting SkipButCtrl) and
//     one event root per step, each holding a StepHelper that starts the step's cinemas (its
//     Start runs the first time the event becomes active):
//       0 Intro      TextPlayer (the title, 1 s, then Next), RawImagePlayer (the black curtain
//                    clears), ColorCorrectionPlayer (colour comes back);
//       1 Ships      ShipPlayer DD1 at (0,0,0) heading 76 and CL1 at (160,0,120) heading 53 (bow
//                    on to DD1), both stopped, TranformPlayer moving the camera behind DD1
//                    looking at CL1 (2 s, then Next);
//       2 Look       ChangeCurrentPlayerShip (DD1 is the player), CheckLookAround (90 degrees of
//                    turning, then Next);
//       3 Sail       Step3_Officer: its officer's click shows the speed slider (SpeedSlider) and
//                    the zone Condition1 (TargetCheckZone, a 60 x 40 x 60 trigger box placed by
//                    the step 160 east and 40 north of the player; stops the ship; then Next);
//       4 Sail on    Step3_Officer2: its officer's click starts the ship at 25 and shows the zone
//                    Condition2 (a 200 x 40 x 200 trigger box 190 east and 120 north; then Next)
//                    and the speed buttons' check (SpeedButtonsCheck);
//       5 Aim        Step4_Officer, AttachMaker (CL1 the one target): officer -> Step4_Officer2
//                    -> telescope (ClickZoom) -> Step4_Officer3 -> LockTarget (ends on a lock)
//                    -> Step4_Officer4, whose click moves on;
//       6 Fire       FireButtonCheck1 (fire button unmasked, BulletHitCheck on CL1; 20 s, Next);
//       7 Weapons    Step5_Officer -> FireButtonCheck (3 s of shooting) -> Step5_Officer2 ->
//                    BulletTypeButtonCheck (3 s) -> Step5_Officer3 -> ShootModeButtonCheck ->
//                    Step5_Officer4 -> WeaponChangeButtonCheck (then Next);
//       8 Fleet      Step8Ctrl (its zone prefab: a marker; WoErKe the player, the first wave gone)
//                    and SpeedButtonsCheck (ends once WoErKe's speed or rudder changes; Next);
//       9 Find       Step9Ctrl with the PerspectivePrompt shown; it ends the step itself
//                    (TutorialManager.CurrentStep = Step10) once ChangLiang is mid-screen;
//      10 Fight      TextPlayer (10 s, then Next);
//      11 End        AchievementComplete (the tutorial achievement; 3 s, then End: back to
//                    "Menu") and Step6_Officer (its officer's click also leaves for "Menu").
// TutorialManager.CurrentStep moves the tutorial to any step (a test starts at the step it needs).
using System.Collections.Generic;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Tests.MenuScene;

namespace Tests
{
    public sealed class TutorialScene
    {
        public const string SceneName = "Tutorial";
        public const int Intro = 0, Ships = 1, Look = 2, Sail = 3, SailOn = 4, Aim = 5, Fire = 6, Weapons = 7, Fleet = 8, Find = 9, Fight = 10, End = 11;

        public TutorialManager Manager;
        public TutorialPlayer Player;
        public TutorialCamera Camera;
        public ColorCorrectionCurves ColorCorrection;
        public ShipSpawner DD1, CL1;
        public GameObject UIRoot;
        public SpeedControl Speed;
        public GameObject SpeedMask, Speed2Mask;
        public TargetingSystem Targeting;
        public WeaponControl WeaponCtrl;
        public GameObject FireMask, BulletTypeMask, ShootModeMask, WeaponMask;
        public TelescopeControl Telescope;
        public GameObject ZoomMask;
        public KillMessage Kills;
        public TutorialDialog Dialog;
        public TutorialPerspectivePrompt PerspectivePrompt;
        public OfficerPanelCtrl Officer;
        public GameObject SkipButton;
        public BattleResultTips ResultTips;
        /// <summary>The event roots, by step.</summary>
        public GameObject[] Events;
        public TextPlayer Title, FightText;
        public RawImagePlayer Curtain;
        public ColorCorrectionPlayer ColorBack;
        public ShipPlayer DD1Player, CL1Player;
        public TranformPlayer CameraMove;
        public ChangeCurrentPlayerShip ChangePlayer;
        public CheckLookAround LookAround;
        public Step3_Officer Step3;
        public Step3_Officer2 Step3b;
        public TargetCheckZone Zone1, Zone2;
        public Step4_Officer Step4;
        public Step4_Officer2 Step4b;
        public Step4_Officer3 Step4c;
        public Step4_Officer4 Step4d;
        public ClickZoom Zoom;
        public LockTarget Lock;
        public AttachMaker Attach;
        public FireButtonCheck1 FirePractice;
        public Step5_Officer Step5;
        public Step8Ctrl Step8;
        public Step9Ctrl Step9;
        public AchievementComplete Achievement;
        public Step6_Officer Step6;
        public SkipButCtrl Skip;

        public const float LookValue = 90f;

        /// <summary>Builds the scene's objects in the active scene and wakes them.</summary>
        public static TutorialScene Build()
        {
            var scene = new TutorialScene();
            Single<EventSystem>("EventSystem");
            Single<SourceInit>("SourceInit");
            Single<MusicListener>("MusicListener");
            BuildManager(scene);
            BuildCamera(scene);

            scene.UIRoot = Inactive("UIRoot");
            scene.UIRoot.AddComponent<RectTransform>();
            scene.UIRoot.AddComponent<UIManager>();
            Scenes.ChangeSceneFader(scene.UIRoot.transform);
            BuildHud(scene);
            scene.UIRoot.SetActive(true);

            // The training ships are spawned at their spawners' Start, for the steps built below.
            scene.DD1 = Spawner("DD1", 0, 0);
            scene.CL1 = Spawner("CL1", 3, 1);
            BuildPlayer(scene);
            scene.DD1.gameObject.SetActive(true);
            scene.CL1.gameObject.SetActive(true);
            scene.Player.gameObject.SetActive(true);
            return scene;
        }

        static void BuildManager(TutorialScene scene)
        {
            GameObject root = Inactive("TutorialManager");
            root.tag = "SceneStatus";
            TutorialManager manager = root.AddComponent<TutorialManager>();
            manager.FriendShips = new[]
            {
                Ship("WoErKe(USA)", 0, new Vector3(0f, 0f, -1500f), 0f),
                Ship("GeWen(USA)", 0, new Vector3(-60f, 0f, -1500f), 0f),
                Ship("PuLeiSiDun(USA)", 0, new Vector3(60f, 0f, -1500f), 0f),
                Ship("BenHaMu(USA)", 0, new Vector3(0f, 0f, -1650f), 0f),
                Ship("HuaShengDun(USA)", 0, new Vector3(-80f, 0f, -1800f), 0f),
                Ship("NanDe(USA)", 0, new Vector3(80f, 0f, -1800f), 0f),
            };
            manager.EnemyShipsFirst = new[]
            {
                Ship("TargetShip(JAPAN)", 1, new Vector3(600f, 0f, -1200f), 90f),
                Ship("TargetShip(JAPAN)", 1, new Vector3(700f, 0f, -1300f), 90f),
            };
            manager.EnemyShipsSecond = new[]
            {
                Ship("ChangLiang(JAPAN)", 1, new Vector3(-100f, 0f, 500f), 90f),
                Ship("TargetShip(JAPAN)", 1, new Vector3(100f, 0f, 500f), 90f),
            };
            root.SetActive(true);
            scene.Manager = manager;
        }

        static TutorialManager.TutorialShip Ship(string model, int team, Vector3 position, float rotY)
        {
            return new TutorialManager.TutorialShip { objectName = model, team = team, position = position, rotY = rotY };
        }

        static void BuildCamera(TutorialScene scene)
        {
            GameObject cam = Inactive("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<UnityEngine.Camera>();
            scene.ColorCorrection = cam.AddComponent<ColorCorrectionCurves>();
            scene.Camera = cam.AddComponent<TutorialCamera>();
            scene.Camera.canRotate = false;
            cam.SetActive(true);
        }

        static ShipSpawner Spawner(string name, int shipClass, int team)
        {
            GameObject go = Inactive(name + "Spawner");
            ShipSpawner spawner = go.AddComponent<ShipSpawner>();
            spawner.playerName = name;
            spawner.ShipClass = shipClass;
            spawner.team = team;
            spawner.ships = new ShipPlayer[0];
            spawner.lookObj = new TranformPlayer[0];
            spawner.snapObj = new TranformPlayer[0];
            spawner.PlayerShip = new ChangeCurrentPlayerShip[0];
            return spawner;
        }

        #region HUD
        static void BuildHud(TutorialScene scene)
        {
            GameObject ui = scene.UIRoot;
            GameObject speed = Node("SpeedControl", ui);
            speed.SetActive(false);
            scene.Speed = speed.AddComponent<SpeedControl>();
            scene.Speed.m_IsInTutorial = true;
            scene.Speed.m_SpeedSlider = Node("Slider", speed).AddComponent<Slider>();
            scene.Speed.m_SpeedSlider.gameObject.AddComponent<Image>();
            scene.Speed.m_DragUITrans = (RectTransform)Node("Knob", speed).transform;
            scene.Speed.m_TrueSpeedText = Label("TrueSpeed", speed);
            scene.Speed.m_UpSpeedBarTrans = (RectTransform)Node("UpBar", speed).transform;
            scene.Speed.m_DownSpeedBarTrans = (RectTransform)Node("DownBar", speed).transform;
            scene.SpeedMask = Node("SpeedControlMask", speed);
            scene.Speed2Mask = Node("SpeedControl2Mask", speed);
            speed.SetActive(true);

            GameObject turning = Node("TurningIndicator", ui);
            TurningIndicator indicator = turning.AddComponent<TurningIndicator>();
            indicator.Indicator = Node("Needle", turning);
            indicator.LeftTurn = Node("Left", turning).AddComponent<Image>();
            indicator.RightTurn = Node("Right", turning).AddComponent<Image>();

            scene.Targeting = BattleScene.TargetingNode(ui);
            BuildWeapons(scene);

            GameObject zoomer = ButtonNode("Zoomer", ui, out Text _);
            zoomer.AddComponent<Image>();
            scene.Telescope = zoomer.AddComponent<TelescopeControl>();
            scene.Telescope.m_BattleCam = scene.Camera;
            scene.ZoomMask = Node("ZoomButtonMask", zoomer);

            GameObject armor = Node("TutorialArmorSystem", ui);
            TutorialArmorSystem armorSystem = armor.AddComponent<TutorialArmorSystem>();
            armorSystem.Deck = RawImages("Deck", armor, 3);
            armorSystem.BeltLeft = RawImages("BeltLeft", armor, 3);
            armorSystem.BeltRight = RawImages("BeltRight", armor, 3);

            scene.Kills = BattleScene.KillFeed(ui, 0);

            GameObject dialog = Node("Dialog", ui);
            dialog.SetActive(false);
            scene.Dialog = dialog.AddComponent<TutorialDialog>();
            scene.Dialog.Content = Label("Content", dialog);
            scene.Dialog.Officer = Node("Officer", dialog).AddComponent<Image>();
            // Lines 7 (the fleet gets under way) and 8 (lock on to the enemy) are the steps' own.
            scene.Dialog.DialogStringIDs = new[] { 4015, 4003, 4004, 4005, 4006, 4007, 4008, 4003, 4005 };
            scene.Dialog.OfficerSprites = BattleScene.Sprites(8);

            GameObject prompt = Node("PerspectivePrompt", ui);
            prompt.SetActive(false);
            scene.PerspectivePrompt = prompt.AddComponent<TutorialPerspectivePrompt>();
            scene.PerspectivePrompt.LeftArrow = Node("Left", prompt);
            scene.PerspectivePrompt.RightArrow = Node("Right", prompt);

            GameObject officer = Node("OfficerPanel", ui);
            officer.SetActive(false);
            scene.Officer = officer.AddComponent<OfficerPanelCtrl>();
            scene.Officer.OfficerPosList = new List<Vector2> { Vector2.zero, new Vector2(300f, 0f) };
            scene.Officer.Content = Label("Content", officer);
            scene.Officer.Tip = Label("Tip", officer);
            scene.Officer.officerPanel_RectTrans = (RectTransform)officer.transform;

            scene.SkipButton = ButtonNode("SkipBtn", ui, out Text _);
            scene.SkipButton.SetActive(false);

            GameObject tips = Node("ResultTips", ui);
            scene.ResultTips = tips.AddComponent<BattleResultTips>();
            scene.ResultTips.m_SuccessObj = Node("Success", tips);
            scene.ResultTips.m_SuccessObj.SetActive(false);
            scene.ResultTips.m_FailObj = Node("Fail", tips);
            scene.ResultTips.m_FailObj.SetActive(false);

            Node("HighLightBackground", ui).SetActive(false);
            Node("Finger", ui).SetActive(false);
            Node("MoveFinger", ui).SetActive(false);
            Node("ZoneArrow", ui).AddComponent<Image>();
            Node("ZoneArrow2", ui).SetActive(false);
        }

        // The tutorial's checks take WeaponControl from their buttons' parent; each button has its mask.
        static void BuildWeapons(TutorialScene scene)
        {
            WeaponControl weapons = BattleScene.WeaponsNode(scene.UIRoot);
            GameObject root = weapons.gameObject;
            scene.FireMask = Node("FireButtonMask", root);
            scene.ShootModeMask = Node("ShootModeMask", root);
            scene.BulletTypeMask = Node("BulletTypeButtonMask", root);
            scene.WeaponMask = Node("WeaponButtonMask", BattleScene.WeaponIconNode(weapons).gameObject);
            scene.WeaponCtrl = weapons;
        }

        static RawImage[] RawImages(string name, GameObject parent, int count)
        {
            var images = new RawImage[count];
            for (int i = 0; i < count; i++) images[i] = Node(name + i, parent).AddComponent<RawImage>();
            return images;
        }

        #endregion

        #region steps
        static GameObject Ui(TutorialScene scene, string name)
        {
            return scene.UIRoot.transform.Find(name).gameObject;
        }

        // A cinema object, inactive until its step turns it on (or, when the caller activates it,
        // until its event does); the steps are not reported to analytics (Unrecognized).
        static T Cinema<T>(string name, GameObject parent, float duration, CinemaPlayer.StepProcessType next, System.Action<GameObject> parts = null) where T : CinemaPlayer
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(false);
            parts?.Invoke(go);
            T cinema = go.AddComponent<T>();
            cinema.Duration = duration;
            cinema.NextStep = next;
            cinema.NextPlayList = new List<CinemaPlayer>();
            typeof(CinemaPlayer).GetField("ThisStep", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(cinema, GameAnalysticsHandler.TutorialEnum.Unrecognized);
            return cinema;
        }

        // The root of the next event: its StepHelper starts the cinemas Starts gives it.
        static GameObject Event(GameObject parent, string name, List<TutorialPlayer.FilmEvent> events)
        {
            var root = new GameObject(events.Count + " " + name);
            root.transform.SetParent(parent.transform, false);
            root.SetActive(false);
            root.AddComponent<StepHelper>().StartPlayList = new List<CinemaPlayer>();
            events.Add(new TutorialPlayer.FilmEvent { name = name, activeObjects = new[] { root } });
            return root;
        }

        static void Starts(GameObject eventRoot, params CinemaPlayer[] cinemas)
        {
            eventRoot.GetComponent<StepHelper>().StartPlayList.AddRange(cinemas);
        }

        static void BuildPlayer(TutorialScene scene)
        {
            GameObject root = Inactive("TutorialPlayer");
            TutorialPlayer player = root.AddComponent<TutorialPlayer>();
            scene.Player = player;
            var events = new List<TutorialPlayer.FilmEvent>();
            GameObject officer = scene.Officer.gameObject;
            player.OfficerPanel = officer;
            player.BackgroundObj = Ui(scene, "HighLightBackground");

            // Kept active from the start: the skip button.
            GameObject init = new GameObject("Init");
            init.transform.SetParent(root.transform, false);
            init.SetActive(false);
            scene.Skip = Cinema<SkipButCtrl>("Skip", init, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.Skip.SkipBut = scene.SkipButton;
            scene.Skip.gameObject.SetActive(true);
            init.AddComponent<StepHelper>().StartPlayList = new List<CinemaPlayer> { scene.Skip };
            player.InitObjs = new[] { init };

            // 0: the title over a clearing curtain while colour comes back.
            GameObject e = Event(root, "Intro", events);
            scene.Title = TextCinema("Title", e, 1f, CinemaPlayer.StepProcessType.Next);
            scene.Curtain = Cinema<RawImagePlayer>("Curtain", e, 1f, CinemaPlayer.StepProcessType.Continue);
            scene.Curtain.RawImg = Node("Curtain", scene.UIRoot).AddComponent<RawImage>();
            scene.Curtain.ColorChange = true;
            scene.Curtain.useGiveValueAtStart = true;
            scene.Curtain.OriginalColor = new Color(0f, 0f, 0f, 1f);
            scene.Curtain.FinalColor = new Color(0f, 0f, 0f, 0f);
            scene.Curtain.gameObject.SetActive(true);
            scene.ColorBack = Cinema<ColorCorrectionPlayer>("ColorBack", e, 1f, CinemaPlayer.StepProcessType.Continue);
            scene.ColorBack.ColorControl = scene.ColorCorrection;
            scene.ColorBack.OriginalColor = 0f;
            scene.ColorBack.FinalColor = 1f;
            scene.ColorBack.gameObject.SetActive(true);
            Starts(e, scene.Curtain, scene.ColorBack);

            // 1: the training ships take their places; the camera flies behind DD1 facing CL1.
            e = Event(root, "Ships", events);
            scene.DD1Player = Cinema<ShipPlayer>("DD1", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.DD1Player.StartPos = Vector3.zero;
            scene.DD1Player.RotY = 76f;
            scene.DD1Player.UseSpeed = true;
            scene.DD1Player.gameObject.SetActive(true);
            scene.CL1Player = Cinema<ShipPlayer>("CL1", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.CL1Player.StartPos = new Vector3(160f, 0f, 120f);
            scene.CL1Player.RotY = 53f;
            scene.CL1Player.UseSpeed = true;
            scene.CL1Player.gameObject.SetActive(true);
            scene.CameraMove = Cinema<TranformPlayer>("CameraMove", e, 2f, CinemaPlayer.StepProcessType.Next);
            scene.CameraMove.TargetTransform = scene.Camera.transform;
            scene.CameraMove.SnapObject = true;
            scene.CameraMove.MoveToSnapObject = true;
            scene.CameraMove.SnapOffset = new Vector3(0f, 20f, -60f);
            scene.CameraMove.LookAtObject = true;
            scene.CameraMove.gameObject.SetActive(true);
            Starts(e, scene.DD1Player, scene.CL1Player, scene.CameraMove);
            scene.DD1.ships = new[] { scene.DD1Player };
            scene.DD1.snapObj = new[] { scene.CameraMove };
            scene.CL1.ships = new[] { scene.CL1Player };
            scene.CL1.lookObj = new[] { scene.CameraMove };

            // 2: DD1 is the player's; the player looks around.
            e = Event(root, "Look", events);
            scene.ChangePlayer = Cinema<ChangeCurrentPlayerShip>("ChangePlayer", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.ChangePlayer.NeedToShowObj = new List<GameObject> { scene.Speed.gameObject };
            scene.ChangePlayer.gameObject.SetActive(true);
            scene.LookAround = Cinema<CheckLookAround>("LookAround", e, -1f, CinemaPlayer.StepProcessType.Next);
            scene.LookAround.LookValue = LookValue;
            scene.LookAround.MoveFinger = Ui(scene, "MoveFinger");
            scene.LookAround.gameObject.SetActive(true);
            Starts(e, scene.ChangePlayer, scene.LookAround);
            scene.DD1.PlayerShip = new[] { scene.ChangePlayer };

            // 3: under way to the first zone.
            e = Event(root, "Sail", events);
            scene.Step3 = Cinema<Step3_Officer>("Step3_Officer", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.Step3.TutorialOfficer = officer;
            SpeedSlider slider = Cinema<SpeedSlider>("SpeedPrompt", e, -1f, CinemaPlayer.StepProcessType.Continue);
            slider.Slider = scene.Speed.m_SpeedSlider;
            slider.SliderImage = scene.Speed.m_SpeedSlider.GetComponent<Image>();
            slider.SliderInitColor = Color.white;
            scene.Step3.Prompt = slider.gameObject;
            scene.Step3.SpeedControlMask = scene.SpeedMask;
            scene.Zone1 = Zone("Condition1", e, 60f, CinemaPlayer.StepProcessType.Next, scene);
            scene.Step3.Condition1 = scene.Zone1.gameObject;
            SpeedButtonsCheck buttons = SpeedButtons("SpeedButtonCheck", e, CinemaPlayer.StepProcessType.Continue, scene);
            scene.Step3.speedButCheck = buttons.gameObject;
            scene.Step3.turningIndicator = Ui(scene, "TurningIndicator").GetComponent<TurningIndicator>();
            scene.Step3.speedCtrl = scene.Speed;
            scene.Step3.Finger = Ui(scene, "Finger");
            scene.Step3.gameObject.SetActive(true);
            Starts(e, scene.Step3);

            // 4: on to the second zone at a set speed.
            GameObject e4 = Event(root, "SailOn", events);
            scene.Step3b = Cinema<Step3_Officer2>("Step3_Officer2", e4, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.Step3b.TutorialOfficer = officer;
            scene.Step3b.SpeedControlMask = scene.SpeedMask;
            scene.Step3b.SpeedControl2Mask = scene.Speed2Mask;
            scene.Zone2 = Zone("Condition2", e4, 200f, CinemaPlayer.StepProcessType.Next, scene);
            scene.Step3b.Condition2 = scene.Zone2.gameObject;
            scene.Step3b.SpeedButtonCheck = SpeedButtons("SpeedButtonCheck", e4, CinemaPlayer.StepProcessType.Continue, scene).gameObject;
            scene.Step3b.speedCtrl = scene.Speed;
            scene.Step3b.gameObject.SetActive(true);
            scene.Step3.Condition2 = scene.Zone2.gameObject;
            Starts(e4, scene.Step3b);

            BuildAim(scene, root, events);
            BuildFire(scene, root, events);
            BuildFleet(scene, root, events);
            player.events = events.ToArray();
            scene.Events = new GameObject[events.Count];
            for (int i = 0; i < events.Count; i++) scene.Events[i] = events[i].activeObjects[0];
        }

        // 5: the telescope and the lock on CL1, the one target.
        static void BuildAim(TutorialScene scene, GameObject root, List<TutorialPlayer.FilmEvent> events)
        {
            GameObject officer = scene.Officer.gameObject;
            GameObject e = Event(root, "Aim", events);
            GameObject marker = scene.Targeting.MarkerParent.gameObject;
            scene.Step4 = Cinema<Step4_Officer>("Step4_Officer", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.Step4b = Cinema<Step4_Officer2>("Step4_Officer2", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.Step4c = Cinema<Step4_Officer3>("Step4_Officer3", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.Step4d = Cinema<Step4_Officer4>("Step4_Officer4", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.Zoom = Cinema<ClickZoom>("ZoomChecker", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.Lock = Cinema<LockTarget>("LockTarget", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.Lock.NextPlayList.Add(scene.Step4d);
            scene.Attach = Cinema<AttachMaker>("AttachMaker", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.Attach.CL1 = scene.CL1Player;
            Image zoomer = scene.Telescope.GetComponent<Image>();

            scene.Step4.TutorialOfficer = officer;
            scene.Step4.Step4Officer2 = scene.Step4b.gameObject;
            scene.Step4.Step4Officer3 = scene.Step4c.gameObject;
            scene.Step4.zoomChecker = scene.Zoom.gameObject;
            scene.Step4.marker = marker;
            scene.Step4.Finger = Ui(scene, "Finger");
            scene.Step4.finger = Ui(scene, "Finger");
            scene.Step4.Prompt = Node("AimPrompt", e);
            scene.Step4.FireButtonMask = scene.FireMask;
            scene.Step4.Direction = Node("Direction", e);
            scene.Step4.RulerMask = Node("RulerMask", e);
            scene.Step4.LockTarget = scene.Lock.gameObject;
            scene.Step4.speedCtrl = scene.Speed;
            scene.Step4.CL1Ship = scene.CL1Player;
            scene.Step4.weaponCtrl = scene.WeaponCtrl;

            scene.Step4b.TutorialOfficer = officer;
            scene.Step4b.ZoomChecker = scene.Zoom.gameObject;
            scene.Step4b.ZoomButtonMask = scene.ZoomMask;
            scene.Step4b.Step4Officer = scene.Step4.gameObject;

            scene.Zoom.Zoomer = zoomer;
            scene.Zoom.ZoomerInitColor = Color.white;
            scene.Zoom.ZoomButtonMask = scene.ZoomMask;
            scene.Zoom.Step4Officer2 = scene.Step4b.gameObject;
            scene.Zoom.Step4Officer3 = scene.Step4c.gameObject;
            scene.Zoom.finger = Ui(scene, "Finger");

            scene.Step4c.TutorialOfficer = officer;
            scene.Step4c.ZoomChecker = scene.Zoom.gameObject;
            scene.Step4c.CL1 = scene.CL1Player;
            scene.Step4c.LockTarget = scene.Lock.gameObject;

            scene.Step4d.TutorialOfficer = officer;
            scene.Step4d.Zoomer = zoomer;
            scene.Step4d.StepOfficer3 = scene.Step4c.gameObject;
            scene.Step4d.marker = marker;
            scene.Step4d.CL1 = scene.CL1Player;
            Starts(e, scene.Step4, scene.Attach);
        }

        // 6: firing at CL1; 7: the weapon controls one by one.
        static void BuildFire(TutorialScene scene, GameObject root, List<TutorialPlayer.FilmEvent> events)
        {
            GameObject officer = scene.Officer.gameObject;
            WeaponControl weapons = scene.WeaponCtrl;
            GameObject e = Event(root, "Fire", events);
            scene.FirePractice = Cinema<FireButtonCheck1>("FireButtonCheck1", e, 20f, CinemaPlayer.StepProcessType.Next);
            scene.FirePractice.FireButton = weapons.FireImage;
            scene.FirePractice.FireButtonInitColor = Color.white;
            scene.FirePractice.FireButtonMask = scene.FireMask;
            scene.FirePractice.finger = Ui(scene, "Finger");
            scene.FirePractice.CL1_shipPlayer = scene.CL1Player;
            Starts(e, scene.FirePractice);
            scene.Step4.FireButCheck = scene.FirePractice.gameObject;

            e = Event(root, "Weapons", events);
            scene.Step5 = Cinema<Step5_Officer>("Step5_Officer", e, -1f, CinemaPlayer.StepProcessType.Continue);
            Step5_Officer2 step5b = Cinema<Step5_Officer2>("Step5_Officer2", e, -1f, CinemaPlayer.StepProcessType.Continue);
            Step5_Officer3 step5c = Cinema<Step5_Officer3>("Step5_Officer3", e, -1f, CinemaPlayer.StepProcessType.Continue);
            Step5_Officer4 step5d = Cinema<Step5_Officer4>("Step5_Officer4", e, -1f, CinemaPlayer.StepProcessType.Continue);
            FireButtonCheck fireCheck = Cinema<FireButtonCheck>("FireButtonCheck", e, -1f, CinemaPlayer.StepProcessType.Continue);
            BulletTypeButtonCheck bulletCheck = Cinema<BulletTypeButtonCheck>("BulletTypeCheck", e, -1f, CinemaPlayer.StepProcessType.Continue);
            ShootModeButtonCheck shootCheck = Cinema<ShootModeButtonCheck>("ShootModeCheck", e, -1f, CinemaPlayer.StepProcessType.Continue);
            shootCheck.NextPlayList.Add(step5d);
            WeaponChangeButtonCheck weaponCheck = Cinema<WeaponChangeButtonCheck>("WeaponCheck", e, -1f, CinemaPlayer.StepProcessType.Next);

            scene.Step5.TutorialOfficer = officer;
            scene.Step5.FireButtonCheck = fireCheck.gameObject;
            scene.Step5.FireButtonMask = scene.FireMask;
            scene.Step5.step5Officer2 = step5b.gameObject;
            scene.Step5.BulletCheck = bulletCheck.gameObject;
            scene.Step5.step5Officer3 = step5c.gameObject;
            scene.Step5.ShootCheck = shootCheck.gameObject;
            scene.Step5.step5Officer4 = step5d.gameObject;
            scene.Step5.WeaponCheck = weaponCheck.gameObject;
            scene.Step5.weaponCtrl = weapons;

            fireCheck.FireButton = weapons.FireImage;
            fireCheck.FireButtonInitColor = Color.white;
            fireCheck.Timer = 3f;
            fireCheck.Step5Officer2 = step5b;

            step5b.TutorialOfficer = officer;
            step5b.FireButtonMask = scene.FireMask;
            step5b.BulletTypeCheck = bulletCheck.gameObject;
            step5b.BulletTypeButtonMask = scene.BulletTypeMask;

            bulletCheck.BulletButton = weapons.BulletTypeBtn;
            bulletCheck.BulletButtonInitColor = Color.white;
            bulletCheck.FireButton = weapons.FireImage;
            bulletCheck.FireButtonInitColor = Color.white;
            bulletCheck.Timer = 3f;
            bulletCheck.FireButtonMask = scene.FireMask.transform;
            bulletCheck.BulletTypeButtonMask = scene.BulletTypeMask.transform;
            bulletCheck.Step5Officer3 = step5c;

            step5c.TutorialOfficer = officer;
            step5c.shootModeButCheck = shootCheck.gameObject;
            step5c.shootModeButMask = scene.ShootModeMask;

            shootCheck.weaponCtrl = weapons;
            shootCheck.ShootModeButton = weapons.ShootModeBtn.GetComponent<Image>();
            shootCheck.ShootModeButtonInitColor = Color.white;

            step5d.TutorialOfficer = officer;
            step5d.WeaponButtonMask = scene.WeaponMask;
            step5d.weaponChangeButCheck = weaponCheck.gameObject;

            weaponCheck.weaponCtrl = weapons;
            weaponCheck.WeaponButton = weapons.transform.Find("WeaponIcon/WeaponButton").GetComponent<Image>();
            weaponCheck.WeaponButtonInitColor = Color.white;
            Starts(e, scene.Step5);
        }

        // 8: the fleet; 9: the second wave; 10: the fight; 11: the end.
        static void BuildFleet(TutorialScene scene, GameObject root, List<TutorialPlayer.FilmEvent> events)
        {
            GameObject e = Event(root, "Fleet", events);
            // The zone marker Step8Ctrl places (a prefab: a template outside the scene's view).
            GameObject prefabs = Inactive("Prefabs");
            var zone = new GameObject("TargetZone");
            zone.transform.SetParent(prefabs.transform, false);
            var step8 = new GameObject("Step8Ctrl");
            step8.transform.SetParent(e.transform, false);
            scene.Step8 = step8.AddComponent<Step8Ctrl>();
            scene.Step8.TargetZonePrefab = zone;
            SpeedButtons("SpeedCheck", e, CinemaPlayer.StepProcessType.Next, scene).gameObject.SetActive(true);

            e = Event(root, "Find", events);
            var step9 = new GameObject("Step9Ctrl");
            step9.transform.SetParent(e.transform, false);
            scene.Step9 = step9.AddComponent<Step9Ctrl>();
            events[events.Count - 1].activeObjects = new[] { e, scene.PerspectivePrompt.gameObject };

            e = Event(root, "Fight", events);
            scene.FightText = TextCinema("FightText", e, 10f, CinemaPlayer.StepProcessType.Next);

            e = Event(root, "End", events);
            scene.Achievement = Cinema<AchievementComplete>("AchievementComplete", e, 3f, CinemaPlayer.StepProcessType.End);
            scene.Achievement.ResultAnime = scene.ResultTips;
            scene.Step6 = Cinema<Step6_Officer>("Step6_Officer", e, -1f, CinemaPlayer.StepProcessType.Continue);
            scene.Step6.TutorialOfficer = scene.Officer.gameObject;
            scene.Step6.weaponCtrl = scene.WeaponCtrl;
            Starts(e, scene.Achievement, scene.Step6);
        }

        // A line of text fading in (TextPlayer reads the Text on its own object).
        static TextPlayer TextCinema(string name, GameObject parent, float duration, CinemaPlayer.StepProcessType next)
        {
            TextPlayer text = Cinema<TextPlayer>(name, parent, duration, next, go => go.AddComponent<Text>());
            text.OriginalColor = new Color(1f, 1f, 1f, 0f);
            text.FinalColor = Color.white;
            text.gameObject.SetActive(true);
            return text;
        }

        // A zone the ship sails into: a trigger box of size x 40 x size with the zone's arrows.
        static TargetCheckZone Zone(string name, GameObject parent, float size, CinemaPlayer.StepProcessType next, TutorialScene scene)
        {
            TargetCheckZone zone = Cinema<TargetCheckZone>(name, parent, -1f, next);
            BoxCollider box = zone.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(size, 40f, size);
            zone.NeedStopShip = true;
            zone.speedCtrl = scene.Speed;
            zone.targetZonePrompt = (RectTransform)Ui(scene, "ZoneArrow").transform;
            zone.targetZonePrompt2 = Ui(scene, "ZoneArrow2");
            return zone;
        }

        static SpeedButtonsCheck SpeedButtons(string name, GameObject parent, CinemaPlayer.StepProcessType next, TutorialScene scene)
        {
            SpeedButtonsCheck check = Cinema<SpeedButtonsCheck>(name, parent, -1f, next);
            check.SpeedButtons = new[] { scene.Speed.m_SpeedSlider.GetComponent<Image>() };
            check.SpeedButtonInitColor = Color.white;
            return check;
        }
        #endregion
    }
}
