// Not part of the game: the start program. It does the engine's part for the game: starts the
// game-server stand-in (TCP and web) on free loopback ports, serves the bundles shipped in its
// own output, keeps the engine's data (PlayerPrefs, persistentDataPath) in the folder given on
// the command line (default: nfl-player under the temp folder), loads the first scene and pumps
// frames at 60 a second, printing what the game does. On the title screen ("TitleWars"), once the
// loading view has gone, it logs in like a player: the account (given with --account and --password, or a default one) is
// registered with the stand-in, typed into LoginPanel's fields and enter-game pressed (web
// login, server list), then go-to-game (game-server login, heartbeat). It prints the player's
// name, progress and the scene the game goes to next, and stops once that scene is loaded and
// the first heartbeat answered, or when the game asks to quit or a step does not finish.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        public const string TitleScene = Scenes.TitleWars;
        public const string DefaultAccount = "player01";
        public const string DefaultPassword = "secret01";

        /// <summary>Real seconds each step may take before the program gives up.</summary>
        const double StepSeconds = 60;

        static Report _report;
        static readonly Stopwatch Clock = new Stopwatch();
        static long _frame;

        public static int Main(string[] args)
        {
            string dataFolder = Path.Combine(Path.GetTempPath(), "nfl-player");
            string account = DefaultAccount;
            string password = DefaultPassword;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--account" && i + 1 < args.Length) account = args[++i];
                else if (args[i] == "--password" && i + 1 < args.Length) password = args[++i];
                else dataFolder = args[i];
            }
            dataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(dataFolder);
            Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", dataFolder);
            Console.WriteLine("data folder: " + dataFolder);

            using (var server = new GameServerHost())
            {
                server.Start(0);
                server.StartWeb(0);
                string app = AppContext.BaseDirectory;
                server.ServeBundles(Path.Combine(app, "StreamingAssets", "Android"), Path.Combine(app, "Resources", "BuildInfo.txt"));
                server.NewestClientVersion = Scenes.ClientVersion;
                GameServerHost.Account registered = server.AddAccount(account, password);
                Console.WriteLine("game server stand-in on 127.0.0.1:" + server.Port + ", web services at " + server.WebUrl
                    + "; account " + account + " (player " + registered.PlayerID + ") registered");

                _report = new Report(server);
                Scenes.Open(new Scenes.Settings { LoginWebUrl = server.WebUrl, BundleResourceWebUrl = server.CdnUrl });
                Clock.Start();
                return LogIn(account, password);
            }
        }

        static int LogIn(string account, string password)
        {
            if (!Pump(() => SceneManager.GetActiveScene().name == TitleScene && TitleLogin.Ready
                && UnityEngine.Object.FindObjectOfType<LoadingScene>() == null, "the title screen")) return 1;
            Console.WriteLine("title screen: enter-game as " + account);
            TitleLogin.EnterGame(account, password);
            if (!Pump(() => TitleLogin.ServerListShown || Prompted(), "the server list")) return 1;
            if (!TitleLogin.ServerListShown)
            {
                Console.WriteLine("the web login did not pass");
                return 1;
            }
            ServerInfo chosen = (ServerInfo)typeof(LoginPanel).GetField("m_CurServer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TitleLogin.Panel);
            Console.WriteLine("server list: " + chosen.ServerName + " (id " + chosen.ServerID + ") at " + chosen.Host + ":" + chosen.Port + "; go-to-game");
            TitleLogin.GotoGame();
            if (!Pump(() => ChangeScenePanel.m_SceneName != TitleScene, "the game-server login")) return 1;
            string next = ChangeScenePanel.m_SceneName;
            PlayerData player = Wars_Values.p_data;
            Console.WriteLine("logged in: player " + player.id + " \"" + player.playerName + "\", progress " + player.progress
                + ", server " + player.serverID + "; next scene: " + next);
            if (!Pump(() => SceneManager.GetActiveScene().name == next && NetManager.GetDelay() > 0, "scene " + next + " and the first heartbeat")) return 1;
            Console.WriteLine("heartbeat answered in " + NetManager.GetDelay() + " ms; stopped at scene " + next);
            return 0;
        }

        // A message box waiting for OK (not one of the boxes shown while waiting).
        static bool Prompted()
        {
            return MessageBox.ins != null && MessageBox.ins.m_RootObj.activeSelf && MessageBox.ins.m_OkBtn.gameObject.activeSelf;
        }

        // Pumps frames at 60 a second until done holds; false (with the reason printed) when the
        // game quits or the step takes longer than StepSeconds.
        static bool Pump(Func<bool> done, string what)
        {
            long end = Clock.ElapsedMilliseconds + (long)(StepSeconds * 1000);
            while (!done())
            {
                if (Application.quitRequested)
                {
                    Console.WriteLine("the game quit");
                    return false;
                }
                if (Clock.ElapsedMilliseconds > end)
                {
                    Console.WriteLine("gave up waiting for " + what + " (scene " + SceneManager.GetActiveScene().name + ")");
                    return false;
                }
                FramePump.Tick(1f / 60f);
                _report.Tick();
                _frame++;
                long wait = _frame * 1000 / 60 - Clock.ElapsedMilliseconds;
                if (wait > 0) Thread.Sleep((int)wait);
            }
            _report.Tick();
            return true;
        }
    }
}
