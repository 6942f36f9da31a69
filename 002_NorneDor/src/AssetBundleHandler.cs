using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NorneDor;
using System;

/// <summary>
/// 资源更新处理
/// </summary>
public class AssetBundleHandler : MonoBehaviour
{
    public delegate void CurrentBundleLoadingSuccessEvent();
    public delegate void AllNeedBundlesLoadingSuccessEvent();
    /// <summary>
    /// GetLoadingBundleProgress raises currentBundleLoadingSuccessEvent while some queued bundles
    /// are still missing, and raises allNeedBundlesLoadingSuccessEvent once the count reaches the
    /// queue length or when the queue is empty; a null delegate is skipped.
    /// </summary>
    public CurrentBundleLoadingSuccessEvent currentBundleLoadingSuccessEvent;
    public AllNeedBundlesLoadingSuccessEvent allNeedBundlesLoadingSuccessEvent;

    /// <summary>
    /// Update handles these states in declaration order, but CheckIsCanSkipConnectToCDN can jump
    /// straight to ReadBuildInfos, and DealIsGotoDownloadBundles goes directly to LoadImportant
    /// when nothing needs downloading.
    /// </summary>
    public enum LoadBundleState
    {
        CheckSBoxBundleRootFolder,
        CheckSBoxBuildInfoFile,
        GetWebNewVersionPath,
        CheckIsCanSkipConnectToCDN,
        CopyWebBuildInfoToSBox,
        ReadBuildInfos,
        CompareAndGetNeedLoadBundleInfoList,
        DealIsGotoDownloadBundles,
        DownLoadNewBundles,
        LoadImportant,
        End
    }

    //Bundle后缀名
    public static string BundleExtention = "assetbundle";
    /// <summary>
    /// Carries the leading dot, so it can be appended to a name and compared with
    /// FileInfo.Extension; BundleExtention has no dot and is joined with "." in GetBundleLoadPath
    /// and GetBundleFilePath.
    /// </summary>
    private static string BundleFinallyExtension = ".assetbundle";
    //本次需要更新的大小的显示字符串
    private string m_UpdateSizeStr;

    //缓存Bundle类 
    public class BundleObject
    {
        /// <summary>
        /// Holder for a coroutine result, because an iterator method cannot have out parameters;
        /// _loadObject_Coroutine writes the loaded asset or instance into obj, and the caller reads
        /// it after the coroutine has finished.
        /// </summary>
        public object obj;
    }

    public class AssetBundleClass
    {
        /// <summary>
        /// Same holder pattern for an AssetBundle passed between the coroutine loading steps.
        /// </summary>
        public AssetBundle bundle;
    }

    //Bundle信息的分隔符
    private char MBundleItemSplitChar = ',';
    /// <summary>
    /// ',' separates the fields of a manifest line and the name,MD5 pair in
    /// HasDownloadBundles.Text; '+' separates dependency names inside the fourth manifest field.
    /// </summary>
    private char MBundleDpsSplitChar = '+';

    /// <summary>
    /// Set to true once LoadImportant or LoadImportantAsTest has loaded the core data.
    /// </summary>
    public static bool runLoadImportant = false;

    /// <summary>
    /// Update does nothing until Reset sets this flag, so the flow starts only after BeginRun is
    /// called.
    /// </summary>
    private bool m_IsBeginRun;
    /// <summary>
    /// Busy flag for the current state: set when a step starts, and cleared only by the code that
    /// finishes the step or by a dialog callback, so Update never starts the same step twice.
    /// </summary>
    private bool m_IsLoading;
    /// <summary>
    /// Current step of the update flow; Reset sets it to CheckSBoxBundleRootFolder.
    /// </summary>
    private LoadBundleState m_CurLoadState;
    //需要从Web端下载的文件总大小
    private int m_InitNeedLoadBundleBytes;
    //已从Web端下载的文件大小
    private int m_HasLoadedBundelBytes;
    //已经加载Bundle的数量
    private int m_LoadedCount;

    /// <summary>
    /// Bundles queued for download, in order; m_LoadedCount is the index of the next one, and
    /// entries are added by AddNeedDownloadBundleToList and removed again during the record check
    /// in CompareAndGetNeedLoadBundleInfoList.
    /// </summary>
    public List<LoadBundleType> needLoadBundleInfoList = new List<LoadBundleType>();

    /// <summary>
    /// Per web bundle name: true loads the packaged copy inside the Android app assets, false loads
    /// the copy in the sandbox folder. Filled for each web manifest entry during the comparison
    /// step and read by LoadBundleFromFile.
    /// </summary>
    public Dictionary<string, bool> BundleIsLoadFromStreamingDic = new Dictionary<string, bool>();

    /// <summary>
    /// Manifest last synced into the sandbox (BuildInfo.txt); its first line becomes
    /// BundleSBoxVersion.
    /// </summary>
    public List<BundleInfo> BundleInfoListSBox = new List<BundleInfo>();
    private string BundleSBoxVersion = string.Empty;
    /// <summary>
    /// Manifest fetched for the new version (BuildInfoWebCopy.txt); this list is the reference set
    /// of bundles that should exist.
    /// </summary>
    public List<BundleInfo> BundleInfoListWeb = new List<BundleInfo>();
    private string BundleWebVersion = string.Empty;
    /// <summary>
    /// Manifest shipped in Resources, describing the bundles packaged with the app.
    /// </summary>
    public List<BundleInfo> BundleInfoListRes = new List<BundleInfo>();
    private string BundleResVersion = string.Empty;

    //新一个资源版本文件夹的Url：[baseStr]渠道名/新资源版本号/
    private string newVersionFolderUrl = string.Empty;
    /// <summary>
    /// Root folder with a trailing "/", set by CheckSBoxBundleRootFolder; every sandbox path is
    /// built from it, so all later steps depend on step one having run.
    /// </summary>
    private string sBoxRootPath = string.Empty;

    /// <summary>
    /// Name to MD5 of bundles whose download was recorded in HasDownloadBundles.Text;
    /// m_HasDownloadBundleLastOne holds the name on the last line read, which may be a download
    /// that did not finish.
    /// </summary>
    private Dictionary<string, string> m_HasDownloadBundlesDic = new Dictionary<string, string>();
    private string m_HasDownloadBundleLastOne = string.Empty;

    /// <summary>
    /// Bundle cache for LoadObject; the coroutine path stores a null value under the key while the
    /// bundle is still loading.
    /// </summary>
    public Dictionary<string, AssetBundle> m_LoadedBundleDic = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Web manifest indexed by name, rebuilt by the comparison step; Dictionary.Add throws if the
    /// web manifest lists the same name twice.
    /// </summary>
    public Dictionary<string, BundleInfo> BundleInfoDicWeb = new Dictionary<string, BundleInfo>();


    //实例化
    private void Awake()
    {
        // Keeps this object and its cached bundles alive across scene loads.
        DontDestroyOnLoad(gameObject);


        // Only the first instance registers itself globally; a later instance leaves the existing
        // reference in place.
        if (Wars_Values.ab_handler == null)
        {
            Wars_Values.ab_handler = this;

        }

    }


    //开始运行Bundle的加载流程
    public IEnumerator BeginRun()
    {
        //设置状态
        Reset();
        // Only arms the state machine; the actual work runs in Update over the following frames.
        yield return null;
    }

    /// <summary>
    //加载前3个刚要下载的Bundle前，先读取沙盒和Res中的BuildInfo文件并赋值的相应变量
    /// </summary>
    private void CheckIsCanSkipConnectToResourceCDN()
    {
        // Only the version line is read, so the null list is never touched; the version is written
        // into BundleResVersion through the ref argument.
        List<BundleInfo> tempList = null;
        ReadBuildInfoFromRes(ref tempList, ref this.BundleResVersion, true);
        // When the shipped manifest already has the new version, the sandbox BuildInfo.txt is
        // overwritten with the shipped content, so the later comparison matches shipped against
        // shipped and loads everything from the app package.
        if (LoadPanel.ins.NewResourceVer.Equals(this.BundleResVersion))
        {
            File.WriteAllText(this.sBoxRootPath + "BuildInfo.txt", GetResBuildInfoContent());
            GoToSkip();
            return;
        }

        string sBoxBuildInfoPath = this.sBoxRootPath + "BuildInfo.txt";
        List<BundleInfo> tempList2 = null;
        // Second chance to avoid the network: the sandbox manifest from an earlier completed sync
        // may already be at the new version.
        ReadBuildInfoFromPath(sBoxBuildInfoPath, ref tempList2, ref this.BundleSBoxVersion, true);
        if (LoadPanel.ins.NewResourceVer.Equals(this.BundleSBoxVersion))
        {
            GoToSkip();
            return;
        }

        // Neither local manifest matches, so the remote manifest must be fetched.
        m_CurLoadState = LoadBundleState.CopyWebBuildInfoToSBox;
        m_IsLoading = false;
    }

    /// <summary>
    //真正的跳转Method
    /// </summary>
    private void GoToSkip()
    {
        //沙盒中的BuildInfo文件路径
        string sBoxBuildInfoPath = this.sBoxRootPath + "BuildInfo.txt";
        string copyBuildInfoToPath = this.sBoxRootPath + "BuildInfoWebCopy.txt";
        // Copies the sandbox manifest over BuildInfoWebCopy.txt (overwrite allowed) so that
        // ReadBuildInfos can treat it as the web manifest without any download.
        File.Copy(sBoxBuildInfoPath, copyBuildInfoToPath, true);
        LoadPanel.ins.UpdateItemProgress(LoadItem.WebBuildInfo, 1, true);
        DebugHandler.Log("加载项三已完成");

        m_CurLoadState = LoadBundleState.ReadBuildInfos;
        m_IsLoading = false;
    }

    //重置
    private void Reset()
    {
        // Clearing m_IsLoading together with the first state lets the next Update call begin at
        // step one.
        m_IsBeginRun = true;
        m_IsLoading = false;
        m_CurLoadState = LoadBundleState.CheckSBoxBundleRootFolder;
    }

    //销毁
    void OnDestroy()
    {
        // Clears the global reference unconditionally, including when a second, unregistered
        // instance is destroyed.
        Wars_Values.ab_handler = null;
    }


