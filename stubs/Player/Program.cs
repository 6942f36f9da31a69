// Not part of the game: the start program. It does the engine's part for the game: starts the
// game-server stand-in (TCP and web) on free loopback ports, serves the bundles shipped in its
// own output, keeps the engine's data (PlayerPrefs, persistentDataPath) in the folder given as
// the first argument (default: nfl-player under the temp folder), loads the first scene and
// pumps frames at 60 a second, printing what the game does, until the game reaches "TitleWars"
// or asks to quit.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        public const string StopScene = "TitleWars";

        public static int Main(string[] args)
        {
            string dataFolder = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "nfl-player"));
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
                Console.WriteLine("game server stand-in on 127.0.0.1:" + server.Port + ", web services at " + server.WebUrl);

                var report = new Report(server);
                Scenes.Open(new Scenes.Settings { LoginWebUrl = server.WebUrl, BundleResourceWebUrl = server.CdnUrl });
                var clock = Stopwatch.StartNew();
                long frame = 0;
                while (!Application.quitRequested && SceneManager.GetActiveScene().name != StopScene)
                {
                    FramePump.Tick(1f / 60f);
                    report.Tick();
                    frame++;
                    long wait = frame * 1000 / 60 - clock.ElapsedMilliseconds;
                    if (wait > 0) Thread.Sleep((int)wait);
                }
                report.Tick();
                Console.WriteLine(Application.quitRequested ? "the game quit" : "stopped at scene " + StopScene);
            }
            return 0;
        }
    }
}
