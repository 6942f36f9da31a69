// The program's start and loading, through the game's own classes against the stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MsgClass;
using NorneDor;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Not a class fixture: each test builds its own game through GameWorld, and Dispose tears it
    /// down after every test.
    /// </summary>
    public class LoadingTests : IDisposable
    {
        // Each test ends its game, so nothing of it (a scene switch under way, NFLMain's
        // callbacks, a connection) reaches the tests of other classes.
        public void Dispose()
        {
            GameWorld.Reset();
        }

        [Fact]
        public void FirstStartChecksVersionReadsNoticeTakesShippedBundlesAndGoesToTitleWars()
        {
            // Without a sandbox folder this is a first start, so every bundle can only come from
            // the shipped streaming assets.
            GameWorld.DeleteSandbox();
            var scenes = new List<string>();
            // Records every scene name in load order; the handler is removed in finally so a
            // failed load leaves no handler on SceneManager.
            Action<Scene, LoadSceneMode> onLoaded = (scene, mode) => scenes.Add(scene.name);
            SceneManager.sceneLoaded += onLoaded;
            try
            {
                GameWorld.Load();
            }
            finally
            {
                SceneManager.sceneLoaded -= onLoaded;
            }

            Assert.Equal(new[] { "Logo", "Loading", GameWorld.TitleScene }, scenes);
            List<string> requests;
            // The host adds to WebRequests as requests come in, so the list is copied under its
            // lock and checked as a snapshot.
            lock (GameWorld.Host.WebRequests) requests = GameWorld.Host.WebRequests.ToList();
            // Version check, then the notice, then the server's bundle list (its resource version
            // differs from the shipped one); no bundle is downloaded as every MD5 matches.
            Assert.Equal(new[] { "/verControl/getVersionInfo", "/cdn/10000/1_EN.txt", "/cdn/10000/2/BuildInfo.txt" }, requests);
            Assert.Equal(GameWorld.Host.NoticeText, Wars_Values.content);
            Assert.Equal("2", Wars_Values.resourceVer);

            AssetBundleHandler bundles = Wars_Values.ab_handler;
            // Both sides are sorted ordinally, so the check does not depend on the order the file
            // system lists files in.
            string[] shipped = Directory.GetFiles(Path.Combine(Application.streamingAssetsPath, "Android"), "*.assetbundle")
                .Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToArray();
            Assert.Equal(shipped, bundles.BundleIsLoadFromStreamingDic.Keys.OrderBy(n => n, StringComparer.Ordinal));
            // Every shipped bundle is flagged as read from streaming assets; nothing came from the
            // sandbox.
            Assert.All(bundles.BundleIsLoadFromStreamingDic.Values, Assert.True);
            // The sandbox was made, and emptied because the server's list is the shipped one.
            Assert.True(Directory.Exists(GameWorld.SandboxFolder));
            Assert.Empty(Directory.GetFiles(GameWorld.SandboxFolder));

            // LoadImportant: config tables, DataPath, MissionData, ship and gun infos.
            Assert.True(AssetBundleHandler.runLoadImportant);
            Dictionary<int, WarsTipsCfg> tips = CfgMgr.Instance.GetUniqueDic<WarsTipsCfg>(CfgType.WarsTips);
            Assert.NotEmpty(tips);
            Assert.NotEmpty(Wars_Values.stringsDic);
            Assert.NotEmpty(Wars_Values.missionData.nationMission);
            // One ship info is read for each ship entry in DataPath, and 197 then checks that
            // there is one unlock flag per ship.
            Assert.Equal(Wars_Values.dataPath.shipData.Length, Wars_Values.CheckShipInfoLength());
            Assert.NotNull(Wars_Values.ShipInfo(0));
            Assert.NotNull(Wars_Values.GunInfo(0));
            Assert.Equal(Wars_Values.dataPath.shipData.Length, Wars_Values.p_data.p_unlockedShips.Length);

            // The scene switch went through ChangeScenePanel, whose loading view shows a tip.
            LoadingScene loading = UnityEngine.Object.FindObjectOfType<LoadingScene>();
            Assert.NotNull(loading);
            Assert.Contains(loading.promptText.text, tips.Values.Select(t => t.Descr));
            // The bar is full by the time the title scene is up; the loading view is still there
            // until 205.
            Assert.Equal(1f, loading.progressSlider.value);
            // The title screen tells the scene change is over: the loading view goes.
            Assert.True(Engine.PumpUntil(() => UnityEngine.Object.FindObjectOfType<LoadingScene>() == null));
        }

        [Fact]
        public void ChangedBundleIsDownloadedIntoSandboxLoadedFromThereAndNotFetchedAgain()
        {
            GameWorld.DeleteSandbox();
            const string changedTip = "Changed tip: the served cfg bundle differs from the shipped one.";
            // A temporary copy of the shipped bundles whose cfg differs, so the server's list
            // gives cfg a different MD5.
            string served = ServedCopyWithChangedTip(changedTip);
            try
            {
                // The server lists cfg with another MD5: the client asks before downloading it.
                GameWorld.Start(host => host.BundleFolder = served);
                Assert.True(Engine.PumpUntil(() => LoadPanel.ins != null && LoadPanel.ins.m_TipsRoot.activeSelf));
                long size = new FileInfo(Path.Combine(served, "cfg.assetbundle")).Length;
                // The size is rounded up to whole kilobytes: 1024 bytes gives (1024 + 1023) / 1024
                // = 1K, and 1025 bytes gives 2K.
                Assert.Equal("This update downloads " + (size + 1023) / 1024 + "K, you are on Wi-Fi.", LoadPanel.ins.m_TipsContentText.text);
                Click(LoadPanel.ins.m_TipsOKBtn);
                Assert.True(Engine.PumpUntil(() => AssetBundleHandler.runLoadImportant && SceneManager.GetActiveScene().name == GameWorld.TitleScene, 1f / 60f, 30));

                // Only cfg is fetched after the list; every other bundle's MD5 matches the shipped
                // one.
                Assert.Equal(new[] { "/verControl/getVersionInfo", "/cdn/10000/1_EN.txt", "/cdn/10000/2/BuildInfo.txt", "/cdn/10000/2/Android/cfg.assetbundle" }, Requests());
                string sandboxCfg = Path.Combine(GameWorld.SandboxFolder, "cfg.assetbundle");
                Assert.Equal(File.ReadAllBytes(Path.Combine(served, "cfg.assetbundle")), File.ReadAllBytes(sandboxCfg));
                // The saved BuildInfo starts with the resource version "2", which the next start
                // compares with the server's.
                Assert.StartsWith("2\n", File.ReadAllText(Path.Combine(GameWorld.SandboxFolder, "BuildInfo.txt")));
                AssertCfgFromSandbox(changedTip);

                // The next start finds the server's version in the sandbox: no list, no download.
                GameWorld.Load(host => host.BundleFolder = served);
                // Neither BuildInfo nor cfg is requested this time.
                Assert.Equal(new[] { "/verControl/getVersionInfo", "/cdn/10000/1_EN.txt" }, Requests());
                AssertCfgFromSandbox(changedTip);
            }
            finally
            {
                GameWorld.DeleteSandbox();
                Directory.Delete(served, true);
            }
        }

        [Fact]
        public void NewerClientVersionShowsUpgradePromptWhoseOkOpensNewUrl()
        {
            // A client version above the game's own makes the version check ask for an upgrade.
            GameWorld.Start(host => host.NewestClientVersion = "000002");
            Assert.True(Engine.PumpUntil(() => LoadPanel.ins != null && LoadPanel.ins.m_TipsRoot.activeSelf));
            Assert.Equal("A new version of the game is out. Please update it.", LoadPanel.ins.m_TipsContentText.text);
            Assert.Equal("OK", LoadPanel.ins.m_TipsOKText.text);

            Click(LoadPanel.ins.m_TipsOKBtn);
            // lastOpenedUrl shows that OK opened the host's new client address.
            Assert.Equal(GameWorld.Host.NewClientUrl, Application.lastOpenedUrl);
            // Loading stops at the prompt: no notice, no bundles, still the first scene.
            Engine.PumpFor(2f);
            Assert.Equal(new[] { "/verControl/getVersionInfo" }, Requests());
            Assert.Equal(Scenes.Logo, SceneManager.GetActiveScene().name);
            Assert.True(LoadPanel.ins.m_TipsRoot.activeSelf);
        }

        [Fact]
        public void LoginRefusedForResourceVersionGoesToLogoCopyAfterTheMessage()
        {
            GameWorld.Load();
            // Set only after loading, so the refusal hits the login below and not the startup.
            GameWorld.Host.RefuseLoginWith = (int)RetCode.RET_RESOURCE_VERSION_NOT_MATCH;
            // A newer resource version on the host, to go with the refusal code.
            GameWorld.Host.NewestResourceVersion = "3";
            var scenes = new List<string>();
            Action<Scene, LoadSceneMode> onLoaded = (scene, mode) => scenes.Add(scene.name);
            SceneManager.sceneLoaded += onLoaded;
            try
            {
                bool connected = false;
                // Opens the game socket straight to the host; the callback only raises the flag
                // the pump waits for.
                NetManager.ConnectAsync("127.0.0.1", GameWorld.Host.Port, socket => connected = true, null);
                Assert.True(Engine.PumpUntil(() => connected));
                // The login request the client sends after the title screen, carrying the
                // certificate string the host checks against.
                NetManager.Send(new Req_Login { userID = 3, playerID = 7, certStr = "cert-key" }, CToSEventCode.S_Login);

                Assert.True(Engine.PumpUntil(() => MessageBox.ins.m_RootObj.activeSelf));
                Assert.Equal("Game data has changed and will be updated.", MessageBox.ins.m_ContentText.text);
                // No scene has loaded yet: the switch waits for the message to be acknowledged.
                Assert.Empty(scenes);
                Click(MessageBox.ins.m_OkBtn.gameObject);
                Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == "LogoCopy"));
            }
            finally
            {
                SceneManager.sceneLoaded -= onLoaded;
            }
            // The switch to LogoCopy goes through the Loading scene, like other scene changes.
            Assert.Equal(new[] { "Loading", "LogoCopy" }, scenes);
            // Loading's own requests end with the notice or the bundle list, so a version check as
            // the last request shows LogoCopy starting the check over.
            Assert.Equal("/verControl/getVersionInfo", Requests().Last());
        }

        [Fact]
        public void SilentVersionServerTimesOutIntoRetryPromptAndTryAgainLoads()
        {
            // Accepts connections on a free loopback port but never answers, so the version
            // request hangs until the game gives up.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                GameWorld.Reset();
                Scenes.Open(new Scenes.Settings
                {
                    LoginWebUrl = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port,
                    BundleResourceWebUrl = GameWorld.Host.CdnUrl
                });
                // Real time is taken because the timeout is measured in real seconds, not frames.
                float opened = Time.realtimeSinceStartup;
                // Frames of one second: the prompt comes once ConnectWebMaxTime (30 s) has passed.
                Assert.True(Engine.PumpUntil(() => LoadPanel.ins != null && LoadPanel.ins.m_TipsRoot.activeSelf, 1f));
                Assert.True(Time.realtimeSinceStartup - opened > GameSetting.ins.ConnectWebMaxTime);
                AssertDisconnectPrompt();

                // The retry goes to the working host, so it gets through where the first attempt
                // timed out.
                GameSetting.ins.LoginWebUrl = GameWorld.Host.WebUrl;
                Click(LoadPanel.ins.m_TipsOKBtn);
                Assert.False(LoadPanel.ins.m_TipsRoot.activeSelf);
                Assert.True(Engine.PumpUntil(() => AssetBundleHandler.runLoadImportant && SceneManager.GetActiveScene().name == GameWorld.TitleScene, 1f / 60f, 30));
            }
            finally
            {
                silent.Stop();
            }
        }

        [Fact]
        public void UnreachableVersionServerShowsRetryPromptAndWaits()
        {
            // Takes a free port and closes it at once, so connections to it are refused instead of
            // hanging.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            GameWorld.Reset();
            Scenes.Open(new Scenes.Settings { LoginWebUrl = "http://127.0.0.1:" + closedPort, BundleResourceWebUrl = GameWorld.Host.CdnUrl });

            Assert.True(Engine.PumpUntil(() => LoadPanel.ins != null && LoadPanel.ins.m_TipsRoot.activeSelf));
            AssertDisconnectPrompt();
            // Nothing goes on until a button is pressed (Cancel quits: PackageProcessor then clears
            // NetManager's listeners for good, so tests do not press it).
            Engine.PumpFor(2f);
            Assert.True(LoadPanel.ins.m_TipsRoot.activeSelf);
            // No request reached the host: the version server never answered, and the notice and
            // bundle list are not asked for.
            Assert.Empty(Requests());
            // The notice is never read, so its text stays null.
            Assert.Null(Wars_Values.content);
        }

        [Fact]
        public void FailingVersionCheckRetShowsNoPromptAndLoadingGoesOnToTitleWars()
        {
            // The host answers the version check with a non-zero result code.
            GameWorld.Start(host => host.VersionCheckRet = -1);
            // The answer is logged as an error; loading goes on with the notice and the bundles.
            Assert.True(Engine.PumpUntil(() => AssetBundleHandler.runLoadImportant, 1f / 60f, 30));
            Assert.False(LoadPanel.ins.m_TipsRoot.activeSelf);
            Assert.Equal(new[] { "/verControl/getVersionInfo", "/cdn/10000/1_EN.txt", "/cdn/10000/2/BuildInfo.txt" }, Requests());
            // No update is asked for, so the version item completes and the panel leaves the first scene.
            Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == GameWorld.TitleScene, 1f / 60f, 30));
            Assert.False(MessageBox.ins.m_RootObj.activeSelf);
        }

        [Fact]
        public void GoToLoadsTheTargetThroughLoadingAndThePanelGoesAwayOnSceneChange()
        {
            GameWorld.Load();
            // Counts the panels first: going to the scene that is already active must leave none
            // behind after half a second.
            int panels = UnityEngine.Object.FindObjectsOfType<ChangeScenePanel>().Length;
            ChangeScenePanel.GoTo(GameWorld.TitleScene);
            Engine.PumpFor(0.5f);
            Assert.Equal(panels, UnityEngine.Object.FindObjectsOfType<ChangeScenePanel>().Length);
            Assert.Equal(GameWorld.TitleScene, SceneManager.GetActiveScene().name);

            // A scene name that no code path opens, so only this GoTo loads it.
            const string target = "X";
            ChangeScenePanel[] before = UnityEngine.Object.FindObjectsOfType<ChangeScenePanel>();
            LoadingScene loading = null;
            var scenes = new List<string>();
            float barWhenLoaded = -1f;
            bool changeSceneFired = false;
            // Runs on each scene load. On the target it reads the bar and adds what the scene
            // would hold. The CanvasGroup goes on before DelayHideChangeScenePanel, so the object
            // has it when that component is added.
            Action<Scene, LoadSceneMode> onLoaded = (scene, mode) =>
            {
                scenes.Add(scene.name);
                if (scene.name != target) return;
                barWhenLoaded = loading.progressSlider.value;
                // What the target scene would hold: the object that tells the scene change is over.
                var go = new GameObject("DelayHideChangeScenePanel");
                go.AddComponent<CanvasGroup>();
                go.AddComponent<DelayHideChangeScenePanel>();
                EventClass.OnChangeScene += () => changeSceneFired = true;
            };
            SceneManager.sceneLoaded += onLoaded;
            try
            {
                ChangeScenePanel.GoTo(target);
                ChangeScenePanel[] after = UnityEngine.Object.FindObjectsOfType<ChangeScenePanel>();
                Assert.Equal(panels + 1, after.Length);
                // The one panel not present before is the one GoTo made; its LoadingScene supplies
                // the tip and the bar.
                loading = after.Except(before).Single().GetComponent<LoadingScene>();
                Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == "Loading"));
                Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == target));
                Dictionary<int, WarsTipsCfg> tips = CfgMgr.Instance.GetUniqueDic<WarsTipsCfg>(CfgType.WarsTips);
                Assert.Contains(loading.promptText.text, tips.Values.Select(t => t.Descr));
                Assert.True(Engine.PumpUntil(() => changeSceneFired));
                // After the change event, both the panel and the loading view are destroyed.
                Assert.True(Engine.PumpUntil(() => UnityEngine.Object.FindObjectsOfType<ChangeScenePanel>().Length == 0
                    && UnityEngine.Object.FindObjectsOfType<LoadingScene>().Length == 0));
            }
            finally
            {
                SceneManager.sceneLoaded -= onLoaded;
            }
            Assert.Equal(new[] { "Loading", target }, scenes);
            // The target is activated only once the loading bar is full.
            Assert.Equal(1f, barWhenLoaded);
        }

        [Fact]
        public void SourceManagerPlays2D3DAndSceneBgmThroughItsSourcesMutedWhenAudioIsOff()
        {
            GameWorld.Load();
            // Audio and music preferences are set to on, so the volumes below start at 1.
            PlayerPrefs.SetInt("NFLAudio", (int)GameSetting.AudioSwitch.ON);
            PlayerPrefs.SetInt("NFLMusic", (int)GameSetting.MusicSwitch.ON);
            // What a scene holds: SourceInit makes the manager; MusicListener starts the scene's music.
            new GameObject("SourceInit").AddComponent<SourceInit>();
            // The first frame runs SourceInit, which makes the manager. Console output is captured
            // to show that nothing threw.
            string log = Logged(() => FramePump.Tick(1f / 60f));
            Assert.DoesNotContain("[Exception]", log);
            SourceManager manager = SourceManager._instance;
            AudioSource[] sources = manager.GetComponents<AudioSource>();
            // The manager's first AudioSource plays the music and its second plays 2D sounds.
            AudioSource bgm = sources[0], sound = sources[1];
            new GameObject("MusicListener").AddComponent<MusicListener>();
            Assert.Equal("Extinction_Level_Event", bgm.clip.name);
            Assert.True(bgm.isPlaying && bgm.loop);
            Assert.Equal(1f, bgm.volume);

            manager.Play2DSound("Click2");
            FramePump.Tick(1f / 60f);
            Assert.True(sound.isPlaying);
            Assert.Equal(1f, sound.volume);

            manager.Play3DSound("Gun_Fire", new Vector3(10f, 0f, 5f), Vector3.right);
            // A 3D sound gets its own child object at the given position; the first such child is
            // index 0.
            Transform gun = manager.transform.GetChild(0);
            AudioSource gunAudio = gun.GetComponent<AudioSource>();
            Assert.True(gun.gameObject.activeSelf && gunAudio.isPlaying);
            Assert.Equal(new Vector3(10f, 0f, 5f), gun.position);
            // A spatialBlend of 1 makes the source fully 3D in Unity.
            Assert.Equal(1f, gunAudio.spatialBlend);
            Assert.Equal(1f, gunAudio.volume);

            PlayerPrefs.SetInt("NFLAudio", (int)GameSetting.AudioSwitch.OFF);
            try
            {
                manager.Play2DSound("Click2");
                FramePump.Tick(1f / 60f);
                // With audio off the 2D source still plays, but at volume 0.
                Assert.Equal(0f, sound.volume);
                // Waits for the gun's source to go back to the pool, so the next 3D sound reuses
                // it instead of adding a child.
                Engine.PumpFor(0.3f);
                manager.Play3DSound("Gun_Fire", Vector3.zero, Vector3.forward);
                Assert.Equal(1, manager.transform.childCount);
                Assert.Equal(0f, gunAudio.volume);
            }
            finally
            {
                // PlayerPrefs outlive the game: later tests start with the sound on, as by default.
                PlayerPrefs.SetInt("NFLAudio", (int)GameSetting.AudioSwitch.ON);
            }
        }

        [Fact]
        public void PooledThreeDSourceIsReturnedAndReusedEveryTime()
        {
            GameWorld.Load();
            SourceManager manager = SourceManager._instance;
            manager.Play3DSound("Gun_Fire", Vector3.zero, Vector3.forward);
            GameObject first = manager.transform.GetChild(0).gameObject;
            // Three rounds, so reuse is checked more than once and not only on the first return.
            for (int i = 0; i < 3; i++)
            {
                // The clip ends at once; the source goes back to the pool 0.1 s later.
                Engine.PumpFor(0.3f);
                Assert.False(first.activeSelf);
                manager.Play3DSound("Gun_Fire", Vector3.zero, Vector3.forward);
                Assert.Equal(1, manager.transform.childCount);
                Assert.True(first.activeSelf);
            }
        }

        /// <summary>
        /// Snapshot of the host's web requests taken under the same lock as in the first test.
        /// </summary>
        static List<string> Requests()
        {
            lock (GameWorld.Host.WebRequests) return GameWorld.Host.WebRequests.ToList();
        }

        static void Click(GameObject button)
        {
            // Calls the button's UGUIListener click handler directly with an event on the current
            // EventSystem, with no raycast or pointer position.
            button.GetComponent<UGUIListener>().OnPointerClick(new PointerEventData(EventSystem.current));
        }

        static void AssertDisconnectPrompt()
        {
            Assert.Equal("Cannot reach the server. Check the network and try again.", LoadPanel.ins.m_TipsContentText.text);
            Assert.Equal("Cancel", LoadPanel.ins.m_TipsCancelText.text);
            Assert.Equal("Try again", LoadPanel.ins.m_TipsOKText.text);
            Assert.Equal(Scenes.Logo, SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Runs the action with Console output sent to a buffer and returns what was written. The
        /// old writer is put back in finally even if the action throws.
        /// </summary>
        static string Logged(Action action)
        {
            TextWriter console = Console.Out;
            var captured = new StringWriter();
            Console.SetOut(captured);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return captured.ToString();
        }

        static void AssertCfgFromSandbox(string changedTip)
        {
            AssetBundleHandler bundles = Wars_Values.ab_handler;
            Assert.False(bundles.BundleIsLoadFromStreamingDic["cfg"]);
            // Only cfg was downloaded, so every other bundle still comes from streaming assets.
            Assert.All(bundles.BundleIsLoadFromStreamingDic.Where(pair => pair.Key != "cfg"), pair => Assert.True(pair.Value));
            Assert.Contains(changedTip, CfgMgr.Instance.GetUniqueDic<WarsTipsCfg>(CfgType.WarsTips).Values.Select(t => t.Descr));
        }

        // A copy of the shipped bundles where cfg's last loading tip reads otherwise, packed as
        // the shipped ones are (a zip holding the XOR'd inner zip under the bundle's name).
        static string ServedCopyWithChangedTip(string tip)
        {
            // Copies every shipped file into a new temporary folder with a unique name, so runs do
            // not share or overwrite a served copy.
            string shipped = Path.Combine(Application.streamingAssetsPath, "Android");
            string folder = Path.Combine(Path.GetTempPath(), "nfl-served-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(shipped)) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));

            string cfg = Path.Combine(folder, "cfg.assetbundle");
            byte[] inner;
            // Opens the outer zip and reads the entry named like the bundle. Undoing the XOR gives
            // back the inner zip, since XOR with the same bytes is its own inverse.
            using (ZipArchive outer = ZipFile.OpenRead(cfg))
            using (Stream s = outer.GetEntry("cfg").Open())
            using (var ms = new MemoryStream())
            {
                s.CopyTo(ms);
                inner = Xor(ms.ToArray());
            }
            using (var ms = new MemoryStream())
            {
                // The bytes go into an expandable stream so Update mode can rewrite it. leaveOpen
                // keeps the stream readable after the archive is disposed, and disposing writes
                // the changes.
                ms.Write(inner, 0, inner.Length);
                ms.Position = 0;
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Update, true))
                {
                    ZipArchiveEntry entry = zip.GetEntry("WarsTipsCfg.txt");
                    string text;
                    using (var reader = new StreamReader(entry.Open())) text = reader.ReadToEnd();
                    // The trailing newline is trimmed first, so the last element is the last row
                    // and not an empty string.
                    string[] lines = text.TrimEnd('\n').Split('\n');
                    string last = lines[lines.Length - 1];
                    // Keeps the row up to and including its first tab and puts the new tip after
                    // it.
                    lines[lines.Length - 1] = last.Substring(0, last.IndexOf('\t') + 1) + tip;
                    entry.Delete();
                    // UTF-8 without a byte order mark, and a newline put back at the end.
                    using (var writer = new StreamWriter(zip.CreateEntry("WarsTipsCfg.txt").Open(), new UTF8Encoding(false)))
                        writer.Write(string.Join("\n", lines) + "\n");
                }
                // XOR'd again so the inner zip is packed like the shipped bundles.
                inner = Xor(ms.ToArray());
            }
            // The old file is deleted first because Create mode builds a new archive and does not
            // edit one.
            File.Delete(cfg);
            using (ZipArchive outer = ZipFile.Open(cfg, ZipArchiveMode.Create))
            using (Stream s = outer.CreateEntry("cfg").Open())
                s.Write(inner, 0, inner.Length);
            return folder;
        }

        static byte[] Xor(byte[] data)
        {
            // GameSetting's defaults: the first BundleEncryptAmount (3) bytes XOR'd with BundlePw ("abc").
            const string password = "abc";
            // For "abc": byte 0 is XOR'd with 'a', byte 1 with 'b' and byte 2 with 'c'. Arrays
            // shorter than three bytes are changed only as far as they go, and running it twice
            // gives the data back.
            for (int i = 0; i < Math.Min(3, data.Length); i++) data[i] ^= (byte)password[i % password.Length];
            return data;
        }
    }
}
