/*
 * Battle-mode selection panel. SetVisible(true) refreshes the gold and silver amounts and the
 * first-win reward icon. The Mission and PVP buttons each scan the WarsBattle config for an entry
 * on the player's server with GameType 1 or 2. If one is found, the panel hides itself and opens
 * BattleStartPanel set to that type; otherwise it shows message 2156. Return goes back to
 * MainMenuPanel. Listeners are added in Start and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using NorneDor;

public class BattleModeSelectPanel : BaseUIClass
{
    /// <summary>
    /// Mission and PVP have the same values (1 and 2) as the GameType literals checked by the
    /// button handlers.
    /// </summary>
    public enum BattleType
    {
        None = -1,
        Mission = 1,
        PVP = 2,
    }

    /// <summary>
    /// Plain data holder for one battle entry; its string fields default to empty rather than null.
    /// </summary>
    public class BattleMapInfo
    {
        public BattleType type;
        public int missionIdOrPvpBattleType;
        public int nationID;
        public string name = string.Empty;
        public string desc = string.Empty;
        public string iconPath = string.Empty;
        public bool isFromGather;
    }

    public GameObject m_ReturnBtn;
    public GameObject m_MissionBtn;
    public GameObject m_PvpBtn;
    public Text m_GoldValue;
    public Text m_SilverValue;
    public GameObject FirstReward;
    public GameObject m_FastGoldBtn;
    public GameObject m_FastSilverBtn;

    void Start()
    {
        AddDelegate();
    }

    void AddDelegate()
    {
        // Return uses the no-sound hook and plays Click2 in its own handler. Mission and PVP use
        // +=, but RemoveDelegate sets every hook to null, which drops any other handlers on those
        // buttons too.
        UGUIListener.Get(m_ReturnBtn).onClickNoSound = OnClickReturnBtn;
        UGUIListener.Get(m_MissionBtn).onClick += OnClickMissionBtn;
        UGUIListener.Get(m_PvpBtn).onClick += OnClickPvpBtn;
        UGUIListener.Get(m_FastGoldBtn).onClick = OnClickFastGoldBtn;
        UGUIListener.Get(m_FastSilverBtn).onClick = OnClickFastSilverBtn;
    }

    void RemoveDelegate()
    {
        UGUIListener.Get(m_ReturnBtn).onClickNoSound = null;
        UGUIListener.Get(m_MissionBtn).onClick = null;
        UGUIListener.Get(m_PvpBtn).onClick = null;
        UGUIListener.Get(m_FastGoldBtn).onClick = null;
        UGUIListener.Get(m_FastSilverBtn).onClick = null;
    }

    void OnDestroy()
    {
        RemoveDelegate();
    }

    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            gameObject.SetActive(true);
            Init();
            SetFirstRewardObjVisable();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }


    void Init()
    {
        m_GoldValue.text = Wars_Values.p_data.p_moneyG.ToString();
        m_SilverValue.text = Wars_Values.p_data.p_moneyN.ToString();
    }

    /// <summary>
    /// 刷新首胜图标
    /// </summary>
    private void SetFirstRewardObjVisable()
    {
       
        bool isShow = false;
        // The first-win icon appears from level 7, when no win is recorded (lastWinTime ≤ 0) or
        // when the last win's date differs from the server's current date. A win yesterday shows
        // it; a win earlier today hides it.
        if (Wars_Values.p_data.p_level >= 7)
        {
            if(Wars_Values.p_data.lastWinTime <= 0)
            {
                Debug.Log("Wars_Values.p_data.lastWinTime=" + Wars_Values.p_data.lastWinTime +"isShow:"+isShow);
                isShow = true;
            }
            else
            {
                // Both timestamps go through the same conversion, and only their .Date parts are
                // compared.
                System.DateTime lastWinDateTime = GamePlayUtility.UnixTimeStampToSpecificDateTime(Wars_Values.p_data.lastWinTime);
                System.DateTime serverNowDateTime = GamePlayUtility.UnixTimeStampToSpecificDateTime(MonoSingleton<TimeSystem>.Instance.GetServerTime());
                if (lastWinDateTime.Date == serverNowDateTime.Date)
                {
                    isShow = false;
                }
                else
                {
                    isShow = true;
                }
            }
        }
        if (isShow)
        {
            FirstReward.SetActive(true);
        }
        else
        {
            FirstReward.SetActive(false);
        }

    }

    private void OnClickReturnBtn(GameObject obj)
    {
        SetVisible(false);
        UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").SetVisible(true);
        SourceManager._instance.Play2DSound("Click2");
    }

    private void OnClickMissionBtn(GameObject obj)
    {
        // The scan stops at the first entry that matches both the player's server and GameType 1.
        Dictionary<int, WarsBattleCfg> dict = Singleton<CfgMgr>.Instance.GetUniqueDic<WarsBattleCfg>(CfgType.WarsBattle);
        bool isHaveMission = false;
        foreach (KeyValuePair<int, WarsBattleCfg> item in dict)
        {
            if (Wars_Values.p_data.serverID == item.Value.ServerID)
            {
                if (item.Value.GameType == 1)
                {
                    isHaveMission = true;
                    break;
                }
            }
        }
        // Clears only this local reference.
        dict = null;

        if (isHaveMission)
        {
            SetVisible(false);
            GameAnalysticsHandler._ins.SetEventBattleModeSelect(GameAnalysticsHandler.BattleModeEnum.Mission);
            UIManager.ins.GetCompByName<BattleStartPanel>("BattleStartPanel").SetWhichBattle(BattleType.Mission);
            UIManager.ins.SetUIVisible<BattleStartPanel>("BattleStartPanel", true);
        }
        else//不是主线战役服务器，没有主线战役资料
        {
            MessageBoxInfo msg = new MessageBoxInfo();
            // The message is given only as string id 2156.
            msg.contentStrId = 2156;
            MessageBox.Show(msg);
        }
    }

    private void OnClickPvpBtn(GameObject obj)
    {
        // Same scan as the mission button, looking for GameType 2.
        Dictionary<int, WarsBattleCfg> dict = Singleton<CfgMgr>.Instance.GetUniqueDic<WarsBattleCfg>(CfgType.WarsBattle);
        bool isHavePvp = false;
        foreach (KeyValuePair<int, WarsBattleCfg> item in dict)
        {
            if (Wars_Values.p_data.serverID == item.Value.ServerID)
            {
                if (item.Value.GameType == 2)
                {
                    isHavePvp = true;
                    break;
                }
            }
        }
        dict = null;

        if(isHavePvp)
        {
            SetVisible(false);
            GameAnalysticsHandler._ins.SetEventBattleModeSelect(GameAnalysticsHandler.BattleModeEnum.PVP);
            UIManager.ins.GetCompByName<BattleStartPanel>("BattleStartPanel").SetWhichBattle(BattleType.PVP);
            UIManager.ins.SetUIVisible<BattleStartPanel>("BattleStartPanel", true);
        }
        else
        {
            MessageBoxInfo msg = new MessageBoxInfo();
            msg.contentStrId = 2156;
            MessageBox.Show(msg);
        }
    }

    //快速购买金币
    private void OnClickFastGoldBtn(GameObject obj)
    {
        //此方法用于从BattleModeSelectPanel进入金币购买界面，buyFromLevelPacket = false
        GameStorePanel compGameStore = UIManager.ins.GetCompByName<GameStorePanel>("GameStorePanel");
        compGameStore.FastBuyGold(this, false);
    }

    //快速购买银币
    private void OnClickFastSilverBtn(GameObject obj)
    {
    }
}
