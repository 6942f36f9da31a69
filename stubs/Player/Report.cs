// Not part of the game: what the start program prints. After each frame it looks at what the
// game and the stand-in have done since the last one and writes a line for each new thing: web
// requests the stand-in answered, the version check's result, the notice, the bundle check, each
// bundle loaded, the config and data read at the end of loading, prompts shown, urls opened, each
// scene loaded and each loading view (a scene switch's LoadingScene) removed.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using NorneDor;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public class Report
    {
        readonly GameServerHost _server;
        readonly HashSet<string> _loadedBundles = new HashSet<string>();
        int _requests;
        bool _versionChecked;
        bool _noticeRead;
        bool _bundlesChecked;
        bool _important;
        string _prompt;
        string _openedUrl;
        int _loadingViews;

        public Report(GameServerHost server)
        {
            _server = server;
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene: " + scene.name);
        }

        public void Tick()
        {
            lock (_server.WebRequests)
            {
                for (; _requests < _server.WebRequests.Count; _requests++)
                    Console.WriteLine("web stand-in answered: " + _server.WebRequests[_requests]);
            }
            LoadPanel panel = LoadPanel.ins;
            if (!_versionChecked && panel != null && !string.IsNullOrEmpty(panel.NewResourceVer))
            {
                _versionChecked = true;
                Console.WriteLine("version check: client " + GameSetting.ins.version + ", newest client " + _server.NewestClientVersion
                    + ", newest resources " + panel.NewResourceVer + ", content server " + GameSetting.ins.BundleResourceWebUrl);
            }
            if (!_noticeRead && Wars_Values.content != null)
            {
                _noticeRead = true;
                Console.WriteLine("notice: " + (Wars_Values.content.Length > 0 ? Wars_Values.content : "(none)"));
            }
            AssetBundleHandler bundles = Wars_Values.ab_handler;
            if (bundles != null)
            {
                if (!_bundlesChecked && bundles.BundleIsLoadFromStreamingDic.Count > 0)
                {
                    _bundlesChecked = true;
                    int shipped = bundles.BundleIsLoadFromStreamingDic.Count(pair => pair.Value);
                    Console.WriteLine("bundles checked: " + bundles.BundleInfoDicWeb.Count + " listed by the server, " + shipped
                        + " taken from the shipped StreamingAssets, " + (bundles.BundleIsLoadFromStreamingDic.Count - shipped)
                        + " from the sandbox, " + bundles.needLoadBundleInfoList.Count + " to download");
                }
                foreach (string name in bundles.m_LoadedBundleDic.Keys.ToArray())
                    if (_loadedBundles.Add(name)) Console.WriteLine("bundle loaded: " + name);
            }
            if (!_important && AssetBundleHandler.runLoadImportant)
            {
                _important = true;
                Console.WriteLine("config read: " + Wars_Values.stringsDic.Count + " strings, "
                    + CfgMgr.Instance.GetUniqueDic<WarsTipsCfg>(CfgType.WarsTips).Count + " loading tips, "
                    + CfgMgr.Instance.GetUniqueDic<WarsMissionCfg>(CfgType.WarsMission).Count + " missions");
                Console.WriteLine("data read: DataPath (" + Wars_Values.dataPath.shipData.Length + " ships, " + Wars_Values.dataPath.gunData.Length
                    + " guns), MissionData (" + Wars_Values.missionData.nationMission.Length + " nations), ship infos "
                    + Wars_Values.CheckShipInfoLength() + ", gun infos " + Wars_Values.CheckGunInfoLength());
            }
            int loadingViews = UnityEngine.Object.FindObjectsOfType<LoadingScene>().Length;
            if (loadingViews < _loadingViews) Console.WriteLine("loading view removed on " + SceneManager.GetActiveScene().name);
            _loadingViews = loadingViews;
            string prompt = CurrentPrompt();
            if (prompt != _prompt)
            {
                _prompt = prompt;
                if (prompt != null) Console.WriteLine("prompt: " + prompt);
            }
            if (Application.lastOpenedUrl != _openedUrl)
            {
                _openedUrl = Application.lastOpenedUrl;
                Console.WriteLine("url opened: " + _openedUrl);
            }
        }

        static string CurrentPrompt()
        {
            if (LoadPanel.ins != null && LoadPanel.ins.m_TipsRoot.activeSelf)
                return LoadPanel.ins.m_TipsContentText.text + " [" + LoadPanel.ins.m_TipsCancelText.text + "] [" + LoadPanel.ins.m_TipsOKText.text + "]";
            if (MessageBox.ins != null && MessageBox.ins.m_RootObj.activeSelf)
                return MessageBox.ins.m_ContentText.text;
            return null;
        }
    }
}