    /// <summary>
    /// 加载Main（A\B\C\D\E）包
    /// Load SenceCamera, Data, Logic Bundle
    /// </summary>
    IEnumerator LoadImportant()
    {
        // Records the resource version the sync has reached before the core data is loaded.
        Wars_Values.resourceVer = LoadPanel.ins.NewResourceVer;
        LoadPanel.ins.SetBundleLoadActive(false);
        LoadPanel.ins.SetSliderProgressGoto90Percent();
        //Delete BuildInfoWebCopy.txt
        string webInfoCopyPath = this.sBoxRootPath + "BuildInfoWebCopy.txt";
        // The sync is complete, so the temporary web manifest copy is removed; UpdateBuildInfoFile
        // has normally already moved it to BuildInfo.txt.
        FileInfo webInfoCopyFile = new FileInfo(webInfoCopyPath);
        if (webInfoCopyFile.Exists)
        {
            webInfoCopyFile.Delete();
        }

        //Delete HasDownloadBundles.Text
        string filePath = this.sBoxRootPath + "HasDownloadBundles.Text";
        // Deleting the download record means the next run starts with no name treated as a
        // possibly partial download.
        FileInfo tempInfo = new FileInfo(filePath);
        if (tempInfo.Exists)
        {
            tempInfo.Delete();
        }

        // Config initialisation has to run before the logic assets below are loaded.
        CfgMgr.Instance.Init();

        // LoadObject lowercases "DataPath" and uses a bundle of that name if the web manifest has
        // one, otherwise the "logic" bundle. If the asset cannot be loaded, the cast gives null
        // and GetComponent throws, which ends this coroutine.
        Wars_Values.dataPath = (Wars_Values.ab_handler.LoadObject(LoadAssetType.logic, "DataPath") as GameObject).GetComponent<Wars_ResourcePath>();
        // The unlock array is sized to the ship count from the loaded data, one flag per ship.
        Wars_Values.p_data.p_unlockedShips = new bool[Wars_Values.dataPath.shipData.Length];
        Wars_Values.missionData = (Wars_Values.ab_handler.LoadObject(LoadAssetType.logic, "MissionData") as GameObject).GetComponent<Wars_MissionData>();

        LoadPanel.ins.UpdateItemProgress(LoadItem.ImportantAssets, 0.2f);
        // Yields one frame so the progress bar set just above can be drawn before the heavier info
        // loading.
        yield return null;

        Wars_Values.LoadTypesShipInfos();
        LoadPanel.ins.UpdateItemProgress(LoadItem.ImportantAssets, 0.6f);
        Wars_Values.LoadTypesGunInfos();

        LoadPanel.ins.UpdateItemProgress(LoadItem.ImportantAssets, 1, true);
        DebugHandler.Log("加载项五已完成");

        // Other code can read this static flag to know the core data is ready.
        runLoadImportant = true;

        //卸载cfg, Data
        UnloadNotUsedBundles();
    }

