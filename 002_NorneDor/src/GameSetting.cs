using UnityEngine;

/// <summary>
/// Startup settings reached through the static ins, which is set only in Awake, so reading it
/// earlier gives null. A second instance would overwrite ins.
/// </summary>
public class GameSetting : MonoBehaviour
{
    /// <summary>
    /// Values of the music and sound switches kept in PlayerPrefs (NFLMusic, NFLAudio).
    /// </summary>
    public enum MusicSwitch
    {
        OFF = 0,
        ON = 1,
    }

    public enum AudioSwitch
    {
        OFF = 0,
        ON = 1,
    }

    public static GameSetting ins = null;

    public bool IsClearPlayerPrefs;
    /// <summary>
    /// 是否要加入要教學的設定
    /// </summary>
    public bool IsNeedTutorial = true;
    /// <summary>
    /// 是否使用自己的登入
    /// </summary>
    public bool IsUseOwnLogin = true;

    public float m_DefaultSensitivity = 5.0f;

    // 正式 SDK
    public bool IsOpenSDK = false;

    /// <summary>
    /// Login須呼叫網頁
    /// </summary>
	public string LoginWebUrl = "abc";
    public bool IsUseSystemLanguage = true;
    public SystemLanguage m_LanguageType = SystemLanguage.ChineseSimplified;
    public bool isAllowedAnalytics = true;

	public string version = "000000";
	public string ChannelName = "10000";

    /// <summary>
    /// bundle加密次數
    /// </summary>
	public int BundleEncryptAmount = 3;
    /// <summary>
    /// 抓資源的web
    /// </summary>
	public string BundleResourceWebUrl = "abc";
    /// <summary>
    /// bundle内文字pw
    /// </summary>
	public string BundlePw = "abc";
    /// <summary>
    /// bundle直通 要改false
    /// </summary>
	public bool BundleIsEncrypted = true;

    /// <summary>
    /// 連線Web Server的最長時間
    /// </summary>
    public float ConnectWebMaxTime = 30f;

	public string[] LoadingTipsText;
	public string[] DisConnectTipsText;
	public string[] CancelText;
	public string[] ConfirmText;
	public string[] TryAgainText;
    public string[] GameHasNewVersionText;
    public string[] UpdateText;
    public string[] ThisUpdateSizeText;
    public string[] IsWifiText;
    public string[] IsNotWifiText;
    public string[] UpdateSizeText;
    public string[] UpdatingText;

	void Awake()
	{
        ins = this;
		DontDestroyOnLoad(gameObject);
        // While this flag is set, every launch erases all saved PlayerPrefs, including the music
        // switch MusicListener stores.
        if (IsClearPlayerPrefs)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }

        // Keeps the game running while the app does not have focus.
        Application.runInBackground = true;
	}
}
