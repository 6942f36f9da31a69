// Test helper: a loaded game. One game-server stand-in (TCP and web) runs for the whole test run,
// serving the bundles shipped in the test output; the first scene is built by the start program's
// own builder (Player.Scenes) and frames are pumped until loading is over.
//
// Use:
//   - A test class that starts from a loaded game takes it as a class fixture:
//       public class LoginTests : IClassFixture<GameWorld> { ... }
//     The fixture loads the game once for the class (Logo -> version check, notice, bundle check,
//     config and data -> Loading -> "TitleWars", whose objects Player.Scenes builds: LoginPanel
//     and the rest of the title screen).
//   - GameWorld.Host is the stand-in (Host.Port for the game server, Host.WebUrl / Host.CdnUrl for
//     the web services); GameWorld.Start(configure) starts a fresh game without pumping, after
//     configure has set the stand-in's answers (for tests of the loading path itself);
//     GameWorld.Load(configure) also pumps until the game reaches "TitleWars".
//   - A test that starts from a logged-in player calls GameWorld.LogIn(name, progress) (after
//     the fixture has loaded the game, or on its own: it loads the game first when the title
//     screen is not up). It registers a new account with the stand-in (password LogInPassword),
//     gives its player that name and progress, and logs in through the title scene's LoginPanel
//     as a player would (Player.TitleLogin: account and password typed, enter-game, server list,
//     go-to-game), then pumps until Ans_Login has been handled (player data saved, heartbeat
//     started, the player's wars info and the server time asked for) and the game has loaded the
//     scene it goes to next: "Menu", or "Tutorial" for progress 0 (GameSetting.IsNeedTutorial).
//     Those scenes load empty unless a builder in Player.Scenes makes their objects (a test
//     builds "Menu" with MenuScene.Build). It returns
//     the account; its player on the stand-in is Host.GetPlayer(account.PlayerID).
//
// Rules for repeated use in one run (the engine's and the game's state is static):
//   - Start (and so Load and the fixture) first calls Reset: it destroys every object, those kept
//     by DontDestroyOnLoad too (their OnDestroy runs, so the game's singletons let go and remove
//     their NetManager callbacks), except NetManager's PackageProcessor and HeartBeatProcessor
//     (NetManager makes them once per process, in its static initializer); it drops pending scene
//     loads, disconnects NetManager, clears the EventClass delegates (every subscriber is a
//     behaviour, all now gone) and the MessageBox queue, sets runLoadImportant back to false and
//     the stand-in's loading answers back to their defaults (GameServerHost.ResetLoading). A new
//     game then starts from the Logo scene.
//   - Reset also forgets the stand-in's accounts, keys and players (GameServerHost.ResetAccounts)
//     and the PlayerPrefs keys the title screen writes (LoginPrefs), makes Wars_Values.p_data
//     anew (as at program start), forgets CoatingPanel's appearances and the main menu's marks on
//     the next appearance answer (IsOpenFormMainUI, IsReceieve), the achievements kept from the
//     server (Wars_Values.AchieveDic) and the lobby guide's highlight (HighLightEffectWidget),
//     drops NetManager.loginInfo and the answers still queued in
//     NetManager, and sets back what a heartbeat left in HeartBeatProcessor (the measured delay,
//     the token received). The fixture also resets
//     when its class ends (Dispose), so a logged-in connection does not reach later classes; a
//     class that calls Load or Start itself calls Reset in its own Dispose (the title screen
//     reacts to network answers and connection events that other classes' tests cause).
//   - Reset also forgets the battle: ReceiveDataHandler's start data and results, CombatData,
//     the random table a battle scene made its own, the stand-in's battles and teams
//     (GameServerHost.ResetBattles), DragUI's and BattleCamera's statics, and the battle
//     settings a battle scene or the tutorial leaves in the statics.
//   - Static state of a later area that a fresh program would not have is that area's to reset:
//     add it to Reset.
//   - PlayerPrefs and the sandbox (persistentDataPath/NFL) stay on disk between loads, as on a
//     phone between starts; DeleteSandbox removes the sandbox for a first start.
//   - Tests run one at a time (Engine.cs turns off parallel runs); do not pump frames from two
//     tests at once.
using System;
using System.IO;
using System.Reflection;
using GameServer;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests
{
    public sealed class GameWorld : IDisposable
    {
        public const string TitleScene = "TitleWars";

        /// <summary>The password of the accounts LogIn registers.</summary>
        public const string LogInPassword = "secret01";

        /// <summary>The PlayerPrefs keys LoginPanel writes: remember me, the account, the server.</summary>
        public static readonly string[] LoginPrefs =
        {
            "IsSaveSYRITRACount", "SYRITRAAcount", "SYRITRAPassword", "SYRITRAServerIP", "SYRITRAServerPort", "SYRITRAServerShowName"
        };

        static int _logIns;

        static GameServerHost _host;

        /// <summary>The game-server stand-in of this test run, started on first use.</summary>
        public static GameServerHost Host
        {
            get
            {
                if (_host == null)
                {
                    var host = new GameServerHost();
                    // The battles' clock is the engine's: a battle's time passes as frames are pumped.
                    host.BattleClock = () => Time.realtimeSinceStartup;
                    host.Start(0);
                    host.StartWeb(0);
                    string app = AppContext.BaseDirectory;
                    host.ServeBundles(Path.Combine(app, "StreamingAssets", "Android"), Path.Combine(app, "Resources", "BuildInfo.txt"));
                    AppDomain.CurrentDomain.ProcessExit += (sender, e) => host.Stop();
                    _host = host;
                }
                return _host;
            }
        }

        /// <summary>The sandbox the game keeps downloaded bundles in.</summary>
        public static string SandboxFolder { get { return Path.Combine(Application.persistentDataPath, "NFL"); } }

        /// <summary>As a class fixture: the test class starts with a loaded game.</summary>
        public GameWorld()
        {
            Load();
        }

        /// <summary>At the end of the class the fixture resets, so no connection or heartbeat outlives it.</summary>
        public void Dispose()
        {
            Reset();
        }

        /// <summary>Starts a fresh game and pumps until it reaches "TitleWars" with its important data loaded.</summary>
        public static void Load(Action<GameServerHost> configure = null)
        {
            Start(configure);
            if (!Engine.PumpUntil(() => AssetBundleHandler.runLoadImportant && SceneManager.GetActiveScene().name == TitleScene, 1f / 60f, 30))
                throw new InvalidOperationException("the game did not load: scene " + SceneManager.GetActiveScene().name
                    + ", runLoadImportant " + AssetBundleHandler.runLoadImportant);
        }

        /// <summary>
        /// Logs a new player with that name and progress in through the title screen and pumps
        /// until the game has loaded the scene the login sends it to: see the header. setUp may
        /// change the player on the stand-in (level, money, ships...) before the login.
        /// </summary>
        public static GameServerHost.Account LogIn(string playerName = "Captain", int progress = 2, Action<PlayerState> setUp = null)
        {
            if (SceneManager.GetActiveScene().name != TitleScene || TitleLogin.Panel == null) Load();
            if (!Engine.PumpUntil(() => TitleLogin.Ready))
                throw new InvalidOperationException("the title screen did not start");
            GameServerHost.Account account = Host.AddAccount("player" + (++_logIns), LogInPassword);
            PlayerState player = Host.GetPlayer(account.PlayerID);
            player.Name = playerName;
            player.Progress = progress;
            setUp?.Invoke(player);

            TitleLogin.EnterGame(account.LoginName, LogInPassword);
            if (!Engine.PumpUntil(() => TitleLogin.ServerListShown || MessageBox.ins.m_OkBtn.gameObject.activeInHierarchy))
                throw new InvalidOperationException("the web login was not answered");
            if (!TitleLogin.ServerListShown)
                throw new InvalidOperationException("the web login failed: " + MessageBox.ins.m_ContentText.text);
            TitleLogin.GotoGame();
            if (!Engine.PumpUntil(() => ChangeScenePanel.m_SceneName != TitleScene))
                throw new InvalidOperationException("the game-server login was not answered");
            if (!Engine.PumpUntil(() => SceneManager.GetActiveScene().name == ChangeScenePanel.m_SceneName))
                throw new InvalidOperationException("the game did not load " + ChangeScenePanel.m_SceneName);
            return account;
        }

        /// <summary>Resets, lets configure set the stand-in's answers, then opens the Logo scene (built at the end of the next frame).</summary>
        public static void Start(Action<GameServerHost> configure = null)
        {
            Reset();
            configure?.Invoke(Host);
            Scenes.Open(new Scenes.Settings { LoginWebUrl = Host.WebUrl, BundleResourceWebUrl = Host.CdnUrl });
        }

        /// <summary>Removes the sandbox, as before the first start on a device.</summary>
        public static void DeleteSandbox()
        {
            if (Directory.Exists(SandboxFolder)) Directory.Delete(SandboxFolder, true);
        }

        /// <summary>Ends the running game: see the rules in the header.</summary>
        public static void Reset()
        {
            NetManager.Disconnect();
            foreach (GameObject go in FramePump.LiveObjects())
                if (go && go.transform.parent == null && !IsNetManagers(go)) UnityEngine.Object.DestroyImmediate(go);
            FramePump.endOfFrameActions.Clear();
            foreach (FieldInfo field in typeof(EventClass).GetFields(BindingFlags.Public | BindingFlags.Static))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
            foreach (string queue in new[] { "m_BoxInfoList", "m_BoxInfoTimerDic" })
            {
                object boxes = typeof(MessageBox).GetField(queue, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                boxes.GetType().GetMethod("Clear").Invoke(boxes, null);
            }
            AssetBundleHandler.runLoadImportant = false;
            Wars_Values.content = null;
            if (Application.quitRequested)
            {
                // A quit (OnApplicationQuit) cleared NetManager's listeners, of which the heartbeat's,
                // made once per program, are registered again, and left the game's singletons
                // refusing to be made again.
                HeartBeatProcessor beat = UnityEngine.Object.FindObjectOfType<HeartBeatProcessor>();
                foreach (string step in new[] { "OnDestroy", "Start" })
                    typeof(HeartBeatProcessor).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(beat, null);
                foreach (Type type in typeof(MonoSingleton<>).Assembly.GetTypes())
                    if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(MonoSingleton<>))
                        type.BaseType.GetField("_isQuitting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            }
            Application.quitRequested = false;
            Application.lastOpenedUrl = null;
            ChangeNamePanel.curPlayerName = null;
            Host.ResetLoading();
            Host.ResetAccounts();
            // The platform: its users and the orders on the stand-in, the analytics calls recorded,
            // the store's one-shot payment and the SDK's account.
            Host.ResetPlatform();
            TalkingDataGA.calls.Clear();
            UnityEngine.Purchasing.UnityPurchasing.payNextPurchase = false;
            Wars_Values.playerSDKInfo = null;
            foreach (string key in LoginPrefs) PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
            Wars_Values.p_data = new PlayerData();
            // The battle: its data kept between scenes, the combat data, the random table the
            // battle scene made its own, the stand-in's battles and teams, and the controls' and
            // camera's statics.
            ReceiveDataHandler.battleStartInfoDic.Clear();
            ReceiveDataHandler.currentBattleID = 0;
            ReceiveDataHandler.battleResultQueue.Clear();
            Wars_Values.CombatData = new CombatInfo();
            typeof(NFLSceneManager).GetField("_randomTable", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            DragUI.m_IsFromClickChange = false;
            BattleCamera.CameraFocusPoint = Vector3.zero;
            Host.ResetBattles();
            // The battle settings a battle scene puts in the statics (Wars_SceneManage's
            // LoadBattleSettings) and the tutorial's (TutorialPlayer: no ship performance buff),
            // back to their values at program start.
            Wars_Values.DistanceRate = 50f;
            TargetingSystem.USE_PREAIM = TargetingSystem.FULL_SIGHT = TargetingSystem.SelfLock = true;
            Wars_ShipManager.NOT_SLOW_DOWN_AT_LOW_HP = TargetMarker.DISPLAY_HP_BAR = true;
            Wars_ShipLocalValue.WEAPON_RELOAD_RATE = 0f;
            Wars_ShipLocalValue.BUFF_SHIP_PERFORMANCE = true;
            Wars_Values.IsShowAutoAim = false;
            // The main menu's request for every dock's appearances marks the next answer as its own.
            CoatingPanel.AllCoatingDateList.Clear();
            CoatingPanel.IsOpenFormMainUI = false;
            CoatingPanel.IsReceieve = false;
            // The achievements kept from the server and the lobby guide's highlight (a plain singleton).
            Wars_Values.AchieveDic.Clear();
            typeof(Singleton<HighLightEffectWidget>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            NetManager.loginInfo = null;
            // The store fetches its buy data on its first opening in a game.
            GameStorePanel.IsNeedRefreshData = true;
            // Answers received before the disconnect and not yet handed out belong to the ended game.
            while (NetManager.IsReceiveData()) NetManager.GetDataAndCallBack();
            while (NetManager.IsReceiveError()) NetManager.GetErrorDataAndCallBack();
            HeartBeatProcessor heartBeat = UnityEngine.Object.FindObjectOfType<HeartBeatProcessor>();
            if (heartBeat != null)
            {
                typeof(HeartBeatProcessor).GetField("_delay", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(heartBeat, 0);
                typeof(HeartBeatProcessor).GetField("_isTokenReceive", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(heartBeat, false);
            }
        }

        // The network layer's own objects (001_MsgClass), made once by NetManager's static initializer.
        static bool IsNetManagers(GameObject go)
        {
            foreach (Component c in go.GetComponents<Component>())
                if (c.GetType().Assembly == typeof(NetManager).Assembly) return true;
            return false;
        }
    }
}