    /// <summary>
    /// 卸载cfg,Data
    /// </summary>
    void UnloadNotUsedBundles()
    {
        // "cfg" is unloaded with true, which also destroys the assets loaded from it; "data" and
        // "logic" use false, so objects already taken from them, such as the DataPath and
        // MissionData components, stay valid.
        if (m_LoadedBundleDic.ContainsKey("cfg"))
        {
            m_LoadedBundleDic["cfg"].Unload(true);
            m_LoadedBundleDic["cfg"] = null;
            m_LoadedBundleDic.Remove("cfg");
        }
        if (m_LoadedBundleDic.ContainsKey("data"))
        {
            m_LoadedBundleDic["data"].Unload(false);
            m_LoadedBundleDic["data"] = null;
            m_LoadedBundleDic.Remove("data");
        }
        if (m_LoadedBundleDic.ContainsKey("logic"))
        {
            m_LoadedBundleDic["logic"].Unload(false);
            m_LoadedBundleDic["logic"] = null;
            m_LoadedBundleDic.Remove("logic");
        }

        // Runs after the bundle references are dropped, so Unity can release the assets that are
        // no longer referenced.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }



    /// <summary>
    //检查沙盒NFL根文件夹是否存在
    /// </summary>
    public void CheckSBoxBundleRootFolder()
    {
        // Creates the folder on first run; the trailing slash is added so later code can append
        // file names directly.
        string rootPath = Application.persistentDataPath + "/NFL";
        if (!Directory.Exists(rootPath))
        {
            Directory.CreateDirectory(rootPath);
        }

        this.sBoxRootPath = rootPath + "/";
    }

    /// <summary>
    //检查沙盒下根文件夹下的BuildInfo是否存在
    /// </summary>
    public void CheckSBoxBuildInfoFile()
    {
        // On first run the shipped manifest is written to the sandbox as BuildInfo.txt, so the
        // sandbox manifest that the skip check and the comparison read then exists.
        string sBoxBuildInfoPath = this.sBoxRootPath + "BuildInfo.txt";
        //如果沙盒中不存在原始的包资源清单Buildfiles.txt的话，将其Copy到沙盒中，供其进行比较
        FileInfo sBoxBuildInfoFile = new FileInfo(sBoxBuildInfoPath);
        if (!sBoxBuildInfoFile.Exists)
        {
            StreamWriter streamWriter = sBoxBuildInfoFile.CreateText();
            string content = GetResBuildInfoContent();
            streamWriter.Write(content);
            streamWriter.Close();
            streamWriter.Dispose();
            streamWriter = null;
            content = null;
        }
    }

    /// <summary>
    /// Returns an empty string when the Resources manifest is missing; a file written from that has
    /// fewer than three lines, and ReadBuildInfoFromPath deletes such a file when it reads it.
    /// </summary>
    private string GetResBuildInfoContent()
    {
        string content = string.Empty;
        //从Resources下加载包资源清单Buildfiles.txt
        TextAsset buildFilesAsset = Resources.Load("BuildInfo") as TextAsset;
        if (buildFilesAsset == null)
        {
            Debug.LogError("Resource文件夹下不存在BuildInfo文件！");
        }
        else//将Resource下的包资源清单读取出来
        {
            content = buildFilesAsset.text;
        }

        buildFilesAsset = null;

        return content;
    }

    /// <summary>
    //拼接Web端新资源版本文件夹的Url
    /// </summary>
    private void GetWebNewVersionPath()
    {
        // The result has the form base + channel + "/" + version + "/"; for channel "ch" and
        // version "1.2" it ends in "ch/1.2/", and both the manifest URL and the bundle URLs are
        // built under it.
        newVersionFolderUrl = GameSetting.ins.BundleResourceWebUrl + GameSetting.ins.ChannelName + "/" + LoadPanel.ins.NewResourceVer + "/";
        DebugHandler.Log("newVersionFolderUrl:" + newVersionFolderUrl);
    }


    /// <summary>
    //将Web端的Bundle资源清单BuildInfo文本文件中的内容读出来
    /// </summary>
    private IEnumerator CopyWebBuildInfoToSBox()
    {

        //跳过检查时不从远程服务器加载BundleInfo.txt文件，而是将Copy Res文件夹下的BuildInfo当做BundleInfoWebCopy.txt来用
        if (LoadPanel.ins.IsSkipCheckBundle)
        {
            // In skip mode the shipped manifest is written as the web copy, so the comparison
            // finds the web and shipped lists equal and loads every bundle from the app package.
            string buildInfoCopyPath = this.sBoxRootPath + "BuildInfoWebCopy.txt";

            FileInfo buildInfoFile = new FileInfo(buildInfoCopyPath);
            if (buildInfoFile.Exists)
            {
                buildInfoFile.Delete();
            }
            StreamWriter streamWriter = buildInfoFile.CreateText();
            string content = GetResBuildInfoContent();
            streamWriter.Write(content);
            streamWriter.Close();
            streamWriter.Dispose();
            buildInfoFile = null;
            streamWriter = null;
            content = null;

            LoadPanel.ins.UpdateItemProgress(LoadItem.WebBuildInfo, 1, true);
            DebugHandler.Log("加载项三已完成");

            m_CurLoadState = LoadBundleState.ReadBuildInfos;
            m_IsLoading = false;

            yield break;
        }

        //加载Web端的BundleInfo.txt包资源信息清单
        string bundleInfoWebUrl = this.newVersionFolderUrl + "BuildInfo.txt";
        //本地路径：拷贝Web端的包资源清单到沙盒中去，改名为：BuildInfoWebCopy.txt
        string copyToPath = this.sBoxRootPath + "BuildInfoWebCopy.txt";


        // Disposing the WWW through using also covers the early yield break on timeout.
        using (WWW w = new WWW(bundleInfoWebUrl))
        {

            float beginTime = Time.realtimeSinceStartup;
            bool isConnectOutOfTime = false;

            // Stall detection: the timer starts on the first frame where progress moved less than
            // 0.005 and restarts whenever progress moves again. With ConnectWebMaxTime at 10,
            // progress stuck at 0.3 for more than 10 seconds ends the wait.
            float lastProgress = w.progress;
            bool isDelayTimeBegin = false;
            float beginDalayTime = 0;

            while (!w.isDone && !isConnectOutOfTime)
            {
                LoadPanel.ins.UpdateItemProgress(LoadItem.WebBuildInfo, w.progress);

                if (Mathf.Abs(w.progress - lastProgress) < 0.005f)
                {
                    if (!isDelayTimeBegin)
                    {
                        isDelayTimeBegin = true;
                        beginDalayTime = Time.realtimeSinceStartup;
                    }
                    else
                    {
                        float hasWaitedTime = Time.realtimeSinceStartup - beginDalayTime;
                        if (hasWaitedTime > GameSetting.ins.ConnectWebMaxTime)
                        {
                            isConnectOutOfTime = true;
                            Debug.LogError("下载超时");

                            string cancelStr = GameSetting.ins.CancelText[(int)CommonFunc.Instance.GetUsedLanguage()];
                            string tryAgainStr = GameSetting.ins.TryAgainText[(int)CommonFunc.Instance.GetUsedLanguage()];
                            string contentStr = GameSetting.ins.DisConnectTipsText[(int)CommonFunc.Instance.GetUsedLanguage()];
                            // The retry callback sets the state back to CopyWebBuildInfoToSBox and
                            // clears m_IsLoading; until the user chooses, m_IsLoading stays true,
                            // so Update does not start the download again.
                            LoadPanel.ins.ShowTips(cancelStr, tryAgainStr, contentStr, OnQuitGame, OnContinueCopyWebBuildInfoToSBox);

                            w.Dispose();
                            yield break;
                        }
                    }
                }
                else
                {
                    isDelayTimeBegin = false;
                }

                lastProgress = w.progress;
                yield return new WaitForEndOfFrame();
            }

            if (w.isDone)//下载成功
            {
                // On error no file is written and the state is not changed; only the dialog's
                // retry callback moves the flow on.
                if (w.error != null)//有错误
                {

                    Debug.LogError(w.error + ": " + bundleInfoWebUrl);

                    string cancelStr = GameSetting.ins.CancelText[(int)CommonFunc.Instance.GetUsedLanguage()];
                    string tryAgainStr = GameSetting.ins.TryAgainText[(int)CommonFunc.Instance.GetUsedLanguage()];
                    string contentStr = GameSetting.ins.DisConnectTipsText[(int)CommonFunc.Instance.GetUsedLanguage()];
                    LoadPanel.ins.ShowTips(cancelStr, tryAgainStr, contentStr, OnQuitGame, OnContinueCopyWebBuildInfoToSBox);
                }
                else//无错误
                {
                    LoadPanel.ins.UpdateItemProgress(LoadItem.WebBuildInfo, w.progress, true);
                    DebugHandler.Log("加载项三已完成");

                    // The raw bytes are written unchanged to BuildInfoWebCopy.txt, replacing any
                    // older copy, so ReadBuildInfos parses exactly what the server sent.
                    byte[] buildInfo = w.bytes;
                    int length = buildInfo.Length;
                    FileInfo copyBuildInfoFile = new FileInfo(copyToPath);
                    if (copyBuildInfoFile.Exists)
                    {
                        copyBuildInfoFile.Delete();
                    }
                    Stream sw = copyBuildInfoFile.Create();
                    sw.Write(buildInfo, 0, length);
                    sw.Close();
                    sw.Dispose();
                    buildInfo = null;
                    copyBuildInfoFile = null;
                    sw = null;

                    // Success is the only path in this coroutine that moves on, and it goes
                    // straight to reading the manifests.
                    m_CurLoadState = LoadBundleState.ReadBuildInfos;
                    m_IsLoading = false;
                }

            }

        }
    }

    private void OnContinueCopyWebBuildInfoToSBox(GameObject obj)
    {
        // Closes the dialog, then re-arms the fetch state so the next Update starts a fresh
        // download.
        LoadPanel.ins.SetTipsRootDisActive();

        m_CurLoadState = LoadBundleState.CopyWebBuildInfoToSBox;
        m_IsLoading = false;
    }


    /// <summary>
    //读取Web端Bundle资源清单和沙盒中已下载的和原始的Bundle资源清单
    /// </summary>
    private void ReadBuildInfos()
    {
        //读取Web端的包资源清单
        string webBuildInfoPath = this.sBoxRootPath + "BuildInfoWebCopy.txt";
        // All three lists are fully parsed (version plus entries); the version fields are
        // overwritten on every call, and a manifest file that fails to open leaves its list empty.
        ReadBuildInfoFromPath(webBuildInfoPath, ref this.BundleInfoListWeb, ref this.BundleWebVersion, false);

        //读取沙盒中已下载的最新的包资源清单
        string sBoxBuildInfoPath = this.sBoxRootPath + "BuildInfo.txt";
        ReadBuildInfoFromPath(sBoxBuildInfoPath, ref this.BundleInfoListSBox, ref this.BundleSBoxVersion, false);

        //读取Resources文件夹下的原始的包资源清单
        ReadBuildInfoFromRes(ref this.BundleInfoListRes, ref this.BundleResVersion, false);


        // The next Update runs the comparison, which relies on all three lists being filled here.
        m_CurLoadState = LoadBundleState.CompareAndGetNeedLoadBundleInfoList;
        m_IsLoading = false;

    }

    /// <summary>
    //将Web端Bundle资源清单，和沙盒中已下载Bundle资源清单中及从Resources文件夹下携带的原始Bundle资源清单中的Bundle资源进行一一的比较
    /// 有以下5中情况：
    /// 1.求出那些Bundle资源需要直接从Streaming文件夹中Copy到沙盒的NFL文件夹；
    /// 2.求出那些Bundle资源需要从Web端重新下载然后更新到沙盒的NFL文件夹中；
    /// 3.求出那些资源需要从沙盒的NFL文件夹中直接读取然后进行加载；并将所有需要读取的一一放在一个缓存表中，
    /// 以便在真正的加载该Bundle资源之前，进行其对应的依赖资源的加载。这些在进行真正的加载之前操作；
    /// 4.在沙盒的NFL文件夹中存中的Bundle资源但不需要任何装载的资源予以清除；
    /// 5.当沙盒中已经下载的Bundle资源与服务端完成同步之后，对沙盒中已下载的BuildInfo文本文件进行更新维护～
    /// </summary>
    private void CompareAndGetNeedLoadBundleInfoList()
    {
        // The dictionaries are cleared because the comparison fills them with Add, which would
        // throw on names left from an earlier pass.
        this.BundleIsLoadFromStreamingDic.Clear();
        this.BundleInfoDicWeb.Clear();
        if (this.needLoadBundleInfoList == null)
        {
            this.needLoadBundleInfoList = new List<LoadBundleType>();
        }
        this.needLoadBundleInfoList.Clear();

        //比较Web端Bundle清单与Resources中Bundle清单中的Bundle名和Bundle的MD5值是否都相同
        bool isNameMD5AllTheSame = true;//Web端Bundle清单与Resources中Bundle清单中的Bundle名和Bundle的MD5值是否都相同
        // Fast path: web and shipped manifests match only when both have the same count and,
        // position by position, equal names and MD5s; the same entries in a different order count
        // as different.
        if (BundleInfoListWeb.Count == BundleInfoListRes.Count)
        {
            for (int i = 0; i < BundleInfoListWeb.Count; i++)
            {
                if (!BundleInfoListWeb[i].Name.Equals(BundleInfoListRes[i].Name) || !BundleInfoListWeb[i].MD5.Equals(BundleInfoListRes[i].MD5))
                {
                    isNameMD5AllTheSame = false;
                    break;
                }
            }
        }
        else
        {
            isNameMD5AllTheSame = false;
        }

        if (isNameMD5AllTheSame)//如果全部相同
        {
            // With the web matching the shipped set, every sandbox file is removed, including
            // BuildInfo.txt, the web copy and the download record. CheckSBoxBuildInfoFile writes
            // BuildInfo.txt again from Resources on the next run.
            string[] allSBoxFilePaths = Directory.GetFiles(this.sBoxRootPath, "*.*", SearchOption.AllDirectories);//搜索根路径下所有存在的文件，将其干掉
            for (int i = 0; i < allSBoxFilePaths.Length; i++)
            {
                FileInfo sBoxFileInfo = new FileInfo(allSBoxFilePaths[i]);
                sBoxFileInfo.Delete();
                sBoxFileInfo = null;
            }

            //因为Web端未更新资源，所以是直接从Streaming文件夹中直接Load Bundle资源
            for (int i = 0; i < BundleInfoListWeb.Count; i++)
            {
                // No downloads are queued, so the next state finds an empty list and goes straight
                // to LoadImportant.
                BundleInfoDicWeb.Add(BundleInfoListWeb[i].Name, BundleInfoListWeb[i]);
                BundleIsLoadFromStreamingDic.Add(BundleInfoListWeb[i].Name, true);
            }

            allSBoxFilePaths = null;
            m_CurLoadState = LoadBundleState.DealIsGotoDownloadBundles;
            m_IsLoading = false;
            return;
        }

        //如果没有相同，做以下操作
        for (int i = 0; i < BundleInfoListSBox.Count; i++)
        {
            // Removes sandbox bundle files whose names the web manifest no longer lists; these
            // bundles get no further handling in this pass.
            string curBundleName = BundleInfoListSBox[i].Name;
            BundleInfo findObj = BundleInfoListWeb.Find(t => t.Name == curBundleName);//在沙盒Bundle清单中查找Web端Bundle清单中不存在的条目，将其从沙盒中删除
            if (findObj == null)
            {
                string sBoxBundlePath = this.sBoxRootPath + curBundleName + BundleFinallyExtension;
                FileInfo sBoxBundleFile = new FileInfo(sBoxBundlePath);
                if (sBoxBundleFile.Exists)
                {
                    sBoxBundleFile.Delete();
                }
                sBoxBundleFile = null;
            }
        }

        // Snapshot of the remaining files, taken after the deletions above;
        // DeleteNotUsedBundleInSBox only examines paths in this snapshot.
        string[] allSBoxFilePaths2 = Directory.GetFiles(this.sBoxRootPath, "*.*", SearchOption.AllDirectories);
        // The download record must be loaded before the loop, because CheckIsBundleResHas looks up
        // previous MD5s in m_HasDownloadBundlesDic.
        this.ReadHasDownloadBundlesToText();

        List<string> notUsedBundleNamesList = new List<string>();//沙盒中不再需要的Bundle名
        for (int i = 0; i < BundleInfoListWeb.Count; i++)
        {
            this.BundleInfoDicWeb.Add(BundleInfoListWeb[i].Name, BundleInfoListWeb[i]);
            string webBundleName = BundleInfoListWeb[i].Name;
            string webBundleMD5 = BundleInfoListWeb[i].MD5;

            // Per web bundle: if the sandbox manifest has the same MD5, a matching shipped MD5
            // means load from the package and drop the sandbox copy; otherwise use the sandbox
            // file if present, or queue a download. If the sandbox entry is missing or its MD5
            // differs, CheckIsBundleResHas decides.
            BundleInfo sBoxBundle = BundleInfoListSBox.Find(t => t.Name.Equals(webBundleName));
            if (sBoxBundle != null)//沙盒清单中Bundle条目存在
            {
                //如果相等就需要寻找Streaming或者沙盒下对应的Bundle名是否存在
                if (sBoxBundle.MD5.Equals(webBundleMD5))
                {
                    BundleInfo resBundle = BundleInfoListRes.Find(t => t.Name.Equals(webBundleName));
                    if (resBundle != null)//Resource文件夹下的清单存在相应Bundle
                    {
                        //如果Resources文件夹下的Bundle资源条目MD5值也相同，从Streaming中Load
                        if (resBundle.MD5.Equals(webBundleMD5))
                        {
                            BundleIsLoadFromStreamingDic.Add(webBundleName, true);
                            notUsedBundleNamesList.Add(webBundleName);
                        }
                        else//如果Resources文件夹下的Bundle资源条目MD5值不相同,检查沙盒中该Bundle资源是否存在，存在则从沙盒中Load，不存在则从Web下载
                        {
                            // Checks the sandbox path, built from the lowercased name plus
                            // ".assetbundle"; both outcomes mark the bundle as a sandbox load, and
                            // only a missing file adds it to the download queue.
                            bool isExistInSBox = CheckIsBundleFileExist(false, webBundleName);
                            if (isExistInSBox)
                            {
                                BundleIsLoadFromStreamingDic.Add(webBundleName, false);
                            }
                            else
                            {
                                BundleIsLoadFromStreamingDic.Add(webBundleName, false);
                                AddNeedDownloadBundleToList(webBundleName);
                            }
                        }
                    }
                    else//Resource文件夹下该Bundle清单不存在
                    {
                        //检查沙盒中该Bundle资源是否存在，存在则从沙盒中Load，不存在则从Web下载
                        bool isExistInSBox = CheckIsBundleFileExist(false, webBundleName);
                        if (isExistInSBox)
                        {
                            BundleIsLoadFromStreamingDic.Add(webBundleName, false);
                        }
                        else
                        {
                            BundleIsLoadFromStreamingDic.Add(webBundleName, false);
                            AddNeedDownloadBundleToList(webBundleName);
                        }
                    }

                }
                else//如果MD5不相等，检查Resources清单是否存在对应的Bundle名称
                {
                    // The sandbox copy is out of date, so the decision depends only on the shipped
                    // manifest and on the download record.
                    CheckIsBundleResHas(webBundleName, webBundleMD5, ref notUsedBundleNamesList, ref allSBoxFilePaths2);
                }
            }
            else//沙盒下载过的Bundle清单中不存在该条时
            {
                CheckIsBundleResHas(webBundleName, webBundleMD5, ref notUsedBundleNamesList, ref allSBoxFilePaths2);
            }
        }

        //在沙盒文件夹中干掉所有不再需要的Bundle文件
        DeleteNotUsedBundleInSBox(ref notUsedBundleNamesList, ref allSBoxFilePaths2);

        notUsedBundleNamesList.Clear();
        notUsedBundleNamesList = null;
        allSBoxFilePaths2 = null;

        // The record is trusted only if every recorded bundle except the last one still exists as
        // a file; the last one is excluded because its download may have been cut off.
        bool isDelSBoxHasDownloadBundles = false;
        //检查已下载记录中的Bundle文件（最后一个除外）是否都还存在
        foreach (var pair in m_HasDownloadBundlesDic)
        {
            if (!pair.Key.Equals(this.m_HasDownloadBundleLastOne))
            {
                string hasDownLoadBundlePath = this.sBoxRootPath + pair.Key + BundleFinallyExtension;
                if (!File.Exists(hasDownLoadBundlePath))
                {
                    isDelSBoxHasDownloadBundles = true;
                    break;
                }
            }
        }

        // A broken record is thrown away together with every file it lists, so those bundles are
        // downloaded again; the queue itself is left as it is.
        if (isDelSBoxHasDownloadBundles)
        {
            string allHasDownloadUrl = this.sBoxRootPath + "HasDownloadBundles.Text";
            FileInfo allHasDownloadFile = new FileInfo(allHasDownloadUrl);
            if (allHasDownloadFile.Exists)
            {
                allHasDownloadFile.Delete();
            }

            //同时要删除掉已下载记录中的Bundle文件
            foreach (var pair in m_HasDownloadBundlesDic)
            {
                string hasDownLoadBundlePath = this.sBoxRootPath + pair.Key + BundleFinallyExtension;
                if (File.Exists(hasDownLoadBundlePath))
                {
                    File.Delete(hasDownLoadBundlePath);
                }
            }
            m_HasDownloadBundlesDic.Clear();
        }
        else
        {
            //检查已下载的Bundle是不是正在下载的Bundle名之一，根据情况添加或更新已下载的Bundle包信息
            for (int i = this.needLoadBundleInfoList.Count - 1; i >= 0; i--)
            {
                string bundleName = this.needLoadBundleInfoList[i].BundleName;
                // The record line is written before its download starts, so the last recorded
                // bundle may be a partial file; it is deleted and stays in the queue to be
                // downloaded again.
                if (bundleName.Equals(this.m_HasDownloadBundleLastOne))//最后一次下载可能中断，删除该Bundle文件和记录
                {
                    string hasDownBundlePath = this.sBoxRootPath + bundleName + BundleFinallyExtension;
                    FileInfo hasDownBundleLastOne = new FileInfo(hasDownBundlePath);
                    if (hasDownBundleLastOne.Exists)
                    {
                        hasDownBundleLastOne.Delete();
                    }
                    m_HasDownloadBundlesDic.Remove(bundleName);
                    continue;
                }

                if (m_HasDownloadBundlesDic.ContainsKey(bundleName))
                {
                    bool isFileExist = false;

                    string hasDownBundlePath = this.sBoxRootPath + bundleName + BundleFinallyExtension;
                    FileInfo hasDownBundle = new FileInfo(hasDownBundlePath);
                    isFileExist = hasDownBundle.Exists;

                    string newMD5 = BundleInfoDicWeb[bundleName].MD5;
                    // Same name and same MD5 as the web entry means this exact version is already
                    // on disk, so it is dropped from the queue; if the file is missing, it stays
                    // queued.
                    if (m_HasDownloadBundlesDic[bundleName].Equals(newMD5))//已下载过该Bundle包
                    {
                        if (isFileExist)//对应的文件存在
                        {
                            this.needLoadBundleInfoList.RemoveAt(i);//无需下载
                        }
                    }
                    else//下载过Bundle名相同，但MD5值不同，删除该Bundle已下载信息Name - MD5
                    {
                        // Recorded under an older MD5, so the stale file and record are removed
                        // and the bundle stays queued.
                        if (isFileExist)
                        {
                            hasDownBundle.Delete();
                        }

                        m_HasDownloadBundlesDic.Remove(bundleName);
                    }
                }
            }

            // Rewrites the record from the pruned dictionary; when the dictionary is empty, the
            // writer returns without touching the file.
            this.WriteHasDownloadBundlesText(ref this.m_HasDownloadBundlesDic);
        }

        m_CurLoadState = LoadBundleState.DealIsGotoDownloadBundles;
        m_IsLoading = false;

    }

    //该方法是为了存储成功从Web端下载的Bundle名以及Bundle的内容的MD5值
    private void WriteHasDownloadBundlesText(ref Dictionary<string, string> nameMD5Dic)
    {
        // An empty dictionary writes nothing, and any existing file is left unchanged.
        if (nameMD5Dic.Count <= 0)
        {
            return;
        }

        string hasDownlodPath = this.sBoxRootPath + "HasDownloadBundles.Text";
        //首先要检查沙盒中是否存在该文件，如果存在要删除
        if (File.Exists(hasDownlodPath))
        {
            File.Delete(hasDownlodPath);
        }

        FileInfo hasDownlodFileInfo = new FileInfo(hasDownlodPath);
        // One "name,MD5" line per entry, the format ReadHasDownloadBundlesToText splits on
        // MBundleItemSplitChar.
        using (StreamWriter sw = hasDownlodFileInfo.CreateText())
        {
            string content = string.Empty;
            foreach (var pair in nameMD5Dic)
            {
                //Bundle名,MD5值
                content = pair.Key + this.MBundleItemSplitChar + pair.Value;
                sw.WriteLine(content);
            }
        }

        hasDownlodFileInfo = null;
    }

    private bool CheckIsBundleFileExist(bool isCheckFromStreaming, string bundleName)
    {
        // With false the path is the sandbox file with the lowercased name; with true it is a path
        // inside the app package.
        string path = GetBundleFilePath(isCheckFromStreaming, bundleName);

        bool isExist = File.Exists(path);
        DebugHandler.Log((isExist ? "存在" : "不存在") + "文件:" + path);

        return isExist;
    }


    private void AddNeedDownloadBundleToList(string bundleName, bool isLoadFromStreaming = false)
    {
        // Each queued entry starts unloaded, and its change handler is UpdateBuildInfoFile;
        // m_LoadedCount is raised only in UpdateBuildInfoFile, and the DownLoadNewBundles state
        // moves on to the next entry only when that count goes up.
        LoadBundleType t = new LoadBundleType();
        t.BundleName = bundleName;
        t.IsLoadFromStreaming = isLoadFromStreaming;
        t.IsLoaded = false;
        t.onIsLoadValueChangeEvent = UpdateBuildInfoFile;
        this.needLoadBundleInfoList.Add(t);
    }



    /// <summary>
    /// 更新Bundle加载进度，并根据网络状态显示相应的下载提示
    /// </summary>
    private void DealIsGotoDownloadBundles()
    {
        //进度显示方面的设置：当前已经加载的bundle数量与总bundle的数量needLoadBundleInfoList.Count
        GetLoadingBundleProgress();

        ShowBundleUpdateTips();
    }

    private void ShowBundleUpdateTips()
    {
        // The total size is computed once and cached, so m_InitNeedLoadBundleBytes, the
        // denominator of the byte progress, is set by the first prompt and kept through retries.
        if (this.m_UpdateSizeStr == null)
        {
            string bundleUpdateSizeStr = GetBundleUpdateSize();
            m_UpdateSizeStr = bundleUpdateSizeStr;
        }

        // On Wi-Fi and on mobile data the dialog shows the update size with a different network
        // note and offers Update; when offline it offers a retry that re-enters this state.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)//如果是Wifi
        {
            string changedStr = GameSetting.ins.ThisUpdateSizeText[(int)CommonFunc.Instance.GetUsedLanguage()];
            string wifiStr = GameSetting.ins.IsWifiText[(int)CommonFunc.Instance.GetUsedLanguage()];
            string content = changedStr + m_UpdateSizeStr + ", " + wifiStr;
            string cancelStr = GameSetting.ins.CancelText[(int)CommonFunc.Instance.GetUsedLanguage()];
            string updateStr = GameSetting.ins.UpdateText[(int)CommonFunc.Instance.GetUsedLanguage()];
            LoadPanel.ins.ShowTips(cancelStr, updateStr, content, OnQuitGame, OnContinueDownloadBundles);

        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)//如果是手机网络
        {
            string changedStr = GameSetting.ins.ThisUpdateSizeText[(int)CommonFunc.Instance.GetUsedLanguage()];
            string noWifiStr = GameSetting.ins.IsNotWifiText[(int)CommonFunc.Instance.GetUsedLanguage()];
            string content = changedStr + m_UpdateSizeStr + ", " + noWifiStr;
            string cancelStr = GameSetting.ins.CancelText[(int)CommonFunc.Instance.GetUsedLanguage()];
            string updateStr = GameSetting.ins.UpdateText[(int)CommonFunc.Instance.GetUsedLanguage()];
            LoadPanel.ins.ShowTips(cancelStr, updateStr, content, OnQuitGame, OnContinueDownloadBundles);
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string cancelStr = GameSetting.ins.CancelText[(int)CommonFunc.Instance.GetUsedLanguage()];
            string tryAgainStr = GameSetting.ins.TryAgainText[(int)CommonFunc.Instance.GetUsedLanguage()];
            string contentStr = GameSetting.ins.DisConnectTipsText[(int)CommonFunc.Instance.GetUsedLanguage()];
            LoadPanel.ins.ShowTips(cancelStr, tryAgainStr, contentStr, OnQuitGame, OnContinueDealIsGotoDownloadBundles);
        }
    }

    private void OnContinueDealIsGotoDownloadBundles(GameObject obj)
    {
        LoadPanel.ins.SetTipsRootDisActive();

        // Re-entering DealIsGotoDownloadBundles shows the dialog again, with the network status
        // read fresh.
        m_CurLoadState = LoadBundleState.DealIsGotoDownloadBundles;
        m_IsLoading = false;
    }

    //点击取消按钮的回调
    private void OnQuitGame(GameObject obj)
    {
        // Cancel in any dialog of this flow quits the game.
        NFLMain.ins.QuitGame();
    }
    //点击更新按钮的回调
    private void OnContinueDownloadBundles(GameObject obj)
    {
        LoadPanel.ins.SetTipsRootDisActive();

        // Starts or resumes downloading at index m_LoadedCount, so entries that already finished
        // are not downloaded again.
        m_CurLoadState = LoadBundleState.DownLoadNewBundles;
        m_IsLoading = false;
    }


    private void Update()
    {
        if (m_IsBeginRun)
        {
            // Each case runs at most once per frame; cases that start coroutines or wait for
            // dialogs leave m_IsLoading true, so later frames wait until that code clears it.
            switch (m_CurLoadState)
            {
                case LoadBundleState.CheckSBoxBundleRootFolder:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;
                        // The download index is reset here so that a restarted flow begins with
                        // the first queued bundle.
                        this.m_LoadedCount = 0;

                        //检查沙盒NFL根文件夹是否存在
                        this.CheckSBoxBundleRootFolder();
                        DebugHandler.Log("步骤1已完成");

                        m_CurLoadState = LoadBundleState.CheckSBoxBuildInfoFile;
                        m_IsLoading = false;
                    }
                    break;
                case LoadBundleState.CheckSBoxBuildInfoFile:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;

                        //检查沙盒下根文件夹下的BuildInfo是否存在
                        this.CheckSBoxBuildInfoFile();
                        DebugHandler.Log("步骤2已完成");

                        m_CurLoadState = LoadBundleState.GetWebNewVersionPath;
                        m_IsLoading = false;
                    }
                    break;
                case LoadBundleState.GetWebNewVersionPath:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;

                        //URL:[baseStr]渠道名/新资源版本号/
                        GetWebNewVersionPath();
                        DebugHandler.Log("步骤3已完成");

                        m_CurLoadState = LoadBundleState.CheckIsCanSkipConnectToCDN;
                        m_IsLoading = false;
                    }
                    break;
                case LoadBundleState.CheckIsCanSkipConnectToCDN:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;
                        // CheckIsCanSkipConnectToResourceCDN sets the next state itself:
                        // ReadBuildInfos through GoToSkip, or CopyWebBuildInfoToSBox.
                        CheckIsCanSkipConnectToResourceCDN();
                    }
                    break;
                case LoadBundleState.CopyWebBuildInfoToSBox:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;

