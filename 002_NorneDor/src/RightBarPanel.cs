/*
 * Drives the right-hand button bar, where each button toggles one sub-panel. _nowOpenType records
 * which one is open, or None, and OnShowPanel is the single place that turns that value into
 * visibility for the five panel components. Awake fills the button labels from stringsDic, binds
 * the buttons and subscribes to three mail notifications; all three only refresh the unread-mail
 * badge. Start asks the server for the player's inventory. SetVisible toggles only BodyObject, so
 * this component and its listeners stay alive while the bar is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightBarPanel : BaseUIClass
{
	#region 字典式ID定義
	/// <summary>
	/// Keys into Wars_Values.stringsDic. Awake reads seven of them, the label keys for Activity,
	/// Mail, Task, Ranking, Fleet, Team and BattleEvent.
	/// </summary>
	public const int TitleID = 3558;
	public const int CreateTeamMsg = 1321;
	public const int CreateTeamNameWar = 1328;
    public const int JoinTeamMsg = 1323;
	public const int JoinTeamIDWar = 1324;
	public const int CreateTeamWar = 1322;
	public const int InvitePlayerMsg = 1325;
    public const int InviteNameWar = 1328;
    public const int ActivityMsg = 2197;
    public const int MailMsg = 2198;
    public const int TaskMsg = 2199;
    public const int RankingMsg = 2200;
    public const int HelpMsg = 2201;
    public const int FleetMsg = 2202;
    public const int FriendMsg = 2203;
    public const int TeamMsg = 2204;
    public const int BattleEventMsg = 2233;
    #endregion

    /// <summary>
    /// The five panels OnShowPanel switches between; every one of its cases sets all five
    /// explicitly.
    /// </summary>
    public ActivityPanel ActivityUIComp;
    public MailBoxPanel MailUIComp;
    public TasksPanel TaskUIComp;
    public NewTeamPanel TeamUIComp;
    public WarsBattleEventPanel BattleEventComp;

    public GameObject BodyObject;
    public GameObject OpenActivity_Bn;
    public GameObject OpenMail_Bn;
	public GameObject OpenTask_Bn;
    public GameObject OpenTeam_Bn;
    public GameObject OpenBattleEvent_Bn;

    /// <summary>
    /// Glow on the battle-event button, cleared when the event is read or the button is hidden.
    /// </summary>
    public GameObject BattleEventEffect;
    public Text ActivityLabel;
    public Text MailLabel;
    public Text TaskLabel;
    public Text RankingLabel;
    public Text FleetLabel;
    public Text TeamLabel;
    public Text BattleEventLabel;

    public GameObject MailNotify;

    /// <summary>
    /// Holds which sub-panel is open, so at most one is open at a time; None means all are closed.
    /// </summary>
    private RightBarWindowType _nowOpenType = RightBarWindowType.None;

    public enum RightBarWindowType
    {
        None = 0,       //沒有UI打開
        Act,            //活動panel
        Mail,           //郵件panel
        Task,           //任務panel
        Ranking,        //排名panel
        Fleet,          //艦隊panel
        Team,           //隊伍panel
        BattleEvent,    //戰場事件 panel
    }
	
#region Unity generate methods

	/// <summary>
	/// TryGetValue writes null into strValue when a key is missing, so a label with no entry is
	/// cleared rather than keeping the previous label's text.
	/// </summary>
	void Awake()
	{
		// 設定字典式UI的文字
		string strValue;
        Wars_Values.stringsDic.TryGetValue(ActivityMsg, out strValue);
        ActivityLabel.text = strValue;
        Wars_Values.stringsDic.TryGetValue(MailMsg, out strValue);
        MailLabel.text = strValue;
        Wars_Values.stringsDic.TryGetValue(TaskMsg, out strValue);
        TaskLabel.text = strValue;
        Wars_Values.stringsDic.TryGetValue(RankingMsg, out strValue);
        RankingLabel.text = strValue;
        Wars_Values.stringsDic.TryGetValue(FleetMsg, out strValue);
        FleetLabel.text = strValue;
        Wars_Values.stringsDic.TryGetValue(TeamMsg, out strValue);
        TeamLabel.text = strValue;
        Wars_Values.stringsDic.TryGetValue(BattleEventMsg, out strValue);
        BattleEventLabel.text = strValue;

        // The bindings live from Awake until OnDestroy, not from show to hide, so the mail badge
        // keeps updating while the bar is hidden.
        AddDelegate();
        AddNetworkEvent();
	}

    // Use this for initialization
    void Start()
	{
        // Sent once per object lifetime with no callback; no reply is handled here.
        _requestPlayerInventory();
	}
#endregion

    /// <summary>
    /// 設定UI是否可視
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        // The caller's value is overridden to hidden when MainMenuPanel is inactive in the
        // hierarchy or the player is in the PvP wait display.
        if(!UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").gameObject.activeInHierarchy || Wars_Values.p_data.IsShowingPvpWaitTime)
        {
            isVisible = false;
        }

        BodyObject.SetActive(isVisible);

        // 顯示
        if (isVisible)
        {
            // Showing always starts with every sub-panel closed and the badge re-read from p_data.
            InitShow();
            _updateMailNotify();
        }
    }

    #region 初始顯示
    /// <summary>
    /// 初始顯示
    /// </summary>
    public void InitShow()
    {
        _nowOpenType = RightBarWindowType.None;
        OnShowPanel();
    }
    #endregion

    #region 顯示或隱藏戰場事件按鈕
    /// <summary>
    /// If the button is hidden while its panel is open, the panel is closed too, so it is never
    /// left open with no button to toggle it. Hiding the button also hides the glow.
    /// </summary>
    public void SetBattleEventButton(bool isVisable)
    {
        OpenBattleEvent_Bn.SetActive(isVisable);

        // 如果戰場事件UI已開啟
        if(!isVisable && _nowOpenType == RightBarWindowType.BattleEvent)
        {
            _nowOpenType = RightBarWindowType.None;
            OnShowPanel();
        }

        // 如果按鈕要被關閉，也強制把光暈隱藏
        if(!isVisable)
        {
            SetBattleEventEffect(false);
        }
    }

    public void SetBattleEventEffect(bool isVisable)
    {
        BattleEventEffect.SetActive(isVisable);
    }

    /// <summary>
    /// Closes only the battle-event panel; if any other sub-panel is current, nothing changes.
    /// </summary>
    public void ExternalCloseBattleEventUI()
    {
        if (_nowOpenType == RightBarWindowType.BattleEvent)
        {
            _nowOpenType = RightBarWindowType.None;
            OnShowPanel();
        }
    }


    #endregion

    #region 按鈕功能
    /// <summary>
    /// 銷毀時移除委派與監聽
    /// </summary>
    private void OnDestroy()
    {
        RemoveDelegate();
        RemoveNetworkEvent();
    }

    /// <summary>
    /// 添加委派
    /// </summary>
    private void AddDelegate()
    {
        // Five buttons are bound here. OnOpenRanking and OnOpenFleet are not among them.
        UGUIListener.Get(OpenActivity_Bn).onClick = OpenAct;
        UGUIListener.Get(OpenMail_Bn).onClick = OpenMail;
        UGUIListener.Get(OpenTask_Bn).onClick = OpenTask;
        UGUIListener.Get(OpenTeam_Bn).onClick = OnOpenTeam;
        UGUIListener.Get(OpenBattleEvent_Bn).onClick = OnOpenBattleEvent;
    }

    /// <summary>
    /// 移除委派
    /// </summary>
    private void RemoveDelegate()
    {
        UGUIListener.Get(OpenActivity_Bn).onClick = null;
        UGUIListener.Get(OpenMail_Bn).onClick = null;
        UGUIListener.Get(OpenTask_Bn).onClick =null;
        UGUIListener.Get(OpenTeam_Bn).onClick = null;
        UGUIListener.Get(OpenBattleEvent_Bn).onClick = null;
    }
    #endregion

    #region 添加與移除網路監聽事件
    /// <summary>
    /// 新增網路監聽事件
    /// </summary>
    private void AddNetworkEvent()
    {
        // Each subscription here has a matching RemoveListener in RemoveNetworkEvent, called from
        // OnDestroy.
        EventClass.AddListener(SToCEventCode.NTYC_NotifyPlayerMailsCount, _receiveMailsCount);
        EventClass.AddListener(SToCEventCode.NTYC_NotifyPlayerMails, _receivePlayerMails);
        EventClass.AddListener(SToCEventCode.NTYC_NotifyNewMail, _receiveNotifyNewMail);
    }

    /// <summary>
    /// 移除網路監聽事件
    /// </summary>
    private void RemoveNetworkEvent()
    {
        EventClass.RemoveListener(SToCEventCode.NTYC_NotifyPlayerMailsCount, _receiveMailsCount);
        EventClass.RemoveListener(SToCEventCode.NTYC_NotifyPlayerMails, _receivePlayerMails);
        EventClass.RemoveListener(SToCEventCode.NTYC_NotifyNewMail, _receiveNotifyNewMail);
    }
    #endregion

    private void _requestPlayerInventory()
    {
        try
        {
            // 送出請求
            MsgClass.Req_PlayerInventory nMsg = new MsgClass.Req_PlayerInventory();     //new   a   msg
            NetManager.Send(nMsg , CToSEventCode.CMSG_ReqPlayerInventory, null);
        }
        catch (System.Exception ex) { throw ex; }
    }

    #region Delegate Network method
    /// <summary>
    /// All three handlers ignore the payload and recompute the badge from p_data.UnreadMailCount.
    /// </summary>
    private void _receiveMailsCount(SessionData sd)
    {
        _updateMailNotify();
    }

    private void _receivePlayerMails(SessionData sd)
    {
        _updateMailNotify();
    }

    private void _receiveNotifyNewMail(SessionData sd)
    {
        _updateMailNotify();
    }
    #endregion

    #region delegate method
    /// <summary>
    /// Acts as a toggle. With Mail open, clicking Act switches to Act; clicking Act again sets None
    /// and closes everything.
    /// </summary>
    private void OpenAct(GameObject ob)
    {
        if (_nowOpenType != RightBarWindowType.Act)
        {
            _nowOpenType = RightBarWindowType.Act;
        }
        else
        {
            _nowOpenType = RightBarWindowType.None;
        }
        OnShowPanel();
    }

    private void OpenMail(GameObject ob)
    {
        if (_nowOpenType != RightBarWindowType.Mail)
        {
            _nowOpenType = RightBarWindowType.Mail;
        }
        else
        {
            _nowOpenType = RightBarWindowType.None;
        }
        OnShowPanel();
    }

    /// <summary>
    /// The level check applies only to the button. OpenTaskPanel, the public entry point, skips it.
    /// </summary>
    private void OpenTask(GameObject ob)
    {
        if (!LvLimitPanel.IsLevelEnough(NorneDor.WarsLvLimitType.Mission))
        {
            return;
        }

        OpenTaskPanel();
    }

    /// <summary>
    /// 子視窗從外面呼叫開啟這邊的任務視窗時用
    /// </summary>
    public void OpenTaskPanel()
    {
        if (_nowOpenType != RightBarWindowType.Task)
        {
            _nowOpenType = RightBarWindowType.Task;
        }
        else
        {
            _nowOpenType = RightBarWindowType.None;
        }
        OnShowPanel();
    }

    private void OnOpenRanking(GameObject ob)
    {
        if (_nowOpenType != RightBarWindowType.Ranking)
        {
            _nowOpenType = RightBarWindowType.Ranking;
        }
        else
        {
            _nowOpenType = RightBarWindowType.None;
        }
        OnShowPanel();
    }

    private void OnOpenFleet(GameObject ob)
    {
        if (_nowOpenType != RightBarWindowType.Fleet)
        {
            _nowOpenType = RightBarWindowType.Fleet;
        }
        else
        {
            _nowOpenType = RightBarWindowType.None;
        }
        OnShowPanel();
    }

    private void OnOpenTeam(GameObject ob)
    {
        // As with tasks, too low a level returns without changing any panel state.
        if (!LvLimitPanel.IsLevelEnough(NorneDor.WarsLvLimitType.MakeTeam))
        {
            return;
        }

        if (_nowOpenType != RightBarWindowType.Team)
        {
            _nowOpenType = RightBarWindowType.Team;
        }
        else
        {
            _nowOpenType = RightBarWindowType.None;
        }
        OnShowPanel();
    }

    private void OnOpenBattleEvent(GameObject ob)
    {
        // Opening the panel marks an unread event as read and drops the glow. This also runs when
        // the click is closing the panel.
        if (Wars_Values.p_data.EventStatus == WarsBattleEventPanel.BattleEventStatus.UnRead)
        {
            SetBattleEventEffect(false);
            Wars_Values.p_data.EventStatus = WarsBattleEventPanel.BattleEventStatus.Readed;
        }

        if (_nowOpenType != RightBarWindowType.BattleEvent)
        {
            _nowOpenType = RightBarWindowType.BattleEvent;
        }
        else
        {
            _nowOpenType = RightBarWindowType.None;
        }
        OnShowPanel();
    }

    /// <summary>
    /// 依照_nowOpenType顯示不同panel
    /// </summary>
    private void OnShowPanel()
    {
        // The Act, Mail, Task and Team cases also hide MainMenuPanel and log an analytics click.
        // BattleEvent logs but leaves the main menu alone. None hides the sub-panels without
        // showing the main menu again. Ranking and Fleet have no case, so those values leave every
        // panel unchanged.
        switch (_nowOpenType)
        {
            #region 關閉所有panel
            case RightBarWindowType.None:
                ActivityUIComp.SetVisible(false);
                MailUIComp.SetVisible(false);
                TaskUIComp.SetVisible(false);
                TeamUIComp.SetVisible(false);
                BattleEventComp.SetVisible(false);
                break;
            #endregion

            #region 開啟活動
            case RightBarWindowType.Act:
                ActivityUIComp.SetVisible(true);
                MailUIComp.SetVisible(false);
                TaskUIComp.SetVisible(false);
                TeamUIComp.SetVisible(false);
                BattleEventComp.SetVisible(false);
                UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", false);
                GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.Activity);
                break;
            #endregion

            #region 開啟信箱
            case RightBarWindowType.Mail:
                ActivityUIComp.SetVisible(false);
                MailUIComp.SetVisible(true);
                TaskUIComp.SetVisible(false);
                TeamUIComp.SetVisible(false);
                BattleEventComp.SetVisible(false);
                UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", false);
                GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.Mail);
                break;
            #endregion

            #region 開啟任務
            case RightBarWindowType.Task:
                ActivityUIComp.SetVisible(false);
                MailUIComp.SetVisible(false);
                TaskUIComp.SetVisible(true);
                TeamUIComp.SetVisible(false);
                BattleEventComp.SetVisible(false);
                UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", false);
                GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.Task);
                break;
            #endregion

            #region 開啟隊伍
            case RightBarWindowType.Team:
                ActivityUIComp.SetVisible(false);
                MailUIComp.SetVisible(false);
                TaskUIComp.SetVisible(false);
                TeamUIComp.SetVisible(true);
                BattleEventComp.SetVisible(false);
                UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", false);
                GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.Team);
                break;
            #endregion

            #region 開啟戰場事件
            case RightBarWindowType.BattleEvent:
                ActivityUIComp.SetVisible(false);
                MailUIComp.SetVisible(false);
                TaskUIComp.SetVisible(false);
                TeamUIComp.SetVisible(false);
                BattleEventComp.SetVisible(true);
                GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.BattleEvent);
                break;
            #endregion
        }
    }
    #endregion

    #region UI查看 message
    private void _updateMailNotify()
    {
        // Any count above zero shows the badge; zero or a negative count hides it.
        if (Wars_Values.p_data.UnreadMailCount > 0)
        {
            MailNotify.SetActive(true);
        }
        else
        {
            MailNotify.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// 重置，重開畫面時用
    /// </summary>
    public void ResetShow()
    {
        // Closes every sub-panel the same way InitShow does, without touching BodyObject or the
        // mail badge.
        InitShow();
    }
}
