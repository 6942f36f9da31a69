// Test helper: a loaded game. One game-server stand-in (TCP and web) runs for the whole test run,
// serving the bundles shipped in the test output; the first scene is built by the start program's
// own builder (Player.Scenes) and frames are pumped until loading is over.
//
// Use:
//   - A test class that starts from a loaded game takes it as a class fixture:
//       public class LoginTests : IClassFixture<GameWorld> { ... }
//     The fixture loads the game once for the class (Logo -> version check, notice, bundle check,
//     config and data -> Loading -> "TitleWars"); later tests build the "TitleWars" scene's objects
//     themselves, or through Player.Scenes once a later issue adds it.
//   - GameWorld.Host is the stand-in (Host.Port for the game server, Host.WebUrl / Host.CdnUrl for
//     the web services); GameWorld.Start(configure) starts a fresh game without pumping, after
//     configure has set the stand-in's answers (for tests of the loading path itself);
//     GameWorld.Load(configure) also pumps until the game reaches "TitleWars".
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
//   - Static state of a later area that a fresh program would not have (players kept by the
//     stand-in, Wars_Values data set by a login...) is that area's to reset: add it to Reset.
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
    public sealed class GameWorld
    {
        public const string TitleScene = "TitleWars";

        static GameServerHost _host;

        /// <summary>The game-server stand-in of this test run, started on first use.</summary>
        public static GameServerHost Host
        {
            get
            {
                if (_host == null)
                {
                    var host = new GameServerHost();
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

        /// <summary>Starts a fresh game and pumps until it reaches "TitleWars" with its important data loaded.</summary>
        public static void Load(Action<GameServerHost> configure = null)
        {
            Start(configure);
            if (!Engine.PumpUntil(() => AssetBundleHandler.runLoadImportant && SceneManager.GetActiveScene().name == TitleScene, 1f / 60f, 30))
                throw new InvalidOperationException("the game did not load: scene " + SceneManager.GetActiveScene().name
                    + ", runLoadImportant " + AssetBundleHandler.runLoadImportant);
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
            Application.quitRequested = false;
            Application.lastOpenedUrl = null;
            Host.ResetLoading();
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
