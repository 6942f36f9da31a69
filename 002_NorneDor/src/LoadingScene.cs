/*
 * Runs the loading screen for a scene change. Awake keeps the panel across loads and picks a
 * random background. Start unloads previously loaded asset bundles, shows a random tip and starts
 * loading ChangeScenePanel.m_SceneName asynchronously. Activation is held back until a per-frame
 * counter reaches 100, and the counter also drives the progress bar. When EventClass.OnChangeScene
 * fires, the panel fades out and destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 在读取中的切场景
/// </summary>
public class LoadingScene : MonoBehaviour
{
    #region 公共变量
    /// <summary>
    /// 背景地址
    /// </summary>
    public string m_TextureAddr = string.Empty;

    /// <summary>
    /// 背景图的数量（只适用于文件夹里的命名为1，2，3...连续数字的图片）
    /// </summary>
    public int m_TextureCount = 3;

    /// <summary>
    /// 展示开始表现的alpha值
    /// </summary>
    public float m_ShowFromAlpha = 0.5f;

    /// <summary>
    /// 展示结束表现的alpha值
    /// </summary>
    public float m_ShowToAlpha = 1f;

    /// <summary>
    /// 展示的UI表现时间
    /// </summary>
    public float m_ShowChangeTime = 1f;

    /// <summary>
    /// 开始隐藏时的alpha
    /// </summary>
    public float m_HideFromAlpha = 1f;

    /// <summary>
    /// 隐藏结束的alpha值
    /// </summary>
    public float m_HideToAlpha = 0;

    /// <summary>
    /// 隐藏的UI表现时间
    /// </summary>
    public float m_HideChangeTime = 1.5f;

    #endregion

    #region 私有变量
    /// <summary>
    /// 背景板
    /// </summary>
    public RawImage m_BKImage;

    /// <summary>
    ///加载过的图片
    /// </summary>
    private Texture m_LoadedTexture;
    #endregion

    #region 进度条
    /// <summary>
    /// 读取进度条
    /// </summary>
    public Slider progressSlider;

    /// <summary>
    /// 提示条
    /// </summary>
    public Text promptText;

    /// <summary>
    /// 异步读取的信息
    /// </summary>
    AsyncOperation asyncObj;

    /// <summary>
    /// 进度值
    /// </summary>
    int loadingProgress;
    /// <summary>
    /// The setter also drives the slider, mapping 0–100 onto 0–1; for example, 50 sets the slider
    /// to 0.5.
    /// </summary>
    public int LoadingProgress
    {
        get { return loadingProgress; }
        set
        {
            loadingProgress = value;
            progressSlider.value = loadingProgress / 100f;
        }
    }
    #endregion

    #region 公共函数

    void Awake()
    {
        //保证这个panel一直存在
        DontDestroyOnLoad(gameObject);

        //加载背景图
        SetBKImage();
    }


    void Start()
    {
        //清除掉之前的缓存 用于界面切换
        ClearDirty();

        //设置提示语
        promptText.text = GetPromptText();

        //开始异步读取场景
        StartCoroutine(AsyncLoadTargetScene());

        // The handler removes itself on its first call, so the fade-out runs only once per panel.
        EventClass.OnChangeScene += OnChangeScene;
    }
    #endregion

    #region 场景初始化相关表现
    /// <summary>
    ///  随机给一个文字提示
    /// </summary>
    /// <returns></returns>
    private string GetPromptText()
    {
        string text = null;
        var cfgMgrIns = NorneDor.CfgMgr.Instance;
        System.Collections.Generic.Dictionary<int, NorneDor.WarsTipsCfg> cfgDic = cfgMgrIns.GetUniqueDic<NorneDor.WarsTipsCfg>(NorneDor.CfgType.WarsTips);
        // The integer Random.Range excludes its upper bound, so the key is drawn from 1..Count;
        // with 3 tips, that is 1, 2 or 3. This relies on the tip table being keyed by consecutive
        // numbers starting at 1.
        int rangeIndex = UnityEngine.Random.Range(1, cfgDic.Count + 1);
        NorneDor.WarsTipsCfg warsTipCfg = NorneDor.CfgMgr.Instance.GetFromUniqueDic<NorneDor.WarsTipsCfg>(NorneDor.CfgType.WarsTips, rangeIndex);
        text = warsTipCfg.Descr;
        return text;
    }

    void OnChangeScene()
    {
        EventClass.OnChangeScene -= OnChangeScene;
        StartCoroutine(HideThisUI());
    }

    IEnumerator HideThisUI()
    {
        // Waits one second before starting the fade from m_HideFromAlpha to m_HideToAlpha.
        yield return new WaitForSeconds(1);

        //隐藏UI表现
        yield return StartCoroutine(UITween.ins.ShowA_Cor(this.gameObject, 
                                                            m_HideFromAlpha, 
                                                            m_HideToAlpha, 
                                                            m_HideChangeTime));

        //关闭自己 
        Invoke("DestroySelf", 0.5f);
    }

    void DestroySelf()
    {
        DestroyImmediate(gameObject);
    }
    #endregion

    #region 私有方法
    static void ClearDirty()
    {
        //遍历释放掉老的ab文件，避免引用
        foreach (var pair in Wars_Values.ab_handler.m_LoadedBundleDic) {
            // Unload(false) frees each bundle's own data but leaves objects already loaded from it
            // in place.
            pair.Value.Unload(false);
        }

        //清空字典
        Wars_Values.ab_handler.m_LoadedBundleDic.Clear();
    }

    /// <summary>
    /// 设置背景板
    /// </summary>
    void SetBKImage()
    {
        // Picks a background named m_TextureAddr followed by a number from 1 to m_TextureCount;
        // with the default of 3, the suffix is 1, 2 or 3.
        int textureIndex = UnityEngine.Random.Range(1, m_TextureCount + 1);
        m_LoadedTexture = Resources.Load<Texture>(m_TextureAddr + textureIndex);
        // A missing texture is logged, and the RawImage keeps whatever texture it already had.
        if (m_LoadedTexture == null) {
            DebugHandler.LogError("Error:" + m_TextureAddr + textureIndex + " Texture is not find!");
            return;
        }

        m_BKImage.texture = m_LoadedTexture;
    }

    /// <summary>
    /// 异步读取
    /// </summary>
    /// <returns></returns>
    IEnumerator AsyncLoadTargetScene()
    {
        asyncObj = SceneManager.LoadSceneAsync(ChangeScenePanel.m_SceneName);
        asyncObj.allowSceneActivation = false; //锁定在asyncObj.progress = 0.9f处

        int targetProgress = 100;
        // The shown progress is a counter, not the loader's real progress. It advances by 1 at
        // each end of frame, so reaching 100 takes 100 frames, about 1.7 s at 60 fps.
        while (LoadingProgress < targetProgress) {
            ++LoadingProgress;            
            yield return new WaitForEndOfFrame();
        }

        // The scene activates only after the counter finishes; unused assets are then released and
        // a GC is forced.
        asyncObj.allowSceneActivation = true; //解锁
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    #endregion
}
