using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NorneDor;

/// <summary>
/// Level limits of the lobby's features (WarsLvLimitCfg, one row per WarsLvLimitType) and the
/// notice of what a new player level unlocks. IsLevelEnough tells whether the player's level
/// reaches a feature's limit and otherwise says which level it needs. When the player's level
/// rises past limits, Body shows the names of the features now open; closing it starts the lobby
/// guide of the new level (GuideManager). Keep this object active so it hears level changes; a
/// change made while no panel listened (PlayerData.NeedChgHandler) is shown at Start.
/// </summary>
public class LvLimitPanel : BaseUIClass
{
    public const int NeedLevelMsg = 656;    //需要玩家等级$num

    public GuidePlayManager GuideManager;

    public GameObject Body;
    public Text UnlockText;
    public GameObject OkBtn;

    /// <summary>
    /// Whether the player's level reaches the limit of type; a type without a limit row is always
    /// open. Below the limit the needed level is shown as an error message.
    /// </summary>
    public static bool IsLevelEnough(WarsLvLimitType type)
    {
        WarsLvLimitCfg cfg = CfgMgr.Instance.GetFromUniqueDic<WarsLvLimitCfg>(CfgType.WarsLvLimit, (int)type);
        if (cfg == null || Wars_Values.p_data.p_level >= cfg.LevelLimit)
        {
            return true;
        }

        string msg = GamePlayUtility.StringReplaceDigit(NeedLevelMsg, cfg.LevelLimit.ToString());
        MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(msg);
        return false;
    }

    public override void SetVisible(bool isVisible)
    {
        Body.SetActive(isVisible);
    }

    /// <summary>
    /// Starts the lobby guide of the player's level.
    /// </summary>
    public void StartGuide()
    {
        if (GuideManager != null)
        {
            GuideManager.StartGuide(Wars_Values.p_data.p_level);
        }
    }

    public bool IsNowInGuide()
    {
        return GuideManager != null && GuideManager.IsInGuide();
    }

    void Awake()
    {
        Body.SetActive(false);
        UGUIListener.Get(OkBtn).onClick = _onOkClick;
        Wars_Values.p_data.SetLevelChgCallback(_onPlayerLevelChg);
    }

    void Start()
    {
        if (Wars_Values.p_data.NeedChgHandler)
        {
            Wars_Values.p_data.NeedChgHandler = false;
            _onPlayerLevelChg(Wars_Values.p_data.p_level);
        }
    }

    void OnDestroy()
    {
        UGUIListener.Get(OkBtn).onClick = null;
        Wars_Values.p_data.RemoveLevelChgCallback(_onPlayerLevelChg);
    }

    /// <summary>
    /// Shows the features whose limit lies above the level before the change and not above the
    /// new level.
    /// </summary>
    void _onPlayerLevelChg(int level)
    {
        int oldLevel = Wars_Values.p_data.playerOldLevel;
        List<string> unlockNames = new List<string>();
        Dictionary<int, WarsLvLimitCfg> dic = CfgMgr.Instance.GetUniqueDic<WarsLvLimitCfg>(CfgType.WarsLvLimit);
        if (dic != null)
        {
            foreach (KeyValuePair<int, WarsLvLimitCfg> pair in dic)
            {
                if (pair.Value.LevelLimit > oldLevel && pair.Value.LevelLimit <= level)
                {
                    unlockNames.Add(pair.Value.ItemName);
                }
            }
        }
        if (unlockNames.Count == 0)
        {
            return;
        }

        UnlockText.text = string.Join("\n", unlockNames.ToArray());
        SetVisible(true);
    }

    void _onOkClick(GameObject obj)
    {
        SetVisible(false);
        StartGuide();
    }
}
