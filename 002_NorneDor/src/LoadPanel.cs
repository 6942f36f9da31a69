/*
 * Drives the startup loading screen. A coroutine state machine first asks the login server for
 * version info, then downloads an announcement text, then hands over to the asset bundle handler's
 * BeginRun. Each stage reports into a weighted list of load items. Update eases the slider and
 * particle toward the weighted total and switches to TargetScene once every item is loaded and the
 * shown value passes 0.99. A timeout or error during the version check opens a tips dialog whose
 * buttons either quit or restart the check; a required client update offers the new download URL
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class LoadPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; progress and bundle display calls from other code go
    /// through it.
    /// </summary>
    public static LoadPanel ins = null;

    public string TargetScene = "TitleWars";

    /// <summary>
    /// Filled from the version response's newestResourceVer field.
    /// </summary>
    [HideInInspector]
    public string NewResourceVer = string.Empty;

    /// <summary>
    /// Set from newestAnnounceVer and used to build the announcement file name.
    /// </summary>
    private string NewestAnnounceVer = string.Empty;

    public GameObject m_TempObj;
    public Text m_LoadingText;

    public Slider m_Slider;          /// 加载进度条

    public GameObject m_TotalLoadObj;
    public Text m_ProgressPercent;
    public Text m_ProgressNum;
    public RectTransform m_ParticleTrans;
    /// <summary>
    /// Particle x positions at 0 and 100 percent. The particle is placed linearly between them: 0.5
    /// gives -450.7 + 892.1 × 0.5 ≈ -4.65.
    /// </summary>
    private float m_ParticleLeftPosX = -450.7f;
    private float m_ParticleRightPosX = 441.4f;

    public GameObject m_BundleLoadObj;
    public Text m_BundleLoadUpdateSizeText;
    public Text m_BundleLoadProgressText;
    public Text m_BundleLoadLoadedSizeText;
    public Text m_BundleLoadUpdatingText;

    /// <summary>
    /// Current stage of BeginLoad's loop; together with m_IsLoading it decides whether a stage
    /// coroutine is started on the next pass.
    /// </summary>
    private LoadState m_CurLoadState = LoadState.CheckGameVersion;
    /// <summary>
    /// True while a stage runs or waits on a dialog. A stage clears it when it sets the next state,
    /// and so do the retry handlers.
    /// </summary>
    private bool m_IsLoading = false;

    [HideInInspector]
    public int MTryConnectWebTime = 3;

    /// <summary>
    /// Reset at the start of BeginLoad and set when the client version is newer than the server's.
    /// </summary>
    public bool IsSkipCheckBundle = false;

    public GameObject m_TipsRoot;
    public Text m_TipsContentText;
    public GameObject m_TipsCancelBtn;
    public Text m_TipsCancelText;
    public GameObject m_TipsOKBtn;
    public Text m_TipsOKText;

    /// <summary>
    /// Set when the server reports a newer client build. It keeps CheckGameVersion from advancing,
    /// so loading stops at the update dialog.
    /// </summary>
    private bool m_IsNeedUpdateGameVersion = false;
    private string m_NewUrl = string.Empty;
    /// <summary>
    /// Guards the scene change so it is requested only once.
    /// </summary>
    private bool m_IsChangedScene = false;

    /// <summary>
    /// 跳转速度
    /// </summary>
    private float m_MoveSpeed = 1.0f;

    /// <summary>
    /// One stage of loading. Its weight times its progress (0 to 1) is its share of the total bar.
    /// isLoaded only goes from false to true, through UpdateItemProgress.
    /// </summary>
    public class LoadItemInfo
    {
        public LoadItem itemType;
        public float weight;                ///该项占总进度的权重
        public bool isLoaded;
        public float progress;

        public LoadItemInfo(LoadItem itemType, float weight)
        {
            this.itemType = itemType;
            this.weight = weight;
        }
    }
    private List<LoadItemInfo> m_LoadItemInfoList = new List<LoadItemInfo>();

    /// <summary>
    /// Scratch value for TotalProgress, recomputed on every read.
    /// </summary>
    private float m_TotalProgress = 0.0f;

    #region unity & monobehaviour Functions

    void Awake()
    {
        ins = this;

        // The item list is built here so it exists before Start launches the loading coroutine or
        // anything reports progress.
        InitItemWeights();
    }

    void Start()
    {
        AddDelegate();
        // Localized text arrays are indexed by the used language's enum value as an int.
        m_LoadingText.text = GameSetting.ins.LoadingTipsText[(int)CommonFunc.Instance.GetUsedLanguage()];
        m_BundleLoadUpdateSizeText.text = GameSetting.ins.UpdateSizeText[(int)CommonFunc.Instance.GetUsedLanguage()];
        m_BundleLoadUpdatingText.text = GameSetting.ins.UpdatingText[(int)CommonFunc.Instance.GetUsedLanguage()];

        StartCoroutine(BeginLoad());
    }

    /// <summary>
    /// 添加委托
    /// </summary>
    private void AddDelegate()
    {
        if (Wars_Values.ab_handler != null)
        {
            Wars_Values.ab_handler.allNeedBundlesLoadingSuccessEvent += AllNeedBundlesLoadingSuccessEvent;

            Wars_Values.ab_handler.currentBundleLoadingSuccessEvent += CurrentBundleLoadingSuccessEvent;
        }
    }

    /// <summary>
    /// 移除委托
    /// </summary>
    private void RemoveDelegate()
    {
        if (Wars_Values.ab_handler != null)
        {
            Wars_Values.ab_handler.allNeedBundlesLoadingSuccessEvent -= AllNeedBundlesLoadingSuccessEvent;

            Wars_Values.ab_handler.currentBundleLoadingSuccessEvent -= CurrentBundleLoadingSuccessEvent;
        }
        // Dialog button click handlers are cleared along with the loader events.
        UGUIListener.Get(m_TipsCancelBtn).onClick = null;
        UGUIListener.Get(m_TipsOKBtn).onClick = null;
    }

    void OnDestroy()
    {
        RemoveDelegate();

        ins = null;
    }

    #endregion

    /// <summary>
    /// 开始执行进度条
    /// </summary>
    private IEnumerator BeginLoad()
    {
        // Loops once per frame until the state is End. When a stage is idle it starts that stage's
        // coroutine and waits for it. Otherwise it yields a frame, which is how the loop waits
        // while a dialog is shown.
        IsSkipCheckBundle = false;

        while (m_CurLoadState != LoadState.End)
        {
            switch (m_CurLoadState)
            {
                case LoadState.CheckGameVersion:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;
                        yield return StartCoroutine(CheckGameVersion());
                    }
                    else
                    {
                        yield return null;
                    }
                    break;
                case LoadState.GetNoticeContent:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;
                        yield return StartCoroutine(GetNoticeContent());
                    }
                    else
                    {
                        yield return null;
                    }
                    break;
                case LoadState.LoadBundles:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;
                        // End is set before BeginRun starts, so the loop exits when BeginRun's
                        // coroutine finishes; no later stage is handled here.
                        m_CurLoadState = LoadState.End;
                        yield return StartCoroutine(Wars_Values.ab_handler.BeginRun());
                    }
                    else
                    {
                        yield return null;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 获取游戏公告内容
    /// </summary>
    private IEnumerator GetNoticeContent()
    {
        // The URL is BundleResourceWebUrl + ChannelName + "/" + NewestAnnounceVer + "_" + the
        // language enum name + ".txt". For example, announce version 5 and a language named
        // English end in "5_English.txt".
        string noticeStr = "_" + CommonFunc.Instance.GetUsedLanguage().ToString();
        string webNoticeFileUrl = GameSetting.ins.BundleResourceWebUrl + GameSetting.ins.ChannelName + "/" + NewestAnnounceVer + noticeStr + ".txt";

        using (WWW w = new WWW(webNoticeFileUrl))
        {
            DebugHandler.Log("webNoticeFileUrl: " + webNoticeFileUrl);

            float beginTime = Time.realtimeSinceStartup;//WWW Bug IOS..
            bool isConnectOutOfTime = false;
            while (!w.isDone && !isConnectOutOfTime)
            {
                UpdateItemProgress(LoadItem.GetNotice, w.progress);

                float passedTime = Time.realtimeSinceStartup - beginTime;
                // On timeout the announcement is treated as empty and loading moves on to bundles;
                // unlike the version check, no dialog is shown.
                if (passedTime > GameSetting.ins.ConnectWebMaxTime)
                {
                    UpdateItemProgress(LoadItem.GetNotice, 1.0f, true);
                    DebugHandler.Log("加载项二已完成");

                    Wars_Values.content = string.Empty;
                    Wars_Values.isFirsted = true;
                    m_CurLoadState = LoadState.LoadBundles;
                    m_IsLoading = false;

                    isConnectOutOfTime = true;

                    w.Dispose();

                    yield break;
                }
                yield return null;
            }

            if (w.isDone)
            {
                // A failed download also continues with empty content, so the announcement never
                // blocks loading.
                if (w.error != null)
                {
                    UpdateItemProgress(LoadItem.GetNotice, 1.0f, true);
                    DebugHandler.Log("加载项二已完成");

                    Wars_Values.content = string.Empty;
                    Wars_Values.isFirsted = true;
                    m_CurLoadState = LoadState.LoadBundles;
                    m_IsLoading = false;
                }
                else
                {
                    UpdateItemProgress(LoadItem.GetNotice, w.progress, true);
                    DebugHandler.Log("加载项二已完成");

                    // The fetched text goes to Wars_Values.content, and the item is marked
                    // finished.
                    Wars_Values.content = w.text;
                    Wars_Values.isFirsted = true;
                    m_CurLoadState = LoadState.LoadBundles;
                    m_IsLoading = false;
                }

            }
        }
    }

    /// <summary>
    /// 检查是否有游戏新版本
    /// </summary>
    private IEnumerator CheckGameVersion()
    {
        WWWForm linkForm = new WWWForm();
        // Posts a fixed gameId and the channel name to the version endpoint.
        linkForm.AddField("gameId", 31065);
        linkForm.AddField("channel", GameSetting.ins.ChannelName);
        String linkUrl = GameSetting.ins.LoginWebUrl + "/verControl/getVersionInfo";
        using (WWW linkWWW = new WWW(linkUrl, linkForm))
        {
            float beginTime = Time.realtimeSinceStartup;//WWW Bug IOS..
            bool isConnectOutOfTime = false;
            while (!linkWWW.isDone && !isConnectOutOfTime)
            {
                ins.UpdateItemProgress(LoadItem.CheckNewVersion, linkWWW.progress);

                float passedTime = Time.realtimeSinceStartup - beginTime;
                if (passedTime > GameSetting.ins.ConnectWebMaxTime)
                {
                    // After the timeout, the dialog's cancel quits the game. Retry resets the
                    // state to CheckGameVersion, so BeginLoad runs this coroutine again on its
                    // next pass.
                    isConnectOutOfTime = true;

                    linkWWW.Dispose();

                    string cancelStr = GameSetting.ins.CancelText[(int)CommonFunc.Instance.GetUsedLanguage()];
                    string tryAgainStr = GameSetting.ins.TryAgainText[(int)CommonFunc.Instance.GetUsedLanguage()];
                    string contentStr = GameSetting.ins.DisConnectTipsText[(int)CommonFunc.Instance.GetUsedLanguage()];

                    ins.ShowTips(cancelStr, tryAgainStr, contentStr, OnQuitGame, OnContinueCheckGameVersion);

                    yield break;
                }
                yield return null;
            }

            if (linkWWW.isDone)
            {
                if (linkWWW.error != null)
                {
                    Debug.LogError(linkWWW.error + ": " + linkUrl);

                    string cancelStr = GameSetting.ins.CancelText[(int)CommonFunc.Instance.GetUsedLanguage()];
                    string tryAgainStr = GameSetting.ins.TryAgainText[(int)CommonFunc.Instance.GetUsedLanguage()];
                    string contentStr = GameSetting.ins.DisConnectTipsText[(int)CommonFunc.Instance.GetUsedLanguage()];

                    ShowTips(cancelStr, tryAgainStr, contentStr, OnQuitGame, OnContinueCheckGameVersion);
                }
                else
                {
                    string loginWebInfo = linkWWW.text;
                    DebugHandler.Log("linkWWW.text" + linkWWW.text);

                    // Only if the result leaves m_IsNeedUpdateGameVersion false is the item
                    // completed and the announcement stage entered. A parse failure inside the
                    // result also leaves it false, so loading still continues.
                    yield return StartCoroutine(CheckNewVersionAPKResult(loginWebInfo));
                    if (m_IsNeedUpdateGameVersion == false)
                    {
                        UpdateItemProgress(LoadItem.CheckNewVersion, 1.0f, true);
                        m_CurLoadState = LoadState.GetNoticeContent;
                        m_IsLoading = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 继续检查版本中...
    /// </summary>
    private void OnContinueCheckGameVersion(GameObject obj)
    {
        m_TipsRoot.SetActive(false);

        // Clearing m_IsLoading lets BeginLoad's next pass restart the version check.
        m_CurLoadState = LoadState.CheckGameVersion;
        m_IsLoading = false;
    }

    /// <summary>
    /// 获取公告内容中...
    /// </summary>
    void OnContinueGetNoticeContent(GameObject obj)
    {
        // Same retry pattern as above, but for the announcement stage.
        m_TipsRoot.SetActive(false);

        m_CurLoadState = LoadState.GetNoticeContent;
        m_IsLoading = false;
    }

    private void OnQuitGame(GameObject obj)
    {
        NFLMain.ins.QuitGame();
    }

    private void OnOpenNewApkUrl(GameObject obj)
    {
        Application.OpenURL(m_NewUrl);
    }


    private IEnumerator CheckNewVersionAPKResult(string resultInfo)
    {
        // The three string fields are read first, and a missing one ends parsing before ret is
        // checked. cdnUrl overwrites GameSetting.ins.BundleResourceWebUrl, which GetNoticeContent
        // uses next.
        JsonData returnData = JsonMapper.ToObject(resultInfo);

        if (!(GamePlayUtility.GetJsonString(ref NewResourceVer, returnData, "newestResourceVer")))
        {
            DebugHandler.LogError("加载项一.1:获取Bundle资源版本号出错");
            yield break;
        }

        if (!(GamePlayUtility.GetJsonString(ref NewestAnnounceVer, returnData, "newestAnnounceVer")))
        {
            DebugHandler.LogError("加载项一.1:获取游戏公告版本号出错");
            yield break;
        }
        if (!(GamePlayUtility.GetJsonString(ref GameSetting.ins.BundleResourceWebUrl, returnData, "cdnUrl")))
        {
            DebugHandler.LogError("加载项一.1:获取CDN URL出错");
            yield break;
        }

        int retValue = -20000;
        if (!(GamePlayUtility.GetJsonInt(ref retValue, returnData, "ret")))
        {
            DebugHandler.LogError("加载项一:检查APK版本更新已完成,ret解析出错");
            yield break;
        }

        // ret of -1 means missing parameters and 0 means version info follows; any other value is
        // only logged.
        if (retValue == -1)
        {
            DebugHandler.LogError("加载项一:检查APK版本更新已完成,出现错误:参数不全");
            yield break;
        }
        else if (retValue == 0)
        {
            string newestVer = string.Empty;
            if (!(GamePlayUtility.GetJsonString(ref newestVer, returnData, "newestVer")))
            {
                DebugHandler.LogError("加载项一:检查APK版本更新已完成,必须升级,newestVer解析出错");
                yield break;
            }
            // Versions are compared as integers, and int.Parse throws on a non-numeric string.
            // Client "000120" is 120 and server "000121" is 121, which requires an update. A
            // client version of "000000" never requires one.
            int clientVersion = int.Parse(GameSetting.ins.version);
            int serverVersion = int.Parse(newestVer);

            if (clientVersion >= serverVersion || GameSetting.ins.version.Equals("000000"))
            {
                DebugHandler.Log("不用升级");
                ins.UpdateItemProgress(LoadItem.CheckNewVersion, 1.0f, true);
                DebugHandler.Log("加载项一:检查APK版本更新已完成,不用升级");

                if (EventClass.OnCheckNewVersionAPKFinished != null)
                    EventClass.OnCheckNewVersionAPKFinished();

                m_IsNeedUpdateGameVersion = false;

                if (clientVersion > serverVersion) //临时用于内外银自动跳转
                    IsSkipCheckBundle = true;
            }
            else
            {
                // Needing an update leaves CheckGameVersion without advancing the state, so
                // loading halts at this dialog: OK opens m_NewUrl and cancel quits.
                m_IsNeedUpdateGameVersion = true;
                if (!(GamePlayUtility.GetJsonString(ref m_NewUrl, returnData, "newUrl")))
                {
                    DebugHandler.LogError("加载项一:检查APK版本更新已完成,必须升级,url解析出错");
                    yield break;
                }

                DebugHandler.LogError("加载项一:检查APK版本更新已完成,版本需要升级");

                string cancelStr = GameSetting.ins.CancelText[(int)CommonFunc.Instance.GetUsedLanguage()];
                string okStr = GameSetting.ins.ConfirmText[(int)CommonFunc.Instance.GetUsedLanguage()];
                string contentStr = GameSetting.ins.GameHasNewVersionText[(int)CommonFunc.Instance.GetUsedLanguage()];

                ShowTips(cancelStr, okStr, contentStr, OnQuitGame, OnOpenNewApkUrl);

            }
        }
        else
        {
            DebugHandler.LogError("Exception:ret is not 0 or -1");

        }
    }

    public void SetTipsRootDisActive()
    {
        m_TipsRoot.SetActive(false);
    }

    /// <summary>
    /// Callbacks go to onClickNoSound. A null callback leaves that button's existing handler
    /// unchanged.
    /// </summary>
    public void ShowTips(string cancelStr, string okStr, string contentStr, UGUIListener.VoidDelegate cancelFunc, UGUIListener.VoidDelegate okFunc)
    {
        m_TipsCancelText.text = cancelStr;
        m_TipsOKText.text = okStr;
        m_TipsContentText.text = contentStr;
        m_TipsRoot.SetActive(true);

        if (cancelFunc != null)
            UGUIListener.Get(m_TipsCancelBtn).onClickNoSound = cancelFunc;
        if (okFunc != null)
            UGUIListener.Get(m_TipsOKBtn).onClickNoSound = okFunc;
    }

    /// <summary>
    /// Subscribed in Start through AddDelegate; it only logs.
    /// </summary>
    private void AllNeedBundlesLoadingSuccessEvent()
    {
        DebugHandler.Log("LoadPanel.AllNeedBundlesLoadingSuccessEvent");

    }

    private void CurrentBundleLoadingSuccessEvent()
    {

    }

    /// <summary>
    /// 执行跳转动作
    /// </summary>
    private void Update()
    {
        // The weighted total is shown only while the bundle download view is hidden; otherwise
        // UpdateBundleLoadProgress drives the slider directly.
        if (!m_BundleLoadObj.activeSelf)
        {
            // The bar moves toward TotalProgress by at most m_MoveSpeed per second, so at speed 1
            // a rise from 0.2 to 0.8 takes 0.6 seconds to show.
            float progress = Mathf.MoveTowards(m_Slider.value, TotalProgress, Time.deltaTime * m_MoveSpeed);
            float ParticleX = m_ParticleLeftPosX + (m_ParticleRightPosX - m_ParticleLeftPosX) * progress;
            m_ParticleTrans.anchoredPosition = new Vector2(ParticleX, m_ParticleTrans.anchoredPosition.y);

            m_Slider.value = progress;
            m_ProgressPercent.text = (progress * 100.0f).ToString("F2") + "%";
            // Both conditions are needed: every item is finished, and the eased bar has visibly
            // reached the end.
            if (!m_IsChangedScene && IsLoadedAllItems() && progress > 0.99f)
            {
                m_IsChangedScene = true;
                ChangeScenePanel.GoTo(TargetScene);
            }
        }
    }

    /// <summary>
    /// 是否加载了所有项
    /// </summary>
    private bool IsLoadedAllItems()
    {
        // An empty list counts as all loaded.
        bool isLoadedAllItems = true;

        for (int i = 0; i < m_LoadItemInfoList.Count; i++)
        {
            if (!m_LoadItemInfoList[i].isLoaded)
            {
                isLoadedAllItems = false;
                break;
            }
        }

        return isLoadedAllItems;
    }

    /// <summary>
    /// 初始化各加载项权重
    /// </summary>
    private void InitItemWeights()
    {
        m_LoadItemInfoList.Clear();

        // The weights sum to 1, so a full bar means every item is at progress 1. Only
        // CheckNewVersion and GetNotice are reported in this class; the other items change only
        // through the public UpdateItemProgress.
        LoadItemInfo item1 = new LoadItemInfo(LoadItem.CheckNewVersion, 0.1f);
        LoadItemInfo item2 = new LoadItemInfo(LoadItem.GetNotice, 0.1f);
        LoadItemInfo item3 = new LoadItemInfo(LoadItem.WebBuildInfo, 0.1f);
        LoadItemInfo item4 = new LoadItemInfo(LoadItem.Bundle, 0.6f);
        LoadItemInfo item5 = new LoadItemInfo(LoadItem.ImportantAssets, 0.1f);

        m_LoadItemInfoList.Add(item1);
        m_LoadItemInfoList.Add(item2);
        m_LoadItemInfoList.Add(item3);
        m_LoadItemInfoList.Add(item4);
        m_LoadItemInfoList.Add(item5);

        //权重总和
        float totalWeights = 0;
        for (int i = 0; i < m_LoadItemInfoList.Count; i++)
        {
            totalWeights += m_LoadItemInfoList[i].weight;
        }

        //检查权重总和是否为1
        if (!Mathf.Approximately(totalWeights, 1))
        {
            Debug.LogError("错误:各加载项的权重之和不为1");
        }
    }

    /// <summary>
    /// Updates the first item of the given type by overwriting its progress. isFinished only ever
    /// sets isLoaded to true. An unknown type changes nothing.
    /// </summary>
    public void UpdateItemProgress(LoadItem itemType, float itemProgress, bool isFinished = false)
    {
        for (int i = 0; i < m_LoadItemInfoList.Count; i++)
        {
            if (m_LoadItemInfoList[i].itemType == itemType)
            {
                m_LoadItemInfoList[i].progress = itemProgress;

                if (isFinished)
                {
                    m_LoadItemInfoList[i].isLoaded = isFinished;
                }
                break;
            }
        }
    }

    /// <summary>
    /// 获取总加载进度
    /// </summary>
    private float TotalProgress
    {
        get
        {
            // Sum of weight × progress. With version and notice done (0.1 + 0.1) and bundles half
            // done (0.6 × 0.5), this gives 0.5.
            m_TotalProgress = 0.0f;

            for (int i = 0; i < m_LoadItemInfoList.Count; i++)
            {
                m_TotalProgress += m_LoadItemInfoList[i].weight * m_LoadItemInfoList[i].progress;
            }

            return m_TotalProgress;
        }
    }

    /// <summary>
    /// Switches between the bundle download view and the total progress view, which also decides
    /// whether Update drives the slider.
    /// </summary>
    public void SetBundleLoadActive(bool isActive)
    {
        if (isActive)
        {
            if (!m_BundleLoadObj.activeSelf)
                m_BundleLoadObj.SetActive(true);

            if (m_TotalLoadObj.activeSelf)
                m_TotalLoadObj.SetActive(false);
        }
        else
        {
            if (m_BundleLoadObj.activeSelf)
                m_BundleLoadObj.SetActive(false);

            if (!m_TotalLoadObj.activeSelf)
                m_TotalLoadObj.SetActive(true);
        }
    }

    /// <summary>
    /// progress uses the 0 to 1 scale shared by the slider and the particle position.
    /// </summary>
    public void UpdateBundleLoadProgress(float progress, string progressStr, string loadedSizeStr)
    {
        m_BundleLoadProgressText.text = progressStr;
        m_BundleLoadLoadedSizeText.text = loadedSizeStr;

        float ParticleX = m_ParticleLeftPosX + (m_ParticleRightPosX - m_ParticleLeftPosX) * progress;
        m_ParticleTrans.anchoredPosition = new Vector2(ParticleX, m_ParticleTrans.anchoredPosition.y);

        m_Slider.value = progress;
    }

    public void SetSliderProgressGoto90Percent()
    {
        // Only sets the slider; once the bundle view is hidden, Update eases it toward
        // TotalProgress again, down as well as up.
        m_Slider.value = 0.9f;
    }
}
