/*
 * Bootstraps game-wide state that persists across scenes. On Awake it registers itself as the
 * static instance, survives scene loads, starts the server event manager, and applies or seeds
 * player preferences for quality, music, sound, ocean rendering, ship controls and swipe
 * sensitivity. It also hooks into NetManager, so a forced return sends the player to the title
 * scene and a client- or resource-version login error starts a web version check. That check is a
 * coroutine chain: CheckGameVersion posts to the login web server with a timeout, then
 * CheckNewVersionAPKResult parses the JSON reply and either forces an app upgrade or calls
 * CheckResourceVersion, which loads the copy scene when resource versions differ.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using NorneDor;

/// <summary>
/// NFL主体类
/// </summary>
public class NFLMain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance overwrites any earlier one.
    /// </summary>
    public static NFLMain ins = null;

    /// <summary>
    /// Download address taken from the newUrl field when a forced upgrade is required; it stays
    /// empty until that branch runs, and OnOpenNewApkUrl opens it.
    /// </summary>
    private string m_NewUrl = string.Empty;

    /// <summary>
    /// Delay in seconds between the repeated tips shown by GatherTips.
    /// </summary>
    private float MGatherTipsTime = 1.0f;

    private void Awake()
    {
        ins = this;
        // Keeps this object alive across scene changes such as the GoTo calls below, together with
        // its registered callbacks and any coroutines it runs.
        DontDestroyOnLoad(gameObject);
        Init();
    }

    void Init()
    {
        // The event manager is initialised here and destroyed in OnDestroy, which ties its
        // lifetime to this object.
        Singleton<ServerEventMgr>.Instance.Init();
        InitSetting();
    }

    /// <summary>
    /// Each setting follows the same pattern: read the saved value if the key exists, otherwise
    /// write the default and save at once so later reads find it.
    /// </summary>
    private void InitSetting()
    {
        // 游戏画质
        int qualityLevel = 3;
        if (PlayerPrefs.HasKey("NFLQuality"))
        {
            qualityLevel = PlayerPrefs.GetInt("NFLQuality");
        }
        else
        {
            PlayerPrefs.SetInt("NFLQuality", qualityLevel);
            PlayerPrefs.Save();
        }
        // The false argument tells Unity not to apply expensive changes, such as anti-aliasing,
        // straight away.
        QualitySettings.SetQualityLevel(qualityLevel, false);

        //背景音乐开关
        int bgMusic = (int)GameSetting.MusicSwitch.ON;
        if (PlayerPrefs.HasKey("NFLMusic"))
        {
            bgMusic = PlayerPrefs.GetInt("NFLMusic");
        }
        else
        {
            PlayerPrefs.SetInt("NFLMusic", bgMusic);
            PlayerPrefs.Save();
        }
        // Only listeners already subscribed when Awake runs are notified; this call does not reach
        // anything that subscribes later.
        if (EventClass.OnMusicSwitchChange != null)
        {
            EventClass.OnMusicSwitchChange((int)(GameSetting.MusicSwitch)bgMusic);
        }

        //音效开关
        int audioEffect = (int)GameSetting.AudioSwitch.ON;
        if (PlayerPrefs.HasKey("NFLAudio"))
        {
            audioEffect = PlayerPrefs.GetInt("NFLAudio");
        }
        else
        {
            PlayerPrefs.SetInt("NFLAudio", audioEffect);
            PlayerPrefs.Save();
        }
        if (EventClass.OnAudioSwitchChange != null)
        {
            EventClass.OnAudioSwitchChange((int)(GameSetting.AudioSwitch)audioEffect);
        }

        //海洋渲染清晰度
        int waterFXLevel = 0;
        if (PlayerPrefs.HasKey("NFLWaterFX"))
        {
            waterFXLevel = PlayerPrefs.GetInt("NFLWaterFX");
        }
        else
        {
            PlayerPrefs.SetInt("NFLWaterFX", waterFXLevel);
            PlayerPrefs.Save();
        }
        // Unlike the two switches above, the ocean quality is applied directly rather than through
        // an event.
        OceanControlSystem.SetOceacnQuality(waterFXLevel);

        //船舶操作类型
        if (!PlayerPrefs.HasKey("NFLShipOperateType"))
        {
            // Ship control type and sensitivity are only seeded here and not applied; values
            // already saved are left untouched.
            int shipOperateType = (int)Wars_Values.defaultShipOperateType;
            PlayerPrefs.SetInt("NFLShipOperateType", shipOperateType);
            PlayerPrefs.Save();
        }
        
        //滑动灵敏度
        if (!PlayerPrefs.HasKey("NFLSensitivity"))
        {
            PlayerPrefs.SetFloat("NFLSensitivity", GameSetting.ins.m_DefaultSensitivity);
            PlayerPrefs.Save();
        }

        // Both registrations are undone in OnDestroy with the same method groups, so each pair
        // must change together.
        NetManager.AddForceBackToTitleCallback(_forceBackToTitleCallback);
        NetManager.AddErrorListener(SToCEventCode.C_Login, _receiveLoginError);
    }

    //由NetManager传过来的,强制返回标题场景
    private void _forceBackToTitleCallback()
    {
        // NetManager calls this when it forces a return to the title; because of
        // DontDestroyOnLoad, this object stays alive through the scene switch.
        ChangeScenePanel.GoTo("TitleWars");
    }

    void OnDestroy()
    {
        Singleton<ServerEventMgr>.Instance.Destroy();
        NetManager.RemoveForceBackToTitleCallback(_forceBackToTitleCallback);
        NetManager.RemoveErrorListener(SToCEventCode.C_Login, _receiveLoginError);
    }
	
    private void Update()
    {
        // Polled every frame because Input.GetKeyDown is only true on the frame the key goes down.
        DealExitGame();
    }

    /// <summary>
    /// On a right mouse click, runs every first name, second name and random ship name from the
    /// config tables through the bad-word filter. Each rejected entry is written, with its
    /// replacement text, to Name.txt under StreamingAssets and is also logged as an error. Closing
    /// the writer also closes the underlying FileStream.
    /// </summary>
    private void CheckSensitiveWords()
    {
        if (Input.GetMouseButtonDown(1))
        {
            FileStream fs = new FileStream(Application.streamingAssetsPath + "/Name.txt", FileMode.OpenOrCreate);
            StreamWriter strwr = new StreamWriter(fs);
            Dictionary<int, FirstNameCfg> firstNameLib = Singleton<CfgMgr>.Instance.GetUniqueDic<FirstNameCfg>(CfgType.FirstName);
            Dictionary<int, SecondNameCfg> secondNameLib = Singleton<CfgMgr>.Instance.GetUniqueDic<SecondNameCfg>(CfgType.SecondName);
            Dictionary<int, RandomShipNameCfg> randomShipNameLib = Singleton<CfgMgr>.Instance.GetUniqueDic<RandomShipNameCfg>(CfgType.RandomShipName);
            foreach (KeyValuePair<int, FirstNameCfg> kvp in firstNameLib)
            {
                string replaceStr = string.Empty;
                if (!GamePlayUtility.BadWorldsFilter(kvp.Value.FirstName, out replaceStr))
                {
                    string message = "FirstNameCfg " + kvp.Value.FirstName + ":" + replaceStr;
                    DebugHandler.LogError(message);
                    strwr.WriteLine(message);
                }
            }

            foreach (KeyValuePair<int, SecondNameCfg> kvp in secondNameLib)
            {
                string replaceStr = string.Empty;
                if (!GamePlayUtility.BadWorldsFilter(kvp.Value.SecondName, out replaceStr))
                {
                    string message = "SecondNameCfg " + kvp.Value.SecondName + ":" + replaceStr;
                    DebugHandler.LogError(message);
                    strwr.WriteLine(message);
                }
            }

            foreach (KeyValuePair<int, RandomShipNameCfg> kvp in randomShipNameLib)
            {
                string replaceStr = string.Empty;
                if (!GamePlayUtility.BadWorldsFilter(kvp.Value.Name, out replaceStr))
                {
                    string message = "RandomShipNameCfg " + kvp.Value.Name + ":" + replaceStr;
                    DebugHandler.LogError(message);
                    strwr.WriteLine(message);
                }
            }
            strwr.Close();
            strwr.Dispose();
            strwr = null;
            fs = null;
            DebugHandler.LogError("已完成敏感字的检查");
        }
    }

    void DealExitGame()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored on the Logo and TitleWars scenes; anywhere else it opens the exit
            // confirmation.
            string name = SceneManager.GetActiveScene().name;
            if (name.Equals("Logo") || name.Equals("TitleWars"))
            {
                return;
            }
            MessageBox.ins.ShowExitPanel();
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void QuitGame()
    {
        //应用打点
        GameAnalysticsHandler._ins.QuitGameNormal();
        // The analytics call comes before Application.Quit, which ends the application on player
        // builds.
        Application.Quit();
    }

    /// <summary>
    /// Only client-version and resource-version mismatches are handled; any other login error code
    /// falls through the switch and is ignored here. A client mismatch starts the web check at
    /// once, while a resource mismatch first shows the config text for the code and starts the
    /// check only after OK.
    /// </summary>
    public void _receiveLoginError(SessionData sd)
    {
        int errorCode = sd.getData<MsgClass.ErrorMes>().errorCode;
        switch (errorCode)
        {
            case (int)RetCode.RET_CLIENT_VERSION_NOT_MATCH:
                GetVersionInfo(true, errorCode);
                break;
            case (int)RetCode.RET_RESOURCE_VERSION_NOT_MATCH:
                LoginErrorResVersionError(errorCode);
                break;
        }
    }

    void LoginErrorResVersionError(int errorCode)
    {
        MessageBox.Show(new MessageBoxInfo()
        {
            contentStr = Singleton<CfgMgr>.Instance.GetFromUniqueDic<CommonErrCodeCfg>(CfgType.CommonErrCode, errorCode).Value,
            okDelegate = LoginErrorResVersionErrorConfirm
        });
    }

    bool LoginErrorResVersionErrorConfirm()
    {
        // Passes the resource code, so CheckNewVersionAPKResult skips the client-version error
        // box. When no upgrade is needed, it goes on to compare resource versions.
        GetVersionInfo(true, (int)RetCode.RET_RESOURCE_VERSION_NOT_MATCH);
        return true;
    }

    /// <summary>
    ///  From Webserver
    /// </summary>
    private void GetVersionInfo(bool isFromLoginError = false, int errorCode = (int)RetCode.RET_FAIL)
    {
        // Runs on this persistent object, so the check carries on even if the scene changes
        // meanwhile.
        StartCoroutine(CheckGameVersion(isFromLoginError, errorCode));
    }

    IEnumerator CheckGameVersion(bool isFromLoginError = false, int errorCode = (int)RetCode.RET_FAIL)
    {
        WWWForm linkForm = new WWWForm();
        linkForm.AddField("gameId", 31065);
        linkForm.AddField("channel", GameSetting.ins.ChannelName);
        string linkUrl = GameSetting.ins.LoginWebUrl + "/verControl/getVersionInfo";
        using (WWW linkWWW = new WWW(linkUrl, linkForm))
        {
            // Time.realtimeSinceStartup is used so the timeout is not affected by Time.timeScale.
            float beginTime = Time.realtimeSinceStartup;
            bool isConnectOutOfTime = false;
            // Polls once per frame until the request finishes or more than ConnectWebMaxTime
            // seconds have passed.
            while (!linkWWW.isDone && isConnectOutOfTime == false)
            {
                float passedTime = Time.realtimeSinceStartup - beginTime;
                if (passedTime > GameSetting.ins.ConnectWebMaxTime)
                {
                    isConnectOutOfTime = true;

                    // The request is disposed before the dialog is shown and the coroutine exits,
                    // so a late reply is never read.
                    linkWWW.Dispose();
                    // All three texts are arrays indexed by the language currently in use.
                    string cancelStr   = GameSetting.ins.CancelText   [(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];
                    string tryAgainStr = GameSetting.ins.TryAgainText [(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];
                    string contentStr  = GameSetting.ins.DisConnectTipsText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];

                    MessageBox.Show(new MessageBoxInfo() 
                    {
                        isShowCancel = true,
                        isShowOk = true,
                        contentStr = contentStr,
                        cancelStr = cancelStr,
                        okStr = tryAgainStr,
                        cancelDelegate = OnQuitGame,
                        okDelegate = OnContinueCheckGameVersion
                    });
                    yield break;
                }
                yield return null;
            }

            if (linkWWW.isDone)
            {
                // A network or HTTP error gets the same retry-or-quit dialog as a timeout.
                if (linkWWW.error != null)
                {//连接Web错误
                    Debug.LogError(linkWWW.error + ": " + linkUrl);
                    string cancelStr = GameSetting.ins.CancelText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];
                    string tryAgainStr = GameSetting.ins.TryAgainText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];
                    string contentStr = GameSetting.ins.DisConnectTipsText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];
                    MessageBox.Show(new MessageBoxInfo()
                    {
                        isShowCancel = true,
                        isShowOk = true,
                        contentStr = contentStr,
                        cancelStr = cancelStr,
                        okStr = tryAgainStr,
                        cancelDelegate = OnQuitGame,
                        okDelegate = OnContinueCheckGameVersion
                    });
                }
                else
                {
                    string loginWebInfo = linkWWW.text;
                    DebugHandler.Log("linkWWW.text" + linkWWW.text);
                    // Waits for the parsing coroutine and passes the login-error context through
                    // to it.
                    yield return StartCoroutine(CheckNewVersionAPKResult(loginWebInfo, isFromLoginError, errorCode));
                }
            }
        }
    }

    bool OnQuitGame()
    {
        QuitGame();
        return true;
    }

    /// <summary>
    /// The retry restarts CheckGameVersion with its default arguments, so isFromLoginError is false
    /// and the follow-up check shows no login error box.
    /// </summary>
    bool OnContinueCheckGameVersion()
    {
        StopCoroutine(CheckGameVersion());
        StartCoroutine(CheckGameVersion());
        return true;
    }

    /// <summary>
    /// Required fields are read one by one before anything acts on them; if any is missing, the
    /// coroutine logs an error and stops without showing a dialog.
    /// </summary>
    IEnumerator CheckNewVersionAPKResult(string resultInfo, bool isFromLoginError = false, int errorCode = (int)RetCode.RET_FAIL)
    {
        JsonData returnData = JsonMapper.ToObject(resultInfo);
        //获取服务器返回的资源版本号
        string NewResourceVer = string.Empty;
        if (!GamePlayUtility.GetJsonString(ref NewResourceVer, returnData, "newestResourceVer"))
        {
            DebugHandler.LogError("NFLMain.1:获取Bundle资源版本号出错");
            yield break;
        }
        //获取服务器返回的公告版本号
        string NewestAnnounceVer = string.Empty;
        if (!GamePlayUtility.GetJsonString(ref NewestAnnounceVer, returnData, "newestAnnounceVer"))
        {
            DebugHandler.LogError("NFLMain.1:获取游戏公告版本号出错");
            yield break;
        }
        //获取服务器返回的Bundle资源网址信息URL
        if (!GamePlayUtility.GetJsonString(ref GameSetting.ins.BundleResourceWebUrl, returnData, "cdnUrl"))
        {
            // cdnUrl is written straight into GameSetting, so it is already updated even if the
            // ret field that follows fails to parse.
            DebugHandler.LogError("NFLMain.1:获取CDN URL出错");
            yield break;
        }
        int retValue = -20000;
        if (!GamePlayUtility.GetJsonInt(ref retValue, returnData, "ret"))
        {
            DebugHandler.LogError("NFLMain:检查APK版本更新已完成,ret解析出错");
            yield break;
        }

        if (retValue == (int)RetCode.RET_FAIL)
        {
            DebugHandler.LogError("NFLMain:检查APK版本更新已完成,出现错误:参数不全");
            yield break;
        }
        // Only RET_SUCCESS goes on to compare versions; RET_FAIL stops above, and any other ret
        // value is just logged.
        if (retValue == (int)RetCode.RET_SUCCESS)
        {
            string newestVer = string.Empty;
            if (!GamePlayUtility.GetJsonString(ref newestVer, returnData, "newestVer"))
            {
                DebugHandler.LogError("NFLMain:检查APK版本更新已完成,newestVer解析出错");
                yield break;
            }
            // Both versions are compared as integers. For example, client 100203 against server
            // 100205 gives 100203 < 100205 and forces the upgrade dialog. int.Parse throws on a
            // non-numeric string, and a client version of 000000 is treated as needing no update
            // whatever the server reports.
            int clientVersion = int.Parse(GameSetting.ins.version);
            int serverVersion = int.Parse(newestVer);
            //客户端无更新
            if (clientVersion >= serverVersion
                || GameSetting.ins.version.Equals("000000"))
            {
                DebugHandler.Log("不用升级");
                if (EventClass.OnCheckNewVersionAPKFinished != null)
                {
                    EventClass.OnCheckNewVersionAPKFinished();
                }
                // When this check came from a client-version login error but the server reports no
                // newer build, the original error is shown to the player.
                if (isFromLoginError == true && errorCode == (int)RetCode.RET_CLIENT_VERSION_NOT_MATCH)
                {
                    Singleton<CommonFunc>.Instance.ShowErrorMsgBox(errorCode);
                }
                
            }
            else//需要强制升级
            {
                // The URL is kept in m_NewUrl so that OnOpenNewApkUrl can open it later from the
                // dialog.
                if (!GamePlayUtility.GetJsonString(ref m_NewUrl, returnData, "newUrl"))
                {
                    DebugHandler.LogError("LoginPanel:检查APK版本更新已完成,必须升级,url解析出错");
                    yield break;
                }
                DebugHandler.Log("LoginPanel:检查APK版本更新已完成,版本需要升级");
                string cancelStr = GameSetting.ins.CancelText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];
                string okStr = GameSetting.ins.ConfirmText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];
                string contentStr = GameSetting.ins.GameHasNewVersionText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];
                MessageBox.Show(new MessageBoxInfo()
                {
                    isShowCancel = true,
                    isShowOk = true,
                    cancelStr = cancelStr,
                    okStr = okStr,
                    contentStr = contentStr,
                    cancelDelegate = OnQuitGame,
                    okDelegate = OnOpenNewApkUrl
                });
                // Leaves before CheckResourceVersion, so resources are only compared when no app
                // upgrade is pending.
                yield break;
            }

            CheckResourceVersion(NewResourceVer);
        }
        else
        {
            DebugHandler.LogError("Exception:ret is not 0 or -1");
        }
    }

    /// <summary>
    /// Switches to the LogoCopy scene only when the server's resource version differs from
    /// Wars_Values.resourceVer; when they match, nothing happens here.
    /// </summary>
    private void CheckResourceVersion(string newResourceVer)
    {
        //与正在使用的版本一样,则不用先Copy资源
        if (!Wars_Values.resourceVer.Equals(newResourceVer))
        {
            ChangeScenePanel.GoTo("LogoCopy");
        }
    }

    //打开新Apk下载
    bool OnOpenNewApkUrl()
    {
        Application.OpenURL(m_NewUrl);
        return true;
    }

    /// <summary>
    /// 显示足够的资源
    /// </summary>
    public void ShowGatherTips()
    {
        // The coroutine runs on this persistent object, so the tips keep appearing after a scene
        // change.
        StartCoroutine(GatherTips());
    }

    /// <summary>
    /// 连续显示3条
    /// </summary>
    /// <returns></returns>
    IEnumerator GatherTips()
    {
        // Shows the same message id three times, MGatherTipsTime seconds apart; with the default
        // of 1, the last tip appears about 2 seconds after the first.
        MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(10041);
        yield return new WaitForSeconds(MGatherTipsTime);
        MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(10041);
        yield return new WaitForSeconds(MGatherTipsTime);
        MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(10041);
    }
}
