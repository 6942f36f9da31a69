/*
 * Sends the game from the current scene to a named target scene through an intermediate "Loading"
 * scene. GoTo stores the target name in the static m_SceneName and instantiates the panel prefab
 * from Resources. The new panel's Awake keeps it alive across scene loads and loads "Loading",
 * where LoadingScene reads m_SceneName. When EventClass.OnChangeScene fires, the panel
 * unsubscribes and destroys itself after a delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 从当前场景跳转到目标场景
/// </summary>
public class ChangeScenePanel : MonoBehaviour
{    
    #region 私有变量

    /// <summary>
    /// 隐藏面板前的等待时间
    /// </summary>
    public float m_HideChangeTime = 1.5f;

    /// <summary>
    /// 目标场景名
    /// </summary>
    public static string m_SceneName = string.Empty;

    #endregion

    #region 公共函数

    public static void GoTo(string targetSceneName)
    {        
        Scene nowScene = SceneManager.GetActiveScene();
        // Asking for the active scene is a no-op: no panel is created and m_SceneName keeps its
        // old value.
        if (nowScene.name.Equals(targetSceneName)) {
            return;
        }

        // Set before instantiating, because the Loading scene's loader reads this static field to
        // pick the scene to load.
        m_SceneName = targetSceneName;

        //创建面板
        GameObject sceneChangePrefabs = Resources.Load<GameObject>("Prefabs/UI/ChangeScenePanel");
        if (sceneChangePrefabs == null) {
            DebugHandler.LogError("Error:Do not have ChangeScenePanel prefab in Resources/Prefabs/UI/");
            return;
        }

        // Instantiation runs Awake, which starts the switch, so the returned reference is not
        // needed.
        GameObject changeScenePanel = Instantiate<GameObject>(sceneChangePrefabs);
    }
    #endregion

    #region 私有方法

    static void ClearDirty()
    {
        //释放掉当前chapter的资源
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public static string GetNowSceneName()
    {
        Scene nowScene = SceneManager.GetActiveScene();
        return nowScene.name;
    }

    void Awake()
    {
        //这个面板保证一直存在
        DontDestroyOnLoad(gameObject);

        //把之前的场景释放掉
        SyncLoadLoadingScene();

        EventClass.OnChangeScene += OnChangeScene;
    }

    void SyncLoadLoadingScene()
    {
        //同步读取LoadingScene
        SceneManager.LoadScene("Loading");
    }

    void OnChangeScene()
    {
        // The handler unsubscribes first, then schedules DestroySelf after m_HideChangeTime plus
        // 0.5 s. With the default of 1.5, that is 2 seconds.
        EventClass.OnChangeScene -= OnChangeScene;

        //关闭自己 
        Invoke("DestroySelf", m_HideChangeTime + 0.5f);
    }

    void DestroySelf()
    {
        DestroyImmediate(gameObject);
    }

    #endregion 
}
