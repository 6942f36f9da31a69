// Issue 5, the program's start and loading, through the game's own classes against the stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorneDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class LoadingTests : IDisposable
    {
        // The loaded game (its title screen reacts to the network) is not left to later classes.
        public void Dispose()
        {
            GameWorld.Reset();
        }

        [Fact]
        public void FirstStartChecksVersionReadsNoticeTakesShippedBundlesAndGoesToTitleWars()
        {
            GameWorld.DeleteSandbox();
            var scenes = new List<string>();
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
            lock (GameWorld.Host.WebRequests) requests = GameWorld.Host.WebRequests.ToList();
            // Version check, then the notice, then the server's bundle list (its resource version
            // differs from the shipped one); no bundle is downloaded as every MD5 matches.
            Assert.Equal(new[] { "/verControl/getVersionInfo", "/cdn/10000/1_EN.txt", "/cdn/10000/2/BuildInfo.txt" }, requests);
            Assert.Equal(GameWorld.Host.NoticeText, Wars_Values.content);
            Assert.Equal("2", Wars_Values.resourceVer);

            AssetBundleHandler bundles = Wars_Values.ab_handler;
            string[] shipped = Directory.GetFiles(Path.Combine(Application.streamingAssetsPath, "Android"), "*.assetbundle")
                .Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToArray();
            Assert.Equal(shipped, bundles.BundleIsLoadFromStreamingDic.Keys.OrderBy(n => n, StringComparer.Ordinal));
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
            Assert.Equal(Wars_Values.dataPath.shipData.Length, Wars_Values.CheckShipInfoLength());
            Assert.NotNull(Wars_Values.ShipInfo(0));
            Assert.NotNull(Wars_Values.GunInfo(0));
            Assert.Equal(Wars_Values.dataPath.shipData.Length, Wars_Values.p_data.p_unlockedShips.Length);

            // The scene switch went through ChangeScenePanel, whose loading view shows a tip.
            LoadingScene loading = UnityEngine.Object.FindObjectOfType<LoadingScene>();
            Assert.NotNull(loading);
            Assert.Contains(loading.promptText.text, tips.Values.Select(t => t.Descr));
            Assert.Equal(1f, loading.progressSlider.value);
        }
    }
}