                        //将Web端的Bundle资源清单BuildInfo文本文件中的内容读出来
                        StartCoroutine(CopyWebBuildInfoToSBox());
                        DebugHandler.Log("步骤4已完成");

                    }
                    break;
                case LoadBundleState.ReadBuildInfos:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;

                        //读取Web端Bundle资源清单和沙盒中已下载的和原始的Bundle资源清单
                        this.ReadBuildInfos();
                        // ReadBuildInfos sets the next state and clears the flag itself.
                        DebugHandler.Log("步骤5已完成");
                    }
                    break;
                case LoadBundleState.CompareAndGetNeedLoadBundleInfoList:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;

                        //将Web端Bundle资源清单，和沙盒中已下载Bundle资源清单中及从Resources文件夹下携带的原始Bundle资源清单中的Bundle资源进行一一的比较
                        this.CompareAndGetNeedLoadBundleInfoList();
                        DebugHandler.Log("步骤6已完成");

                    }
                    break;
                case LoadBundleState.DealIsGotoDownloadBundles:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;

                        // A non-empty queue needs the user's consent through a dialog; an empty
                        // one skips straight to loading the core assets.
                        if (needLoadBundleInfoList.Count > 0)
                        {
                            //首先检查needLoadBundleInfoList，如果有信息说明还有Bundle需要下载，那么就根据还未下载的Bundle信息提示相应的流量提示框
                            this.DealIsGotoDownloadBundles();
                            DebugHandler.Log("步骤7已完成");
                        }
                        else
                        {
                            //如果没有信息说明没有Bundle需要下载，那么直接进入下个流程－加载ImportantBundle
                            LoadPanel.ins.UpdateItemProgress(LoadItem.Bundle, 1, true);

                            m_CurLoadState = LoadBundleState.LoadImportant;
                            m_IsLoading = false;
                        }

                    }
                    break;
                case LoadBundleState.DownLoadNewBundles:
                    if (!m_IsLoading)
                    {
                        // One download at a time: LoadAssetBundle clears m_IsLoading after
                        // success, and UpdateBuildInfoFile moves to LoadImportant when the count
                        // reaches the queue length; if the index equals the count, nothing happens
                        // here.
                        if (m_LoadedCount < needLoadBundleInfoList.Count)
                        {
                            m_IsLoading = true;
                            StartCoroutine(LoadAssetBundle(needLoadBundleInfoList[m_LoadedCount]));
                        }
                    }
                    break;
                case LoadBundleState.LoadImportant:
                    if (!m_IsLoading)
                    {
                        m_IsLoading = true;
                        // LoadImportant never clears m_IsLoading, so it runs once and the state
                        // machine then stays idle.
                        StartCoroutine(LoadImportant());
                    }
                    break;
                default:
                    break;
            }
        }

    }

    private string GetBundleUpdateSize()
    {
        // Sums the Size field of each queued bundle from the web manifest; a missing entry or an
        // unparsable size is logged and adds nothing to the total.
        int bundleBytes = 0;
        for (int i = 0; i < this.needLoadBundleInfoList.Count; i++)
        {
            if (this.BundleInfoDicWeb.ContainsKey(this.needLoadBundleInfoList[i].BundleName))
            {
                int tempValue = 0;
                bool isSuccess = int.TryParse(BundleInfoDicWeb[this.needLoadBundleInfoList[i].BundleName].Size, out tempValue);
                if (isSuccess)
                {
                    bundleBytes += tempValue;
                }
                else
                {
                    Debug.LogError("错误:BundleInfoDicWeb中" + this.needLoadBundleInfoList[i].BundleName + "这项的Bundle size 转换成int出错");
                }
            }
            else
            {
                Debug.LogError("错误:BundleInfoDicWeb中没有" + this.needLoadBundleInfoList[i].BundleName + "这项");
            }

        }
        this.m_InitNeedLoadBundleBytes = bundleBytes;

        return GetFileSizeStr(bundleBytes);
    }

    private string GetFileSizeStr(int fileBytes)
    {
        string sizeStr = string.Empty;
        // Rounds up to whole KB and switches to MB from 1024 KB. For 1,500,000 bytes:
        // ceil(1464.84) = 1465 KB, then 1465 / 1024 = 1.43, giving "1.43M"; 500 bytes gives "1K",
        // and 0 gives "0K".
        int v = Mathf.CeilToInt(fileBytes / 1024.0f);
        if (v < 1024)
        {
            sizeStr = v + "K";
        }
        else
        {
            sizeStr = (v / 1024.0f).ToString("F2") + "M";
        }

        return sizeStr;
    }


    //读取的那些Bundle资源要么来自streaming文件夹中直接Copy到沙盒的NFL文件夹，要么直接从Web端下载Bundle资源更新到沙盒的NFL文件夹中，均拷贝到／更新到沙盒的NFL中
    IEnumerator LoadAssetBundle(LoadBundleType loadBundleType)//异步加载AB
    {
        // The name,MD5 line is appended before any byte is fetched, which is why the next run
        // treats the last recorded name as a possibly partial download. On false, the coroutine
        // ends without downloading.
        if (!this.UpdateHasDownloadBundlesToText(loadBundleType.BundleName))
        {
            yield break;
        }

        LoadPanel.ins.SetBundleLoadActive(true);
        // Updates the byte progress before the download starts, using the bytes counted so far.
        this.UpdateShowBundleLoadedProgress();

        string FromPath = null;
        //取得Bundle的路径来读取ab
        if (loadBundleType.IsLoadFromStreaming)
        {
            // Streaming source is a jar URL into the installed Android package; the download queue
            // only ever adds entries with IsLoadFromStreaming false, so this branch runs only for
            // entries queued that way.
            FromPath = "jar:file://" + Application.dataPath + "!/assets/Android/" + loadBundleType.BundleName + BundleFinallyExtension;
        }
        else
        {
            // Remote source, for example version folder + "Android/" + name + ".assetbundle";
            // GetBuildTargetName always supplies "Android/".
            FromPath = this.newVersionFolderUrl + GetBuildTargetName() + loadBundleType.BundleName + BundleFinallyExtension;
        }

        if (FromPath.Contains(" "))
        {
            // Spaces are URL-escaped as %20 so a name that contains a space still forms a valid
            // request.
            FromPath = FromPath.Replace(" ", "%20");
        }

        // Destination keeps the name's original case, while GetBundleLoadPath later lowercases the
        // name; the two match when manifest names are already lowercase.
        string ToPath = this.sBoxRootPath + loadBundleType.BundleName + BundleFinallyExtension; ;

        using (WWW w = new WWW(FromPath))
        {
            DebugHandler.Log("FromPath: " + FromPath);

            //为了解决从Web端加载的loadproghress无法增长最终导致无法进行下个数量的Bundle加载
            //设立一个判断方法，当一个Bundle加载超时后，马上将其抛弃，并提示重试
            float lastProgress = w.progress;
            bool isDelayTimeBegin = false;
            float beginDalayTime = 0;
            bool isConnectOutOfTime = false;

            // Same stall rule as the manifest fetch: more than ConnectWebMaxTime seconds with
            // progress moving less than 0.005 per frame ends the attempt with a retry dialog.
            while (!w.isDone && !isConnectOutOfTime)
            {
                if (Mathf.Abs(w.progress - lastProgress) < 0.005f)
                {
                    if (!isDelayTimeBegin)
                    {
                        isDelayTimeBegin = true;
                        beginDalayTime = Time.realtimeSinceStartup;
                    }
                    else
                    {
                        float hasWaitedTime = Time.realtimeSinceStartup - beginDalayTime;
                        if (hasWaitedTime > GameSetting.ins.ConnectWebMaxTime)
                        {
                            isConnectOutOfTime = true;
                            Debug.LogError("下载超时");

                            string cancelStr = GameSetting.ins.CancelText[(int)CommonFunc.Instance.GetUsedLanguage()];
                            string tryAgainStr = GameSetting.ins.TryAgainText[(int)CommonFunc.Instance.GetUsedLanguage()];
                            string contentStr = GameSetting.ins.DisConnectTipsText[(int)CommonFunc.Instance.GetUsedLanguage()];
                            // Retry goes through OnContinueDownLoad, which shows the update dialog
                            // again; accepting it retries the same index.
                            LoadPanel.ins.ShowTips(cancelStr, tryAgainStr, contentStr, OnQuitGame, OnContinueDownLoad);

                            w.Dispose();
                            yield break;
                        }
                    }
                }
                else
                {
                    isDelayTimeBegin = false;
                }

                lastProgress = w.progress;

                yield return new WaitForEndOfFrame();
            }

            if (!isConnectOutOfTime && w.isDone)
            {
                // On error nothing is written, m_IsLoading stays set, and the flow waits for the
                // dialog.
                if (w.error != null)
                {
                    //有错误时
                    Debug.LogError(w.error + ": " + FromPath);

                    string cancelStr = GameSetting.ins.CancelText[(int)CommonFunc.Instance.GetUsedLanguage()];
                    string tryAgainStr = GameSetting.ins.TryAgainText[(int)CommonFunc.Instance.GetUsedLanguage()];
                    string contentStr = GameSetting.ins.DisConnectTipsText[(int)CommonFunc.Instance.GetUsedLanguage()];
                    LoadPanel.ins.ShowTips(cancelStr, tryAgainStr, contentStr, OnQuitGame, OnContinueDownLoad);
                }
                else
                {
                    //没有错误时，下载完成
                    byte[] bundle = w.bytes;

                    int length = bundle.Length;
                    // Any older file is deleted first, then the full downloaded byte array is
                    // written in one call.
                    FileInfo toBundlefile = new FileInfo(ToPath);
                    if (toBundlefile.Exists)
                    {
                        toBundlefile.Delete();
                    }
                    Stream sw = toBundlefile.Create();
                    sw.Write(bundle, 0, length);
                    sw.Close();
                    sw.Dispose();
                    toBundlefile = null;
                    sw = null;

                    // Waits one frame after writing before marking the bundle done.
                    yield return null;

                    if (loadBundleType != null)
                    {
                        string finalTip = string.Empty;
                        if (loadBundleType.IsLoadFromStreaming)
                        {
                            finalTip = "需要从StreaingAsset文件夹下Copy的Bundle资源：" + loadBundleType.BundleName + "已经成功复制到沙盒的NFL文件夹中！";
                            DebugHandler.Log(finalTip);
                        }
                        else
                        {
                            finalTip = "需要从Web端加载的Bundle资源：" + loadBundleType.BundleName + "已经成功下载到沙盒的NFL文件夹中！";
                            DebugHandler.Log(finalTip);
                        }

                        // Marks the entry done; the DownLoadNewBundles state advances through
                        // UpdateBuildInfoFile, which raises m_LoadedCount.
                        loadBundleType.IsLoaded = true;
                        //更新已下载的字节数的信息
                        try
                        {
                            // An entry missing from the web dictionary or a size that does not
                            // parse is only logged, and the bytes counter then stays behind the
                            // real amount.
                            this.m_HasLoadedBundelBytes += int.Parse(this.BundleInfoDicWeb[loadBundleType.BundleName].Size);
                        }
                        catch
                        {
                            Debug.LogError("错误:BundleInfoDicWeb中没有" + loadBundleType.BundleName + "这项,或其在文本中的Size转换成int出错!");
                        }

                        this.UpdateShowBundleLoadedProgress();

                        // Clearing the flag lets Update start the next queued bundle in the next
                        // frame.
                        m_IsLoading = false;
                    }
                }
            }
        }

    }

    private void UpdateShowBundleLoadedProgress()
    {
        // For 300,000 of 1,200,000 bytes the text is "293K/1.14M", the ratio is 0.25, and the
        // percentage is "25.00%". With a zero total the float division gives NaN or infinity, not
        // an exception.
        string bundleProgress = GetFileSizeStr(this.m_HasLoadedBundelBytes) + "/" + this.m_UpdateSizeStr;
        float progressValue = (float)this.m_HasLoadedBundelBytes / (float)this.m_InitNeedLoadBundleBytes;
        float value = progressValue * 100;
        string progressValueStr = value.ToString("F2") + "%";
        LoadPanel.ins.UpdateBundleLoadProgress(progressValue, progressValueStr, bundleProgress);
    }

    private bool UpdateHasDownloadBundlesToText(string bundleName)
    {
        // Already recorded names return true without writing again, so a retry adds no duplicate
        // line.
        if (this.m_HasDownloadBundlesDic.ContainsKey(bundleName))
        {
            return true;
        }

        // Without a web entry there is no MD5 to record, so the download is refused.
        if (!BundleInfoDicWeb.ContainsKey(bundleName))
        {
            Debug.LogError("错误:BundleInfoDicWeb中没有" + bundleName + "这项");
            return false;
        }
        string hasDownlodPath = this.sBoxRootPath + "HasDownloadBundles.Text";
        FileInfo hasDownlodFileInfo = new FileInfo(hasDownlodPath);
        // AppendText creates the file if it does not exist, so the first recorded download also
        // creates the record.
        using (StreamWriter sw = hasDownlodFileInfo.AppendText())
        {
            string content = string.Empty;
            //Bundle名,MD5值
            content = bundleName + this.MBundleItemSplitChar + BundleInfoDicWeb[bundleName].MD5;
            sw.WriteLine(content);
        }

        hasDownlodFileInfo = null;

        // The in-memory record is kept in step with the file, so a retry in the same run finds the
        // name and skips writing.
        this.m_HasDownloadBundlesDic.Add(bundleName, BundleInfoDicWeb[bundleName].MD5);

        return true;
    }

    private void ReadHasDownloadBundlesToText()
    {
        // Starts from an empty dictionary; m_HasDownloadBundleLastOne keeps its earlier value when
        // no file exists.
        this.m_HasDownloadBundlesDic.Clear();
        string hasDownlodPath = this.sBoxRootPath + "HasDownloadBundles.Text";
        FileInfo hasDownlodFileInfo = new FileInfo(hasDownlodPath);
        if (hasDownlodFileInfo.Exists)
        {
            bool isError = false;
            using (StreamReader sr = hasDownlodFileInfo.OpenText())
            {
                string line = string.Empty;
                while ((line = sr.ReadLine()) != null)
                {
                    if (!line.Equals(string.Empty))
                    {
                        try
                        {
                            string[] strArray = line.Split(this.MBundleItemSplitChar);
                            // Set on every parsed line, so after the loop it names the bundle on
                            // the last line, the one most likely to be partial.
                            this.m_HasDownloadBundleLastOne = strArray[0];
                            if (this.m_HasDownloadBundlesDic.ContainsKey(strArray[0]))
                            {
                                Debug.LogError("错误:HasDownloadBundles.Text中有重复项" + strArray[0] + ",抛出异常");
                            }
                            // A duplicate name makes Add throw and a line without a comma makes
                            // strArray[1] throw; both end up in the catch, which treats the whole
                            // file as corrupt.
                            this.m_HasDownloadBundlesDic.Add(strArray[0], strArray[1]);
                        }
                        catch
                        {
                            isError = true;
                            break;
                        }
                    }
                }
            }

            if (isError)
            {
                // A corrupt record is deleted and forgotten completely, so every bundle is judged
                // only by the manifests and the files present.
                File.Delete(hasDownlodPath);
                this.m_HasDownloadBundlesDic.Clear();
                this.m_HasDownloadBundleLastOne = string.Empty;
            }
            else
            {
                DebugHandler.Log("HasDownloadBundleLastOne: " + this.m_HasDownloadBundleLastOne);
            }
        }
    }

    private void OnContinueDownLoad(GameObject obj)
    {
        DealIsGotoDownloadBundles();
    }

    /// <summary>
    /// 获取平台，目前统一用Android
    /// </summary>
    private static string GetBuildTargetName()
    {
        // Always "Android/", with a trailing slash so it can be placed between the version folder
        // URL and the bundle file name.
        string buildTarget = string.Empty;
        buildTarget = "Android/";
        return buildTarget;
    }


    //情况1：从路径中只读取Bundle清单的版本总号，不将所有的Bundle信息读取到列表中，
    //情况2：从路径中读取Bundle的版本号和Bundle信息读取到列表中
    /// <summary>
    /// 读取资源版本信息
    /// </summary>
    public void ReadBuildInfoFromPath(string path, ref List<BundleInfo> bundleInfoList, ref string bundleVersion, bool isOnlyReadBundleVersion)
    {
        if (!isOnlyReadBundleVersion)
        {
            bundleInfoList.Clear();
        }


        StreamReader sr = null;
        try
        {
            sr = File.OpenText(path);
        }
        catch (System.Exception)
        {
            // If the file cannot be opened, the list (already cleared when fully parsing) and the
            // version are left as they are.
            Debug.LogError("未找到BundleInfo文件，路径:" + path);
            return;
        }

        string content;
        List<string> contentLineStrList = new List<string>();
        while ((content = sr.ReadLine()) != null)
        {
            if (!content.Equals(string.Empty))
            {
                contentLineStrList.Add(content);
            }
        }

        sr.Close();
        sr.Dispose();

        // A file with fewer than three non-empty lines has no entries and is deleted, leaving the
        // version unchanged; a missing or empty sandbox manifest therefore produces an empty list.
        if (contentLineStrList.Count < 3)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        else
        {
            //获得Bundle资源清单版本号
            bundleVersion = contentLineStrList[0];
            DebugHandler.Log("5.读取解析路径：" + path + "的Bundle版本号成功");

            if (!isOnlyReadBundleVersion)
            {
                //获得Bundle资源清单中每一行的信息字段，一共分为5部分：BundleName, IsAllInOne, Hash, Dependencies, Size
                //Bundle名字,是否全部都放在一个Bundle中,该Bundle的MD5值,该Bundle依赖的Bundle所形成的字符串:Bundle1+Bundle2+Bundle3...,该Bundle的字节大小
                for (int i = 2; i < contentLineStrList.Count; i++)
                {
                    // The file path is passed so that a line that fails to parse can delete this
                    // file.
                    AddBundleInfoToList(contentLineStrList[i], ref bundleInfoList, path);
                }

                DebugHandler.Log("5.读取解析路径：" + path + "的BuildInfo/BuildInfoWebCopy文件内容成功");
            }

        }

        contentLineStrList.Clear();
        contentLineStrList = null;
    }

    /// <summary>
    /// 从Resource文件夹下读取BuildInfo.txt文件并解析内容
    /// </summary>
    public void ReadBuildInfoFromRes(ref List<BundleInfo> bundleInfoList, ref string bundleVersion, bool isOnlyReadBundleVersion)
    {
        if (!isOnlyReadBundleVersion)
        {
            bundleInfoList.Clear();
        }

        //加载RES目录下的BuildInfo文本
        TextAsset builds = Resources.Load("BuildInfo") as TextAsset;
        // Loads the shipped manifest directly; if the asset is missing, builds is null and reading
        // text throws.
        string content = builds.text;

        //先抹去"\r"内容：因为 \r 是回车，回车执行返回上一行的开始，之后如果再打印信息，就会覆盖前面的内容。
        content = content.Replace("\r", string.Empty);
        //根据\n把文本分段Bundle信息
        string[] lines = content.Split(new char[] { '\n' });
        //获得Bundle资源清单版本号
        bundleVersion = lines[0];
        DebugHandler.Log("5.读取解析Resources文件夹下的Bundle版本号成功！");


        if (!isOnlyReadBundleVersion)
        {
            //获得Bundle资源清单中每一行的信息字段，一共分为5部分：BundleName, IsAllInOne, Hash, Dependencies, Size
            //Bundle名字,是否全部都放在一个Bundle中,该Bundle的MD5值,该Bundle依赖的Bundle所形成的字符串:Bundle1+Bundle2+Bundle3...,该Bundle的字节大小
            for (int i = 2; i < lines.Length; i++)
            {
                if (!lines[i].Equals(string.Empty))
                {
                    // An empty path means a failed line cannot delete a file, since the source is
                    // a Resources asset.
                    AddBundleInfoToList(lines[i], ref bundleInfoList, string.Empty);
                }
            }

            DebugHandler.Log("5.读取解析Resources文件夹下的BuildInfo文件内容成功！");
        }

        builds = null;
        content = null;
        lines = null;

    }

    /// <summary>
    /// 将某一条Bundle文本信息解析并添加到Bundle信息列表中
    /// </summary>
    private void AddBundleInfoToList(string line, ref List<BundleInfo> bundleInfoList, string path)
    {
        if (line.Equals(string.Empty))
        {
            return;
        }
        // Fields are name, all-in-one flag ("1" means true), MD5, dependencies and size.
        // "ui,1,abc,common+fonts,2048" gives Name "ui", IsAllInOne true, MD5 "abc", dependencies
        // [common, fonts] and Size "2048"; Size stays a string and is parsed when sizes are
        // summed.
        string[] values = line.Split(this.MBundleItemSplitChar);
        //为了解决BuildInfo文本内容可能发生格式错误的问题
        BundleInfo info = new BundleInfo();
        try
        {
            info.Name = values[0];
            info.IsAllInOne = values[1].Equals("1");
            info.MD5 = values[2];
            info.Size = values[4];

        }
        catch
        {
            // When a field is missing and the source file exists, that file is deleted and the
            // entry is dropped; the rest of the lines in the caller's loop are still parsed.
            if (!path.Equals(string.Empty))
            {
                FileInfo corruptFile = new FileInfo(path);
                if (corruptFile.Exists)
                {
                    corruptFile.Delete();
                    return;
                }
            }
        }

        //依赖项为空时直接清空依赖列表
        if (string.IsNullOrEmpty(values[3]))
        {
            info.Dependencies.Clear();
        }
        else
        {
            string[] denpTemp = values[3].Split(this.MBundleDpsSplitChar);
            if (denpTemp.Length <= 0)
            {
                info.Dependencies.Clear();
            }
            else
            {
                for (int i = 0; i < denpTemp.Length; i++)
                {
                    // Empty pieces, such as the one from "common++fonts", are skipped, so only
                    // real names are added.
                    if (!string.IsNullOrEmpty(denpTemp[i]))
                    {
                        info.Dependencies.Add(denpTemp[i]);
                    }
                }
            }
            denpTemp = null;
        }

        bundleInfoList.Add(info);

        values = null;
        info = null;
    }

    public void UpdateBuildInfoFile()
    {
        // Called once per finished download through the queued entry's change handler; the count
        // is also the index of the next bundle that Update downloads.
        this.m_LoadedCount += 1;
        GetLoadingBundleProgress();

        // When the last queued bundle is done, the web copy becomes the sandbox manifest, so the
        // next run compares against what is now on disk.
        if (this.m_LoadedCount == this.needLoadBundleInfoList.Count)
        {
            string sBoxBuildInfoUrl = this.sBoxRootPath + "BuildInfo.txt";
            string copyBuildInfoUrl = this.sBoxRootPath + "BuildInfoWebCopy.txt";
            FileInfo sBoxBuildInfoFile = new FileInfo(sBoxBuildInfoUrl);
            FileInfo copyBuildInfoFile = new FileInfo(copyBuildInfoUrl);
            // The old BuildInfo.txt must be deleted first, because FileInfo.MoveTo throws when the
            // destination already exists.
            if (sBoxBuildInfoFile.Exists)
            {
                sBoxBuildInfoFile.Delete();
            }
            if (copyBuildInfoFile.Exists)
            {
                copyBuildInfoFile.MoveTo(sBoxBuildInfoUrl);
            }

            DebugHandler.Log("在沙盒文件中的Bundle资源与服务端同步后，对沙盒文件中的BuildInfo文件进行更新维护成功！");

            //下载完成后需要处理的一些事情
            DealAtLoadBundlesEnd();

            //真正的加载
            m_CurLoadState = LoadBundleState.LoadImportant;
            // LoadImportant will run on the next Update, because the flag is cleared here.
            m_IsLoading = false;
        }
    }

    private void DealAtLoadBundlesEnd()
    {
        // Final pruning: any ".assetbundle" file in the folder whose name is not in the web
        // manifest is deleted; the extension and name checks are case-sensitive.
        string[] allSBoxFilePaths = Directory.GetFiles(this.sBoxRootPath, "*.*", SearchOption.AllDirectories);//搜索根路径下所有存在的文件
        for (int i = 0; i < allSBoxFilePaths.Length; i++)
        {
            var file = new FileInfo(allSBoxFilePaths[i]);
            if (file != null && file.Exists && file.Extension.Equals(BundleFinallyExtension))
            {
                string findBundleName = Path.GetFileNameWithoutExtension(allSBoxFilePaths[i]);

                BundleInfo findObj = BundleInfoListWeb.Find(t => t.Name.Equals(findBundleName));
                if (findObj == null)//在沙盒根文件夹中干掉所有未在Web端清单中出现过的Bundle文件
                {
                    file.Delete();
                }
            }

            file = null;
        }
    }

    private void GetLoadingBundleProgress()
    {
        if (needLoadBundleInfoList.Count != 0)
        {
            float v = 0;
            // With 2 of 5 queued bundles done, v is 0.4 and the item is not marked complete; at 5
            // of 5 it is marked complete and the all-done event fires.
            v = (float)this.m_LoadedCount / (float)this.needLoadBundleInfoList.Count;
            LoadPanel.ins.UpdateItemProgress(LoadItem.Bundle, v, this.m_LoadedCount == this.needLoadBundleInfoList.Count);

            if (this.m_LoadedCount == this.needLoadBundleInfoList.Count)
            {
                DebugHandler.Log("加载项四:所有需要从Web下载的Bundle已下载完成");
            }

            if (this.m_LoadedCount < this.needLoadBundleInfoList.Count)
            {
                if (currentBundleLoadingSuccessEvent != null)
                {
                    currentBundleLoadingSuccessEvent.Invoke();
                }
            }
            else if (this.m_LoadedCount == this.needLoadBundleInfoList.Count)
            {
                if (allNeedBundlesLoadingSuccessEvent != null)
                {
                    allNeedBundlesLoadingSuccessEvent.Invoke();
                }
            }
        }
        else
        {
            // With nothing queued, the bundle item is marked complete and the all-done event is
            // raised directly.
            LoadPanel.ins.UpdateItemProgress(LoadItem.Bundle, 1, true);
            DebugHandler.Log("加载项四已完成");
            if (allNeedBundlesLoadingSuccessEvent != null)
            {
                allNeedBundlesLoadingSuccessEvent.Invoke();
            }
        }
    }

    /// <summary>
    /// 加载ab对象
    /// </summary>
    /// <param name="loadType">加载文件夹种类</param>
    /// <param name="objectName">具体加载的文件名（不加后缀）</param>
    public object LoadObject(LoadAssetType loadType, string objectName, bool isAutoUnload = false)
    {

        // Synchronous entry point; isAutoUnload is passed on unchanged.
        return _loadObject(loadType, objectName, isAutoUnload);
    }

    //倘若对应的资源Bundle名存在，则加载该Bundle中的资源，
    //否则加载该资源类型名对应的Bundle，显示指定名称的资源
    private object _loadObject(LoadAssetType loadType, string objectName, bool isAutoUnload = false)
    {
        if (string.IsNullOrEmpty(objectName))
        {
            return null;
        }

        string loadTypeStr = loadType.ToString().ToLower();

        objectName = objectName.ToLower();
        // Looks up the lowercased asset name as a bundle name first, otherwise uses the lowercased
        // enum name. For LoadAssetType.logic and "DataPath" the bundle is "datapath" if the web
        // manifest lists one, otherwise "logic".
        string bundleName = this.BundleInfoDicWeb.ContainsKey(objectName) ? objectName : loadTypeStr;

        UnityEngine.Object o = null;
        AssetBundle loadedBundle = null;

        if (!this.m_LoadedBundleDic.ContainsKey(bundleName))
        {
            loadedBundle = LoadABundle(bundleName);
        }
        else
        {
            loadedBundle = m_LoadedBundleDic[bundleName];
        }

        if (loadedBundle != null)
        {
            // For the objects type the prefab is instantiated and the new instance is returned
            // with zero local rotation, unit scale and active state; other types return the loaded
            // asset itself.
            o = loadedBundle.LoadAsset(objectName);
            if (loadType == LoadAssetType.objects)
            {
                GameObject go = Instantiate(o as GameObject);
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                o = null;
                return go;
            }

            return o;
        }
        else
        {
            DebugHandler.LogError("错误:未能Load名为" + objectName + "的Bundle对象");
            return null;
        }
    }

    private void UnloadBundles()
    {
    }

    /// <summary>
    //这里的Bundle名来自Web端Bundle资源文本清单信息 BuildInfo.txt，首先加载其依赖，再加载该Bundle
    /// </summary>
    private AssetBundle LoadABundle(string bundleName)
    {
        // Only names from the web manifest can be loaded, since their dependency lists and load
        // sources come from it.
        if (!this.BundleInfoDicWeb.ContainsKey(bundleName))
        {
            Debug.LogError("Can't Load bundle! name: " + bundleName);
            return null;
        }

        if (this.BundleInfoDicWeb[bundleName].Dependencies.Count > 0)
        {
            // Dependencies are loaded recursively before the bundle itself, so the bundle's own
            // load comes after theirs.
            for (int i = 0; i < this.BundleInfoDicWeb[bundleName].Dependencies.Count; i++)
            {
                if (!this.m_LoadedBundleDic.ContainsKey(bundleName))
                {
                    this.LoadABundle(BundleInfoDicWeb[bundleName].Dependencies[i]);
                }

            }
        }

        if (!this.m_LoadedBundleDic.ContainsKey(bundleName))
        {
            // The result is cached even when it is null, so later calls return the cached null
            // without loading again.
            AssetBundle bundle = this.LoadBundleFromFile(bundleName);
            this.m_LoadedBundleDic.Add(bundleName, bundle);
            return bundle;
        }

        return this.m_LoadedBundleDic[bundleName];

    }

    //不论这个Bundle是从streaming文件夹下读取的，还是从Web端下载到沙盒中的，都从文件Load到内存中
    private AssetBundle LoadBundleFromFile(string bundleName)
    {
        // A name not placed by the comparison step has no known source and yields null.
        if (!this.BundleIsLoadFromStreamingDic.ContainsKey(bundleName))
        {
            Debug.LogError("错误:finalBundleDic中没有" + bundleName + "这一项");
            return null;
        }
        string bundleLoadPath = GetBundleLoadPath(this.BundleIsLoadFromStreamingDic[bundleName], bundleName);
        // Loads the file from disk, then LoadBundleFromDecryption replaces it with the decrypted
        // bundle when encryption is enabled.
        AssetBundle bundle = AssetBundle.LoadFromFile(bundleLoadPath);
        AssetBundle decryptBundle = LoadBundleFromDecryption(bundle, bundleName);
        return decryptBundle;
    }

    private string GetBundleLoadPath(bool isLoadFromStreaming, string bundleName)
    {
        string path = string.Empty;
        if (isLoadFromStreaming)
        {
            // The streaming location is built from Application.dataPath and "!assets/Android", and
            // the name is lowercased in both branches.
            path = Application.dataPath + "!assets/Android";
            path = path + "/" + bundleName.ToLower() + "." + BundleExtention;
        }
        else
        {
            path = this.sBoxRootPath + bundleName.ToLower() + "." + BundleExtention;
        }


        return path;
    }

    private string GetBundleFilePath(bool isLoadFromStreaming, string bundleName)
    {
        string path = string.Empty;
        if (isLoadFromStreaming)
        {
            // Used only for existence checks; this streaming path keeps the name's original case,
            // while the sandbox path lowercases it.
            path = Application.dataPath + "!/assets/Android/" + bundleName + BundleFinallyExtension;
        }
        else
        {
            path = this.sBoxRootPath + bundleName.ToLower() + "." + BundleExtention;
        }

        return path;
    }

    private AssetBundle LoadBundleFromDecryption(AssetBundle bundle, string bundlename)
    {
        AssetBundle bundle2 = new AssetBundle();
        if (GameSetting.ins.BundleIsEncrypted)
        {
            // An encrypted file is a wrapper bundle holding a TextAsset named like the bundle; its
            // bytes, after Decryption, form the real bundle, which is loaded from memory once the
            // wrapper is unloaded.
            TextAsset ta = bundle.LoadAsset(bundlename) as TextAsset;
            byte[] data = ta.bytes;
            byte[] data1 = Decryption(data); //解密
            bundle.Unload(true);
            bundle = null;
            bundle2 = AssetBundle.LoadFromMemory(data1);

            data = null;
            data1 = null;
            ta = null;
        }
        else //直接读取Bundle
        {
            // Unencrypted bundles are returned as loaded from the file.
            bundle2 = bundle;
        }

        System.GC.Collect();

        return bundle2;
    }

    /// <summary>
    /// 协程方式加载ab对象：首先将对应AB包的依赖加载起来，再加载对应的AB包
    /// </summary>
    public IEnumerator LoadObject_Coroutine(BundleObject bundleObj, LoadAssetType loadType, string objectName, bool isAutoUnload = false)//协程
    {
        // The caller passes a BundleObject and reads its obj field after yielding on this
        // coroutine.
        yield return StartCoroutine(_loadObject_Coroutine(bundleObj, loadType, objectName, isAutoUnload));
    }


    //若对应的资源Bundle名存在，则加载该Bundle中的资源，
    //否则加载该资源类型名对应的Bundle，显示指定名称的资源
    private IEnumerator _loadObject_Coroutine(BundleObject outObj, LoadAssetType loadType, string objectName, bool isAutoUnload = false)
    {
        if (string.IsNullOrEmpty(objectName))
        {
            // This only reassigns the local parameter, so the caller's holder keeps whatever obj
            // it had before.
            outObj = null;
            yield break;
        }

        string loadTypeStr = loadType.ToString().ToLower();
        objectName = objectName.ToLower();
        string bundleName = this.BundleInfoDicWeb.ContainsKey(objectName) ? objectName : loadTypeStr;

        AssetBundle loadedBundle = null;
        if (!this.m_LoadedBundleDic.ContainsKey(bundleName))
        {
            // LoadABundle_Coroutine stores a null placeholder first; if another request is still
            // loading the same bundle, this read can return that placeholder, and the error below
            // is logged.
            yield return StartCoroutine(LoadABundle_Coroutine(bundleName));
            if (this.m_LoadedBundleDic.ContainsKey(bundleName))
            {
                loadedBundle = m_LoadedBundleDic[bundleName];
            }

            if (loadedBundle == null)
            {
                Debug.LogError("错误:从缓存加载" + bundleName + "失败");
            }
        }
        else
        {
            loadedBundle = m_LoadedBundleDic[bundleName];
        }

        if (loadedBundle != null)
        {
            if (loadType == LoadAssetType.objects)
            {
                // The prefab is loaded asynchronously, then instantiated with zero rotation, unit
                // scale and active state, matching the synchronous path.
                AssetBundleRequest objRequest = loadedBundle.LoadAssetAsync<GameObject>(objectName);
                yield return objRequest;
                GameObject objPrefab = objRequest.asset as GameObject;
                GameObject returnObj = Instantiate(objPrefab) as GameObject;
                returnObj.transform.localEulerAngles = Vector3.zero;
                returnObj.transform.localScale = Vector3.one;
                returnObj.SetActive(true);
                objPrefab = null;
                outObj.obj = returnObj;

            }
            else
            {
                AssetBundleRequest objRequest = loadedBundle.LoadAssetAsync(objectName);
                yield return objRequest;
                outObj.obj = objRequest.asset;
            }
        }
    }


    IEnumerator LoadABundle_Coroutine(string bundleName)
    {
        // Each dependency is awaited one after another before the bundle itself.
        if (this.BundleInfoDicWeb[bundleName].Dependencies.Count > 0)
        {
            for (int i = 0; i < this.BundleInfoDicWeb[bundleName].Dependencies.Count; i++)
            {
                if (!this.m_LoadedBundleDic.ContainsKey(bundleName))
                {
                    yield return StartCoroutine(LoadABundle_Coroutine(BundleInfoDicWeb[bundleName].Dependencies[i]));
                }
            }
        }

        AssetBundleClass loadedBundle = new AssetBundleClass();

        if (!this.m_LoadedBundleDic.ContainsKey(bundleName))
        {
            // The null placeholder marks the bundle as in progress, so requests that arrive during
            // the async load do not start a second load of the same bundle.
            m_LoadedBundleDic.Add(bundleName, null);
            yield return StartCoroutine(LoadBundleFromFile_Coroutine(bundleName, loadedBundle));
        }

    }


    IEnumerator LoadBundleFromFile_Coroutine(string bundleName, AssetBundleClass loadedBundle)
    {
        // Checks the web dictionary, but the source flag is then read from
        // BundleIsLoadFromStreamingDic by indexer, which throws if the comparison step did not add
        // this name.
        if (!this.BundleInfoDicWeb.ContainsKey(bundleName))
        {
            Debug.LogError("错误:finalBundleDic中没有" + bundleName + "这一项");
            yield break;
        }
        string path = GetBundleLoadPath(this.BundleIsLoadFromStreamingDic[bundleName], bundleName);
        AssetBundleCreateRequest fileRequest = AssetBundle.LoadFromFileAsync(path);
        yield return fileRequest;
        yield return StartCoroutine(LoadBundleFromDecryption_Coroutine(fileRequest.assetBundle, bundleName, loadedBundle));
    }

    IEnumerator LoadBundleFromDecryption_Coroutine(AssetBundle bundle, string bundleName, AssetBundleClass loadedBundle)
    {
        if (GameSetting.ins.BundleIsEncrypted)
        {
            // Same wrapper scheme as LoadBundleFromDecryption, done with the asynchronous memory
            // load.
            TextAsset ta = (bundle.LoadAsset(bundleName) as TextAsset);
            byte[] data = ta.bytes;
            byte[] data1 = Decryption(data); //解密
            bundle.Unload(true);
            AssetBundleCreateRequest memoryRequest = AssetBundle.LoadFromMemoryAsync(data1);
            yield return memoryRequest;
            loadedBundle.bundle = memoryRequest.assetBundle;
            data = null;
            data1 = null;

        }
        else //直接读取Bundle
        {
            loadedBundle.bundle = bundle;
        }

        System.GC.Collect();

        // Fills the placeholder reserved by LoadABundle_Coroutine, which completes the cache
        // entry.
        m_LoadedBundleDic[bundleName] = loadedBundle.bundle;
    }

    private byte[] Decryption(byte[] data)
    {
        // Decrypts in place and returns the same array; the key comes from
        // GameSetting.ins.BundlePw.
        packXor(data, data.Length, GameSetting.ins.BundlePw);
        return data;
    }

    void packXor(byte[] _data, int _len, string _pstr)
    {
        Int32 len = _len;
        Int32 n = 0;
        // Only the first min(length, BundleEncryptAmount) bytes are changed, and any bytes after
        // that stay as they are.
        len = GameSetting.ins.BundleEncryptAmount > len ? len : GameSetting.ins.BundleEncryptAmount;

        for (int i = 0; i < len; i++)
        {
            if (n >= _pstr.Length)
                n = 0;
            // Each byte is XORed with the next key character, wrapping around; with a 3-character
            // key, bytes 0 to 4 use key characters 0, 1, 2, 0, 1. Running it twice gives back the
            // input.
            _data[i] ^= (byte)_pstr[n++];
        }
    }


    private void Start()
    {
        // In test mode the core assets load at Start, without the manifest check, downloads or
        // progress UI.
        if (IsAsTest)
        {
            LoadImportantAsTest();
        }
    }

    public bool IsAsTest = false;
    private void LoadImportantAsTest()
    {
        // Same sequence as LoadImportant, minus the file cleanup, progress updates and unloading
        // of the cfg, data and logic bundles.
        CfgMgr.Instance.Init();

        Wars_Values.dataPath = (Wars_Values.ab_handler.LoadObject(LoadAssetType.logic, "DataPath") as GameObject).GetComponent<Wars_ResourcePath>();
        Wars_Values.p_data.p_unlockedShips = new bool[Wars_Values.dataPath.shipData.Length];
        Wars_Values.missionData = (Wars_Values.ab_handler.LoadObject(LoadAssetType.logic, "MissionData") as GameObject).GetComponent<Wars_MissionData>();

        Wars_Values.LoadTypesShipInfos();
        Wars_Values.LoadTypesGunInfos();
        runLoadImportant = true;

        Debug.Log("LoadImportant finished!");
    }

    private void CheckIsBundleResHas(string webBundleName, string webBundleMD5, ref List<string> notUsedBundleNamesList, ref string[] sBoxFilePaths)
    {
        BundleInfo resBundle = BundleInfoListRes.Find(t => t.Name.Equals(webBundleName));
        if (resBundle != null)
        {
            // The shipped copy matches the web MD5, so the package copy is used and any sandbox
            // file with this name is marked for deletion.
            if (resBundle.MD5.Equals(webBundleMD5))
            {
                //Resources清单中MD5相同，直接从Streaming中Load
                BundleIsLoadFromStreamingDic.Add(webBundleName, true);
                //沙盒中该Bundle文件不再需要
                notUsedBundleNamesList.Add(webBundleName);
            }
            else
            {
                // The bundle is queued for download. If the record already holds this MD5, the
                // sandbox file is kept so the later record pass can remove the entry from the
                // queue; otherwise the old file is marked for deletion.
                BundleIsLoadFromStreamingDic.Add(webBundleName, false);
                AddNeedDownloadBundleToList(webBundleName);

                if (m_HasDownloadBundlesDic.ContainsKey(webBundleName))
                {
                    string lastMD5 = m_HasDownloadBundlesDic[webBundleName];
                    if (lastMD5.Equals(webBundleMD5))
                    {
                        return;
                    }
                }

                notUsedBundleNamesList.Add(webBundleName);
            }
        }
        else
        {
            // Not shipped at all, so it is a sandbox load that follows the same keep-or-delete
            // rule based on the download record.
            BundleIsLoadFromStreamingDic.Add(webBundleName, false);
            AddNeedDownloadBundleToList(webBundleName);

            if (m_HasDownloadBundlesDic.ContainsKey(webBundleName))
            {
                string lastMD5 = m_HasDownloadBundlesDic[webBundleName];
                if (lastMD5.Equals(webBundleMD5))
                {
                    return;
                }
            }

            notUsedBundleNamesList.Add(webBundleName);
        }
    }

    private void DeleteNotUsedBundleInSBox(ref List<string> notUsedBundleNamesList, ref string[] sBoxFilePaths)
    {
        for (int i = 0; i < sBoxFilePaths.Length; i++)
        {
            FileInfo file = new FileInfo(sBoxFilePaths[i]);
            // Only files ending in ".assetbundle" are considered, and a file that no longer exists
            // since the snapshot is skipped.
            if (file != null && file.Exists && file.Extension.Equals(BundleFinallyExtension))
            {
                string bundleName = Path.GetFileNameWithoutExtension(sBoxFilePaths[i]);

                bool isHas = notUsedBundleNamesList.Contains(bundleName);
                if (isHas)//在沙盒根文件夹中干掉所有不再需要的Bundle文件
                {
                    file.Delete();
                }
            }

            file = null;
        }

    }
}
