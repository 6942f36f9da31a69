using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings the game keeps in PlayerPrefs, changed here: music (NFLMusic) and sound (NFLAudio)
/// switches, picture quality (NFLQuality) and water detail (NFLWaterFX) levels, the way the ship
/// is steered (NFLShipOperateType, by ShipOperateType), the swipe sensitivity (NFLSensitivity) and
/// the chat strips of the menu (NFLMenuChat) and the battle (NFLBattleChat), 1 shown and 0 hidden.
/// Each change is saved at once and handed on: the EventClass switch events, QualitySettings and
/// OceanControlSystem. Showing the panel sets its controls to the saved values.
/// </summary>
public class SettingPanel : BaseUIClass
{
    public Toggle MusicToggle;
    public Toggle AudioToggle;
    public Slider QualitySlider;
    public Slider WaterFXSlider;
    /// <summary>
    /// By ShipOperateType value.
    /// </summary>
    public Toggle[] ShipOperateToggles;
    public Slider SensitivitySlider;
    public Toggle MenuChatToggle;
    public Toggle BattleChatToggle;
    public GameObject CloseBtn;

    /// <summary>
    /// Set while the controls are being set to the saved values, so that is not taken for a
    /// change.
    /// </summary>
    private bool m_IsShowingSaved = false;

    void Awake()
    {
        MusicToggle.onValueChanged.AddListener(OnMusicChanged);
        AudioToggle.onValueChanged.AddListener(OnAudioChanged);
        QualitySlider.onValueChanged.AddListener(OnQualityChanged);
        WaterFXSlider.onValueChanged.AddListener(OnWaterFXChanged);
        for (int i = 0; i < ShipOperateToggles.Length; i++)
        {
            int type = i;
            ShipOperateToggles[i].onValueChanged.AddListener((isOn) =>
            {
                OnShipOperateChanged(type, isOn);
            });
        }
        SensitivitySlider.onValueChanged.AddListener(OnSensitivityChanged);
        MenuChatToggle.onValueChanged.AddListener(OnMenuChatChanged);
        BattleChatToggle.onValueChanged.AddListener(OnBattleChatChanged);
        UGUIListener.Get(CloseBtn).onClick = OnClickCloseBtn;
    }

    void OnDestroy()
    {
        UGUIListener.Get(CloseBtn).onClick = null;
    }

    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            ShowSavedSettings();
        }
    }

    private void ShowSavedSettings()
    {
        m_IsShowingSaved = true;
        MusicToggle.isOn = PlayerPrefs.GetInt("NFLMusic", (int)GameSetting.MusicSwitch.ON) == (int)GameSetting.MusicSwitch.ON;
        AudioToggle.isOn = PlayerPrefs.GetInt("NFLAudio", (int)GameSetting.AudioSwitch.ON) == (int)GameSetting.AudioSwitch.ON;
        QualitySlider.value = PlayerPrefs.GetInt("NFLQuality");
        WaterFXSlider.value = PlayerPrefs.GetInt("NFLWaterFX");
        int operateType = (int)Singleton<CommonFunc>.Instance.GetCurShipOperateType();
        for (int i = 0; i < ShipOperateToggles.Length; i++)
        {
            ShipOperateToggles[i].isOn = (i == operateType);
        }
        SensitivitySlider.value = PlayerPrefs.GetFloat("NFLSensitivity", GameSetting.ins.m_DefaultSensitivity);
        // With no key the strips keep showing (InitChat, BattleChatPanel), so that reads as on.
        MenuChatToggle.isOn = PlayerPrefs.GetInt("NFLMenuChat", 1) == 1;
        BattleChatToggle.isOn = PlayerPrefs.GetInt("NFLBattleChat", 1) == 1;
        m_IsShowingSaved = false;
    }

    private void OnMusicChanged(bool isOn)
    {
        if (m_IsShowingSaved)
        {
            return;
        }
        int state = (int)(isOn ? GameSetting.MusicSwitch.ON : GameSetting.MusicSwitch.OFF);
        SaveInt("NFLMusic", state);
        if (EventClass.OnMusicSwitchChange != null)
        {
            EventClass.OnMusicSwitchChange(state);
        }
    }

    private void OnAudioChanged(bool isOn)
    {
        if (m_IsShowingSaved)
        {
            return;
        }
        int state = (int)(isOn ? GameSetting.AudioSwitch.ON : GameSetting.AudioSwitch.OFF);
        SaveInt("NFLAudio", state);
        if (EventClass.OnAudioSwitchChange != null)
        {
            EventClass.OnAudioSwitchChange(state);
        }
    }

    private void OnQualityChanged(float value)
    {
        if (m_IsShowingSaved)
        {
            return;
        }
        int level = Mathf.RoundToInt(value);
        SaveInt("NFLQuality", level);
        QualitySettings.SetQualityLevel(level, false);
        if (EventClass.OnQualityChange != null)
        {
            EventClass.OnQualityChange(level);
        }
    }

    private void OnWaterFXChanged(float value)
    {
        if (m_IsShowingSaved)
        {
            return;
        }
        int level = Mathf.RoundToInt(value);
        SaveInt("NFLWaterFX", level);
        OceanControlSystem.SetOceacnQuality(level);
    }

    private void OnShipOperateChanged(int type, bool isOn)
    {
        if (m_IsShowingSaved || !isOn)
        {
            return;
        }
        SaveInt("NFLShipOperateType", type);
    }

    private void OnSensitivityChanged(float value)
    {
        if (m_IsShowingSaved)
        {
            return;
        }
        PlayerPrefs.SetFloat("NFLSensitivity", value);
        PlayerPrefs.Save();
    }

    private void OnMenuChatChanged(bool isOn)
    {
        if (m_IsShowingSaved)
        {
            return;
        }
        int state = isOn ? 1 : 0;
        SaveInt("NFLMenuChat", state);
        if (EventClass.OnMenuChatSwitchChange != null)
        {
            EventClass.OnMenuChatSwitchChange(state);
        }
    }

    private void OnBattleChatChanged(bool isOn)
    {
        if (m_IsShowingSaved)
        {
            return;
        }
        int state = isOn ? 1 : 0;
        SaveInt("NFLBattleChat", state);
        if (EventClass.OnBattleChatSwitchChange != null)
        {
            EventClass.OnBattleChatSwitchChange(state);
        }
    }

    private void SaveInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    private void OnClickCloseBtn(GameObject obj)
    {
        SetVisible(false);
    }
}
