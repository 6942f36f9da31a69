/*
 * Reports game analytics through TalkingDataGA, TDGAAccount, TDGAItem and TDGAVirtualCurrency from
 * one component. That component sets a static instance in Awake and survives scene loads. Every
 * public method first checks GameSetting.ins.isAllowedAnalytics and does nothing when it is false.
 * The enum-based reporters look up a display name in an Inspector-filled list and send it as the
 * event id, falling back to the enum member's name when no row matches. The session opens in Start
 * and on resume, and ends on pause, QuitGameNormal or OnDestroy; the account that SetAccount
 * stores is shared by the account setters that follow it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameAnalysticsHandler : MonoBehaviour
{

    /// <summary>
    /// Steps reported by SetTutorialStepFinished. Only the matched TutorialName or the member name
    /// is sent, never the numeric value.
    /// </summary>
    public enum TutorialEnum
    {
        None = 0,
        SpeedUp = 1,     // 给加速命令
        SpeedDown = 2,   // 给减速命令
        TurnCheck = 3,   // 检测转向
        TurnCheck2 = 4,  // 检测转向
        LookAround = 5,  // 环顾四周
        LockTarget = 6,  // 锁定按下
        FireCheck = 7,   // 检测开炮
        AimerDesc = 8,   // 给指映镜命令
        HitCheck2 = 9,   // 击中靶船
        PressTelescope = 10, // 按下望远镜关闭命令
        PressAutoAim = 11, // 按下自动瞄准命令
        ChangeBullet = 12, // 给切换子弹命令
        HitCheck4 = 13, // 检测开炮
        Unrecognized = -1, // not reported to analytics
    }

    /// <summary>
    /// Inspector row pairing a step with the name reported for it. List.Find returns the first
    /// matching row, so a second row for the same step is never used.
    /// </summary>
    [System.Serializable]
    public class TutorialInfo
    {
        public TutorialEnum Step; // 枚舉項目名稱  此項不支援中文 
        public string TutorialName; // 中文項目名稱  
    }

    /// <summary>
    /// An empty list makes every tutorial report fall back to the enum member's name.
    /// </summary>
    public List<TutorialInfo> TutorialInfoList;

    /// <summary>
    /// Guide stages reported by SetPlayerMissionEnd; numbering starts at 3, and only the looked-up
    /// guideName or the member name reaches the event.
    /// </summary>
    public enum NewbieGuideEnum
    {
        PVEGuide1 = 3,
        WeaponGuide = 4,
        PVEGuide2 = 5,
        TechTreeUnlock = 6,
        TechTreeBuy = 7,
        PVEGuide3 = 8,
        PVPGuide = 9,
        MissionGuide = 10,
        ArmorGuide = 11,
        PartGuide = 12,
        TeamGuide = 13,
    }

    [System.Serializable]
    public class NewbieGuideInfo
    {
        public NewbieGuideEnum newbieGuide; // 枚舉項目名稱  此項不支援中文 
        public string guideName; // 中文項目名稱
    }

    public List<NewbieGuideInfo> NewbieGuideInfoList;

    /// <summary>
    /// Item kinds for SetPlayerItemPurchase and SetPlayerItemUse. The matching itemName, or else a
    /// member name such as "Item03", becomes the item id.
    /// </summary>
    public enum ItemTypeEnum
    {
        Item01 = 1,
        Item02 = 2,
        Item03 = 3,
        Item04 = 4,
        Item05 = 5,
        Item06 = 6,
        Item07 = 7,
        Item08 = 8,
        Item09 = 9,
    }

    [System.Serializable]
    public class ItemInfo
    {
        public ItemTypeEnum itemType; // 枚舉項目名稱  此項不支援中文 
        public string itemName; // 中文項目名稱  
    }

    public List<ItemInfo> ItemInfoList;

    /// <summary>
    /// Main-screen entries reported by SetEventMainUIClick. Without a row naming it, a member is
    /// sent under its own spelling, such as "coating" in lower case.
    /// </summary>
    public enum MainUIClickEnum
    {
        Weapon = 0,
        Armor = 1,
        TechTree = 2,
        Battle = 3,
        ShipPart = 4,
        ShipBag = 5,
        Activity = 6,
        Mail = 7,
        Task = 8,
        Team = 9,
        Store = 10,
        Setting = 11,
        PlayerInfo = 12,
        Chat = 13,

        coating = 14,
        BattleEvent = 15,
    }

    [System.Serializable]
    public class MainUIClickInfo
    {
        public MainUIClickEnum smallItemEnum; // 枚舉項目名稱  此項不支援中文 
        public string smallItemName; // 中文項目名稱  
    }

    public List<MainUIClickInfo> MainUIClickInfoList;

    /// <summary>
    /// Progress milestones for SetEventGameProgress, numbered in steps of 100; as with the other
    /// enums, only a name is sent.
    /// </summary>
    public enum GameProgressEnum
    {
        NFLLoginWebServer = 500,     // PVE、PVP登录NFL服务器时（说明进入游戏）
        NFLLoginGameServer = 600,    // PVE、PVP登录NFL游戏服务器时（说明选服结束）
        NewPlayerEnterTutorial = 700,// 出现指导信息并点击取消按鈕（说明进入教程）
        NewPlayerSkipTutorial = 800, // 出现指导信息并点击省略按鈕（说明愿意新手指导但跳过）
        NewPlayerFinishTutorial = 900,// 新手指导完成（说明完成新手指导）
        GotoMenuScene = 1000,
        CreateName = 1100, // 创建游戏角色名称时
        SelectNation = 1200, // 选择放置阵营与姓名档后
    }

    [System.Serializable]
    public class GameProgressInfo
    {
        public GameProgressEnum smallItemEnum; // 枚舉項目名稱  此項不支援中文 
        public string smallItemName; // 中文項目名稱  
    }
    public List<GameProgressInfo> GameProgressInfoList;


    /// <summary>
    /// Battle modes for SetEventBattleModeSelect, looked up in BattleModeSelectInfoList the same
    /// way.
    /// </summary>
    public enum BattleModeEnum
    {
        Mission = 0,
        PVP = 1,
    }

    [System.Serializable]
    public class BattleModeSelectInfo
    {
        public BattleModeEnum smallItemEnum; // 枚舉項目名稱  此項不支援中文 
        public string smallItemName; // 中文項目名稱  
    }

    public List<BattleModeSelectInfo> BattleModeSelectInfoList;


    /// <summary>
    /// Set in Awake to the latest instance; other code reaches the handler through it.
    /// </summary>
    public static GameAnalysticsHandler _ins;

    /// <summary>
    /// Serialized, so the Inspector value replaces this initializer. It is passed to every
    /// TalkingDataGA.OnStart call, in Start and on resume.
    /// </summary>
    [SerializeField]
    private string AppID = "abc"; // 需填寫TD平台申請的GameAnalytics APP ID
    /// <summary>
    /// Stays null until SetAccount runs with analytics allowed. SetGameServer and SetLevel skip
    /// while it is null.
    /// </summary>
    private TDGAAccount account;
    /// <summary>
    /// Set by QuitGameNormal so that OnDestroy does not also report the exit through OnKill.
    /// </summary>
    private bool m_IsQuitGameNormal = false;


    void Awake()
    {
        _ins = this;
        // Keeps this object across scene changes, so one handler serves the whole run.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // Opens the analytics session with the app id and the channel name from GameSetting.
            TalkingDataGA.OnStart(AppID, GameSetting.ins.ChannelName);
        }
    }

    //应用暂停与唤起时掉用 , 针对平板和手机 , APP切换至后台时调用OnEnd；APP返回时调用OnStart
    void OnApplicationPause(bool isPaused) 
    {
        // Unlike Start, this checks GameSetting.ins for null first, so a pause event with no
        // GameSetting does nothing.
        if (GameSetting.ins != null && GameSetting.ins.isAllowedAnalytics)
        {
            if (isPaused)
            {
                // Going to the background ends the session, and resuming opens a new one.
                TalkingDataGA.OnEnd();
            }
            else
            {
                TalkingDataGA.OnStart(AppID, GameSetting.ins.ChannelName);
                // After the session reopens, the account is set again from the player data id,
                // replacing the stored account object; Wars_Values.p_data must exist by then.
                SetAccount(Wars_Values.p_data.id.ToString());
            }
        }
    }

    /// <summary> 正常退出游戏 </summary>
    public void QuitGameNormal()
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            TalkingDataGA.OnEnd();
            // The flag is only set when analytics are allowed, and OnDestroy checks the same
            // condition first, so a disallowed run also skips OnKill.
            m_IsQuitGameNormal = true;
        }
    }

    /// <summary> 异常退出游戏 </summary>
    void OnDestroy()
    {
        // OnKill marks an abnormal exit and runs only when QuitGameNormal has not already ended
        // the session.
        if (GameSetting.ins != null && GameSetting.ins.isAllowedAnalytics && !m_IsQuitGameNormal)
        {
            TalkingDataGA.OnKill(); // 异常退出游戏
        }
    }

    // 設置玩家賬號資訊  帳號ID必須填寫，否則系統會記為“Undefined”
    public void SetAccount(string accountId)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // Stores the returned account for the setters below, so this call must come before
            // them.
            account = TDGAAccount.SetAccount(accountId); 
        }
    }

    // 設置伺服器資訊
    public void SetGameServer(string GameServerName)
    {
        // Skips when no account has been set yet.
        if (GameSetting.ins.isAllowedAnalytics && account != null)
        {
            account.SetGameServer(GameServerName); // | GameServerName = 玩家所在伺服器名稱
        }
    }

    // 設置玩家等級(請注意必須是int型)  
    public void SetLevel(int curLevel) // curLevel = 玩家當前的等級(請注意必須是int型)
    {
        if (GameSetting.ins.isAllowedAnalytics && account != null)
        {
            account.SetLevel(curLevel);
        }
    }

    // 設置玩家姓名
    public void SetAccountName(string accountName)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // Uses account directly, so SetAccount must already have run with analytics allowed.
            account.SetAccountName(accountName);
        }
    }

    // 設置性別
    public void SetGender(Gender whichGender)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            account.SetGender(whichGender);
        }
    }

    // 設置賬號類型
    public void SetAccountType(AccountType type)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            account.SetAccountType(type);
        }
    }

    // 設置年齡(請注意必須是int型)  
    public void SetAge(int age)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            account.SetAge(age); // age = 玩家當前的年齡(請注意必須是int型)
        }
    }


    // 新指引資訊設置函數,(總體設計的需求是:以關鍵步驟結束為界，須標記新手指引，而且不能跳號)
    public void SetTutorialStepFinished(TutorialEnum step)// Step = 指引項目名稱或枚舉項目名稱
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // The first row whose Step matches wins. With no match the member name is sent; for
            // example, an unlisted FireCheck is reported as "FireCheck".
            TutorialInfo info = TutorialInfoList.Find(t => t.Step == step);
            // Sent empty: these events carry only their id.
            Dictionary<string, object> eventPara = new Dictionary<string, object>();
            if (info != null)
            {
                TalkingDataGA.OnEvent(info.TutorialName, eventPara);
            }
            else
            {
                TalkingDataGA.OnEvent(step.ToString(), eventPara);
            }
        }
    }

    // 完成引导事件设置函数
    public void SetPlayerMissionEnd(NewbieGuideEnum newbieGuideType)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // Same lookup as the tutorial reporter: the first matching guideName, or else the
            // member name, such as "PVPGuide".
            NewbieGuideInfo info = NewbieGuideInfoList.Find(t => t.newbieGuide == newbieGuideType);
            Dictionary<string, object> eventPara = new Dictionary<string, object>();
            if (info != null)
            {
                TalkingDataGA.OnEvent(info.guideName, eventPara);
            }
            else
            {
                TalkingDataGA.OnEvent(newbieGuideType.ToString(), eventPara);
            }
        }
    }
    // 道具购买设置函数
    public void SetPlayerItemPurchase(ItemTypeEnum itemType, int itemCount, double itemVirCurrencyPrice)// ItemId = 道具名稱或枚舉項目名稱
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // The found itemName, or the member name, is the item id; the count and the
            // virtual-currency price pass through unchanged.
            ItemInfo info = ItemInfoList.Find(t => t.itemType == itemType);
            if (info != null)
            {
                TDGAItem.OnPurchase(info.itemName, itemCount, itemVirCurrencyPrice);
            }
            else
            {
                TDGAItem.OnPurchase(itemType.ToString(), itemCount, itemVirCurrencyPrice);
            }
        }
    }

    // 道具使用设置函数
    public void SetPlayerItemUse(ItemTypeEnum itemType, int itemCount)// ItemId = 道具名稱或枚舉項目名稱
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // The id is resolved the same way as for purchases, so a purchase and a use of the
            // same item share one id.
            ItemInfo info = ItemInfoList.Find(t => t.itemType == itemType);
            if (info != null)
            {
                TDGAItem.OnUse(info.itemName, itemCount);
            }
            else
            {
                TDGAItem.OnUse(itemType.ToString(), itemCount);
            }
        }
    }

    // 提交充值请求函数 
    public void SetPlayerChargeRequest(string OrderID, string IapID, double CurrencyAmount, string CurrencyType, double VirtualCurrencyAmount, string PaymentType)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // All arguments pass through unchanged. SetPlayerChargeSuccess later reports success
            // using the same OrderID.
            TDGAVirtualCurrency.OnChargeRequest(OrderID, IapID, CurrencyAmount, CurrencyType, VirtualCurrencyAmount, PaymentType);
        }
    }

    // 充值成功
    public void SetPlayerChargeSuccess(string OrderID)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            TDGAVirtualCurrency.OnChargeSuccess(OrderID);
        }
    }

    // 通關增加游戏币
    public void SetPlayerGetVirtualCurrency(double VirtualCurrencyAmount, string Reason)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // Records virtual currency granted to the player, together with the given reason text.
            TDGAVirtualCurrency.OnReward(VirtualCurrencyAmount, Reason);
        }
    }

    /// <summary> MainUIClickType = 主AppUI界面上的项目点击事件 , 例如: “作战”，“科技树” </summary>
    public void SetEventMainUIClick(MainUIClickEnum which)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // The first matching row's smallItemName becomes the event id; otherwise the member
            // name, such as "TechTree", is used.
            MainUIClickInfo info = MainUIClickInfoList.Find(t => t.smallItemEnum == which);
            Dictionary<string, object> eventPara = new Dictionary<string, object>();
            if (info != null)
            {
                TalkingDataGA.OnEvent(info.smallItemName, eventPara);
            }
            else
            {
                TalkingDataGA.OnEvent(which.ToString(), eventPara);
            }
        }
    }

    /// <summary> GameProgress = 遊戲流程 , 例如: “登录游戏”，“新手教学完成” </summary>
    public void SetEventGameProgress(GameProgressEnum which)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // The same lookup pattern applied to GameProgressInfoList; an unlisted milestone such
            // as CreateName is sent as "CreateName".
            GameProgressInfo info = GameProgressInfoList.Find(t => t.smallItemEnum == which);
            Dictionary<string, object> eventPara = new Dictionary<string, object>();
            if (info != null)
            {
                TalkingDataGA.OnEvent(info.smallItemName, eventPara);
            }
            else
            {
                TalkingDataGA.OnEvent(which.ToString(), eventPara);
            }
        }
    }

    /// <summary> BattleModeSelectType = 主界面上 , 玩家开启的战斗模式 , 例如: “任务”，“竞速” </summary>
    public void SetEventBattleModeSelect(BattleModeEnum which)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            // The same lookup pattern applied to BattleModeSelectInfoList.
            BattleModeSelectInfo info = BattleModeSelectInfoList.Find(t => t.smallItemEnum == which);
            Dictionary<string, object> eventPara = new Dictionary<string, object>();
            if (info != null)
            {
                TalkingDataGA.OnEvent(info.smallItemName, eventPara);
            }
            else
            {
                TalkingDataGA.OnEvent(which.ToString(), eventPara);
            }
        }
    }


    /// <summary>
    /// 记录所有等级
    /// </summary>
    /// <param name="playerLevel"></param>
    public void SetEventLevel(int playerLevel)
    {
        if (GameSetting.ins.isAllowedAnalytics)
        {
            Dictionary<string, object> eventPara = new Dictionary<string, object>();

            // Builds a separate event id for each level rather than passing the level as a
            // parameter; for example, level 12 gives "Level12".
            string eventId = "Level" + playerLevel.ToString();

            TalkingDataGA.OnEvent(eventId, eventPara);
            Debug.Log("记录游戏进度：" + eventId);
        }
    }

}
