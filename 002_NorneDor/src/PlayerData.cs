/*
 * Holds the client-side state of a player: account and SDK identifiers, currencies and battle
 * statistics, fixed-size ship, nation and record arrays, inventory pages, officers, mail, chat,
 * tasks and activities. The constructor preallocates every ship, nation and record slot, and Clear
 * resets those objects in place instead of replacing them. Assigning p_level runs the registered
 * level-change listeners or the guide check, or sets a flag when none is registered. Mail,
 * inventory and dock queries derive their results from these collections, and dock selection is
 * stored in PlayerPrefs and may be sent to the server. Several members go through the shared
 * Wars_Values.p_data instance rather than this one.
 */
using MsgClass;
using NorneDor;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerData
{
    /// <summary>
    /// Steps of the new player's progress (progress): 0 before a name is made.
    /// </summary>
    public enum PROGRESS
    {
        /// <summary>
        /// Values start at 1, so the initial progress of -1 and a progress of 0 both fall below
        /// every named step.
        /// </summary>
        CREATE_NAME = 1,
        SELECT_NATION = 2,
    }

    public delegate void OnPlayerLevelChgDel(int level);
    public delegate void CheckGuideDel();
    public delegate void OnValidateTimeChangeEvent();
    /// <summary>
    /// Raised by the ValidateTime setter on every assignment.
    /// </summary>
    public OnValidateTimeChangeEvent onValidateTimeChangeEvent;

    /// <summary>
    /// Page size for ItemList: GetItemByID and GetEmptySlotByType split a slot number into page and
    /// position with it.
    /// </summary>
    public const int InventorySlotPerPage = 12;     //每页格子数
    public const int TotalOfficerLimit = 500;       //玩家拥有所有officer的总数上限
    public const int MaxOfficerSlots = 5;           //舰娘装备Officer的槽数
    public const int MaxMailDisplay = 50;           //Mail显示上限
    /// <summary>
    /// Sizes p_ships and p_shipsRecord. GetEmptySlotByType also treats it as the maximum dock
    /// count.
    /// </summary>
    public const int MaxDockSlot = 100;         //玩家拥有最大船数量

    /// <summary>
    /// Stays -1 until assigned. It prefixes the PlayerPrefs key that stores the selected dock.
    /// </summary>
    public int id;              //账号ID
    /// <summary>
    /// This field and the four below are backing stores for lazily filled properties that query
    /// SDKHandler while they are null or empty.
    /// </summary>
    private string phoneImei;
    private string m_ApkVersionName;
    private string m_ApkVersionNum;
    private string m_SdkVersion;
    private string m_ChannelName;

    /// <summary>
    /// ClearTeamInfo empties and drops it on the shared instance. SetDockSelected reads it to
    /// decide whether to notify the server.
    /// </summary>
    public TeamInfo teamInfo;
    //-------------------------------------------------
    // 以下是SDK Data Attribute
    public int serverID = -1;
    public string ServerId = "0";
    public string ServerName = string.Empty;

    public Ans_CPInfoUpdate occupyPvpInfo; //奖励圈的信息

    public bool isPop = true; //是否为弹出界面表徵
    //-------------------------------------------------
    public string playerName;   //玩家名
    public bool isGotDataFromServer;    // 玩家信息是否从服务器获取 (包括基本 & 动态两部分 )
    public bool isGotShipInfoFromServer;               // 玩家船带属性是否从服务器获取
    public bool isGotMailFromServer;                   //
    public bool IsShowingPvpWaitTime = false; //  是否再显示PVP的等待时间

    public Dictionary<int, TechInfo> UnLockTechDic = new Dictionary<int, TechInfo>();  //按ShipClass存放

    public int p_moneyN;        //拥有的金币
    public int p_moneyG;        //拥有的钻石
    public int p_Medal;         //拥有的军勋（大航路海战中的奖牌）
    public int p_fuel;          //拥有的原油
    public int p_speaker;       //个人喇叭
    public int p_lastRecoverFuelTime;       //玩家上次恢复原油的时间（Sec）
    /// <summary>
    /// -1 until known. It bounds the SHIP scan in GetEmptySlotByType and is subtracted from
    /// MaxDockSlot for DOCK_SLOT.
    /// </summary>
    public int p_dockOwned;     //拥有船坞数量
    public int p_officerSlotsOwned;      //拥有的Officer容器个数
    public int UnreadMailCount; //未读邮件数量
    public double VipTime;          //VIP剩余时间(JAVA为妙REAL RAY为天)
    public int p_exp;           //经验
    public int shipSunk;        //船击沉数
    public int beSunked;        //船被击沉数
    public int win;             //获胜次数
    public int loss;            //失败次数
    public int duce;            //平局次数
    public double lastWinTime;      //最后获胜时间
    public int createTime;      //建立时间
    public int timeOffset;      // server - client 的时差 , 毫秒级别

    /// <summary>
    /// Starts at -1, so the first real assignment to p_level takes the guide-check path rather than
    /// the level-change path.
    /// </summary>
    private int _level;         //等级

    /// <summary>
    /// Each array is one page of InventorySlotPerPage slots; a global slot number maps to page slot
    /// / 12, position slot % 12.
    /// </summary>
    public List<ItemInfo[]> ItemList = new List<ItemInfo[]>();          //仓库信息
    public Dictionary<int, WarsOfficerInfo> OfficerDic = new Dictionary<int, WarsOfficerInfo>();        //Officer容器

    /// <summary>
    /// Source for SetAndSortDisplayMail, which rebuilds the three mail lists below from its values.
    /// </summary>
    public Dictionary<int, MailInfo> MailDic = new Dictionary<int, MailInfo>();      //收件箱
    public List<MailInfo> HighPriorityMailList = new List<MailInfo>();     //以createTime倒排的新版List
    public List<MailInfo> LowPriorityMailList = new List<MailInfo>();
    public List<MailInfo> ShowMailList = new List<MailInfo>();       //以createTime倒排
    public List<ProductBuyData> productBuyDataList = new List<ProductBuyData>();       //store物品列表

    /// <summary>
    /// Bit positions in TechInfo.Camouflage read by GetCamouflage; First is bit 0 and Eighth is bit
    /// 7.
    /// </summary>
    public enum CamouflageSet
    {
        First = 0,
        Second = 1,
        Third = 2,
        Fourth = 3,
        Fifth = 4,
        Sixth = 5,
        Seventh = 6,
        Eighth = 7
    }

    public enum NationType
    {
        American = 0,
        Japan = 1,
        Britain = 2,
        Germany = 3,
        Soviet = 4,
        Italy = 5,
        France = 6
    }

    [Serializable]
    public class ShipRecord
    {
        public string buildDate;        //建造日期
        public int shipSunk;        //击沉数
        public int win;     //获胜次数
        public string serviceTime;      //总服役时间

        public ShipRecord()
        {

        }

        public void Clear()
        {
            buildDate = string.Empty;
            shipSunk = 0;
            win = 0;
            serviceTime = string.Empty;
        }
    }
    /// <summary>
    /// The existing comment on the attribute marks it as required.
    /// </summary>
    [Serializable] //can't be removed
    public class TechInfo
    {
        public int ShipClass;       //船种类
        public int Exp;         //熟练
        public int Weapon;      //武装
        public int Protect;     //水防
        public int Performance; //性能
        public int Camouflage;      //迷彩
        public int Search;      //探索

        // value               Binary   hashCode
        // (1<<0)            00000000000000000000000000000001   1
        // (1<<1)            00000000000000000000000000000010   2
        // (1<<2)            00000000000000000000000000000100   4
        // (1<<3)            00000000000000000000000000001000   8
        // (1<<4)            00000000000000000000000000010000   16
        // (1<<5)            00000000000000000000000000100000   32
        // (1<<6)            00000000000000000000000001000000   64
        // (1<<7)            00000000000000000000000010000000   128
        // format : bit[0:(camoflage >> 0&1)] bit[1:(camoflage >> 1&1)] bit[2:(camoflage >> 2&1)] ...... bit[last:(camoflage >> 7&1)]
        private System.Collections.BitArray _camouflageBit = new System.Collections.BitArray(new int[] { 0 });
        /// <summary>
        /// Holds the Camouflage value the cached BitArray was built from, so the array is rebuilt
        /// only when Camouflage changes.
        /// </summary>
        private int[] _forCamouflageBit = new int[] { 0 };
        /// <summary>
        /// Example: Camouflage 5 is binary 101, so First and Third return true and Second returns
        /// false; BitArray maps bit 0 of the int to index 0.
        /// </summary>
        public bool GetCamouflage(CamouflageSet type)
        {
            if (_forCamouflageBit[0] != Camouflage)
            {
                _forCamouflageBit[0] = Camouflage;
                _camouflageBit = new System.Collections.BitArray(_forCamouflageBit);
            }
            return _camouflageBit.Get((int)type);
        }
        public void Clear()
        {
            ShipClass = 0;
            Exp = 0;
            Weapon = 0;
            Protect = 0;
            Performance = 0;
            Camouflage = 0;
            Search = 0;
        }
    }

    //---------------------------------------------------
    //    以下为角色动态属性
    //---------------------------------------------------
    public int progress = -1;				// 当前进度
    public bool isFirst = true;				// 当前经营事件是否为第一个进来的事件
    public int p_level                  // 玩家当前等级
    {
        get
        {
            return _level;
        }
        set
        {
            // Assigning the current value does nothing, including the analytics calls.
            if (_level != value)
            {
                // A previous level above zero means a level change: listeners get the new level.
                // With no listener registered, NeedChgHandler records the missed event.
                if (_level > 0)
                {
                    _level = value;
                    if (_onPlayerLevelChgHandler != null)
                    {
                        _onPlayerLevelChgHandler(value);
                    }
                    else
                    {
                        NeedChgHandler = true;
                    }
                }
                else
                {
                    // First assignment from -1 or 0, for example -1 to 5, triggers the guide check
                    // or sets NeedCheckGuideHandler. Going from 5 to 6 instead takes the branch
                    // above with 6.
                    _level = value;
                    if (_checkGuideHandler != null)
                    {
                        _checkGuideHandler();
                    }
                    else
                    {
                        NeedCheckGuideHandler = true;
                    }

                }
                GameAnalysticsHandler._ins.SetLevel(_level);
                GameAnalysticsHandler._ins.SetEventLevel(_level);
            }
        }
    }
    /// <summary>
    /// This class sets both flags but resets them only in the constructor and Clear.
    /// </summary>
    public bool NeedChgHandler = false;
    public bool NeedCheckGuideHandler = false;
    /// <summary>
    /// Index is the ship type. Neither the constructor nor Clear allocates it.
    /// </summary>
    public bool[] p_unlockedShips;    //解锁的船型 idx:ship Type,value:是否解锁
    /// <summary>
    /// Index is the dock slot; all MaxDockSlot entries exist from construction, and a shipClass
    /// below zero marks an empty slot.
    /// </summary>
    public PLAYERSHIP[] p_ships;                    //舰队中的船ID idx:ship slot position */
    /// <summary>
    /// Nine entries are allocated, while NationType names seven nations.
    /// </summary>
    public NATIONDATA[] p_nationData;                 //國籍data
    public ShipRecord[] p_shipsRecord;

    public WarsBattleEventPanel.BattleEventStatus EventStatus = WarsBattleEventPanel.BattleEventStatus.None;
    public double TaskResetTime = 0; //当前任务的过期时间 在这个过期时间之后 任务需要进行重置

    /// <summary>
    /// Multicast: every delegate added through SetLevelChgCallback runs, and one added twice runs
    /// twice.
    /// </summary>
    private OnPlayerLevelChgDel _onPlayerLevelChgHandler;
    private CheckGuideDel _checkGuideHandler;

    public int playerOldLevel = 0;                           //升级前等级

    public List<int> CompletedMissionList = new List<int>();
    public List<Task> m_TaskList = new List<Task>();

    public Dictionary<int, List<Ans_Chat>> chatInfoDic = new Dictionary<int, List<Ans_Chat>>();
    /// <summary>
    /// Six channel flags; Clear sets all of them to false.
    /// </summary>
    public bool[] chatChannelStates = new bool[6];   //idx:chat channel, value:yes or no

    public Ans_Chat world_AnsChatForMenu;                   //世界聊天内容是作为static的存在
    public List<Ans_Chat> other_AnsChatsForMenu = new List<Ans_Chat>();     //公会和组队频道的其他聊天内容
    public Ans_Chat curTargetPlayer_AnsChat;
    public List<Ans_Chat> preTargetPlayer_AnsChats = new List<Ans_Chat>();  //之前点击过的玩家信息
    public List<Ans_Chat> ansChatsForBattle = new List<Ans_Chat>();

    public int AnsChats_Index = 0;                        //玩家点击好友出现的聊天界面index
    public int curActivityChoiced_ActivityID = 0; //Actvity中被点击的活动ID

    public List<Activity> m_ActivityInfoList = new List<Activity>();
    public string curActivityItemChoiced_RewardID = null;//ActivityItem中被点击的部分的ID

    private List<PlayerActInfo> m_PlayerActInfoList = new List<PlayerActInfo>();
    /// <summary>
    /// Read through Wars_Values.p_data in the PlayerActInfoList setter; Clear sets it back to true.
    /// </summary>
    public bool isFirstLogin = true;

    public List<PlayerActInfo> m_SpecPlayerActInfoList = new List<PlayerActInfo>();
    public int curMonSignActID = -1;
    public int PlayerCumulativeGold;
    public bool isCarder = false;
    private int validateTime = 0;
    private double chatBanTimeStamp;       //聊天框禁言时间
    public int cmulateDays = 0;

    /// <summary>
    /// Allocating every slot object up front lets ship, nation and record indexes be used without
    /// null checks, and Clear later reuses these objects.
    /// </summary>
    public PlayerData()
    {
        this.p_ships = new PLAYERSHIP[MaxDockSlot];
        for (int i = 0; i < p_ships.Length; i++)
        {
            this.p_ships[i] = new PLAYERSHIP();
        }
        this.p_nationData = new NATIONDATA[9];
        for (int j = 0; j < p_nationData.Length; j++)
        {
            this.p_nationData[j] = new NATIONDATA();
        }
        this.p_shipsRecord = new ShipRecord[MaxDockSlot];
        for (int i = 0; i < p_shipsRecord.Length; i++)
        {
            p_shipsRecord[i] = new ShipRecord();
        }
        id = -1;
        playerName = string.Empty;
        progress = -1;
        isGotDataFromServer = false;
        isGotShipInfoFromServer = false;
        isGotMailFromServer = false;
        p_moneyN = 0;
        p_moneyG = 0;
        p_fuel = 0;
        p_speaker = 0;
        p_dockOwned = -1;
        // _dockSelected -1 makes GetDockSelected try PlayerPrefs on its first call.
        _dockSelected = -1;
        p_exp = 0;
        _level = -1;
        NeedChgHandler = false;
        NeedCheckGuideHandler = false;
        //--------------------------------------
        _onPlayerLevelChgHandler = null;
        _checkGuideHandler = null;
        EventStatus = WarsBattleEventPanel.BattleEventStatus.None;
    }
    /// <summary>
    /// A null or empty value triggers a new SDK query on each read until a non-empty value is
    /// cached; the setter overrides the cached value.
    /// </summary>
    public string imei
    {
        get
        {
            if (phoneImei == null || phoneImei.Equals(string.Empty))
                phoneImei = SDKHandler.ins.GetImei();
            return phoneImei;
        }
        set
        {
            phoneImei = value;
        }
    }

    public string apkVersionName
    {
        get
        {
            if (m_ApkVersionName == null || m_ApkVersionName.Equals(string.Empty))
                m_ApkVersionName = SDKHandler.ins.GetApkVersionName();

            return m_ApkVersionName;
        }
        set
        {
            m_ApkVersionName = value;
        }
    }

    public string apkVersionNum
    {
        get
        {
            if (m_ApkVersionNum == null || m_ApkVersionNum.Equals(string.Empty))
                m_ApkVersionNum = SDKHandler.ins.GetApkVersionNum();

            return m_ApkVersionNum;
        }
        set
        {
            m_ApkVersionNum = value;
        }
    }

    public string sdkVersion
    {
        get
        {
            if (m_SdkVersion == null || m_SdkVersion.Equals(string.Empty))
                m_SdkVersion = SDKHandler.ins.GetSdkVersion();

            return m_SdkVersion;
        }
        set
        {
            m_SdkVersion = value;
        }
    }

    public string channelName
    {
        get
        {
            if (m_ChannelName == null || m_ChannelName.Equals(string.Empty))
                m_ChannelName = SDKHandler.ins.GetChannelName();

            return m_ChannelName;
        }
        set
        {
            m_ChannelName = value;
        }
    }

    //-------------------------------------------------------------------------
    public void SetLevelChgCallback(OnPlayerLevelChgDel del)
    {
        // Adding rather than assigning keeps earlier listeners; RemoveLevelChgCallback detaches
        // one of them.
        _onPlayerLevelChgHandler += del;
    }

    public void RemoveLevelChgCallback(OnPlayerLevelChgDel del)
    {
        _onPlayerLevelChgHandler -= del;
    }

    public void SetCheckGuideCallback(CheckGuideDel del)
    {
        _checkGuideHandler += del;
    }

    public void RemoveCheckGuideCallback(CheckGuideDel del)
    {
        _checkGuideHandler -= del;
    }

    public List<MsgClass.PlayerActInfo> PlayerActInfoList
    {
        get { return m_PlayerActInfoList; }
        // Replaces the list object itself. When the shared instance is past its first login, the
        // new list is also handed to ServerEventMgr.
        set 
        { 
            m_PlayerActInfoList = value;

            //Note:修复[巴巴突袭兑换失效]问题时添加的
            //需求是下载服务器上限定活动检查列表就编辑本地合法列表
            if (!Wars_Values.p_data.isFirstLogin)
                Singleton<ServerEventMgr>.Instance.FirstUpdatePlayerActInfoList();
        }
    }

    /// <summary>
    /// Every numeric field uses -1 as "unset" after Clear, and shipClass below zero is how the
    /// other methods detect an empty dock.
    /// </summary>
    [Serializable]
    public class PLAYERSHIP
    {
        public class ARMOR
        {
            public int deckArmorF;
            public int deckArmorM;
            public int deckArmorR;
            public int beltArmorF;
            public int beltArmorM;
            public int beltArmorR;
        }

        public class GUN
        {
            public int gunID;
            public int aBullets;
            public int bBullets;
        }

        public int shipClass;
        public string shipName;
        public int level;
        public bool[] hasCamo = new bool[8];         //person.hasCamouflage
        public int repairTime;          //修復完了時間 UNIX Timestamp
        public int mainGuns;
        public int subGuns;
        public int torpGuns;
        public int dcGuns;
        public int displacement;
        public ARMOR armor = new ARMOR();
        /// <summary>
        /// Thirty-five gun slots, each with gunID -1 while empty.
        /// </summary>
        public GUN[] guns = new GUN[35];
        public WarsOfficerInfo[] officers = new WarsOfficerInfo[MaxOfficerSlots];
        public bool ready;              // 兵装取得済み
        public bool repair;             //修復終了状態
        public int repairCounter;       //  特殊要素用の修復秒数
        public int exp;             // 船の経験値
        public Wars_ObjectData shipInfo;
        public int camouflage; // 迷彩塗装使用設定
        public int flagID;     // 軍旗
        public string buildDate;        //建造日期
        public int shipSunk;        //击沉数
        public int beSunked;        //被击沉数
        public int win;     //获胜次数
        public int loss;        //败北次数
        public int duce;        //平局次数
        public int serviceTime;     //总服役时间
        public string lastWinTime;      //最后获胜时间

        //
        public PLAYERSHIP()
        {
            for (int camoflage = 0; camoflage < hasCamo.Length; camoflage++)
            {
                hasCamo[camoflage] = false;
            }
            for (int i = 0; i < guns.Length; i++)
            {
                guns[i] = new GUN();
                guns[i].gunID = -1;
            }
            for (int j = 0; j < officers.Length; j++)
            {
                officers[j] = new WarsOfficerInfo();
            }
            Clear();
        }

        /// <summary>
        /// Resets values in place and keeps the existing guns, officers and armor objects.
        /// </summary>
        public void Clear()
        {
            this.shipClass = -1;
            this.shipName = string.Empty;
            this.level = -1;
            this.repairTime = -1;
            this.mainGuns = -1;
            this.subGuns = -1;
            this.torpGuns = -1;
            this.dcGuns = -1;
            this.displacement = -1;
            this.ready = false;
            this.repair = false;
            this.repairCounter = -1;
            this.exp = 0;
            this.shipInfo = null;
            this.camouflage = -1;
            this.flagID = -1;
            for (int camoflage = 0; camoflage < hasCamo.Length; camoflage++)
            {
                hasCamo[camoflage] = false;
            }
            this.buildDate = string.Empty;
            this.shipSunk = 0;
            this.beSunked = 0;
            this.win = 0;
            this.loss = 0;
            this.duce = 0;
            this.serviceTime = 0;
            this.lastWinTime = string.Empty;
            this.armor.deckArmorF = -1;
            this.armor.deckArmorM = -1;
            this.armor.deckArmorR = -1;
            this.armor.beltArmorF = -1;
            this.armor.beltArmorM = -1;
            this.armor.beltArmorR = -1;
            for (int i = 0; i < guns.Length; i++)
            {
                guns[i].gunID = -1;
                guns[i].aBullets = -1;
                guns[i].bBullets = -1;
            }
            for (int j = 0; j < officers.Length; j++)
            {
                officers[j].Clear();
            }
        }
    }

    [Serializable]
    public class NATIONDATA
    {
        /// <summary>
        /// Starts at level 1, and Clear resets it to 1, not 0.
        /// </summary>
        public int nationLevel = 1;
        public int nationREXP;
        public NATIONDATA()
        {

        }

        public void Clear()
        {
            nationLevel = 1;
            nationREXP = 0;
        }
    }

    /// <summary>
    /// With nothing selected yet, restores the dock stored under "&lt;id&gt;SaveDockSelected", for
    /// example "1234SaveDockSelected" for id 1234, through SetDockSelected. Nothing is stored for
    /// an empty dock, so the result can stay -1.
    /// </summary>
    public int GetDockSelected()
    {
        if (_dockSelected < 0 && PlayerPrefs.HasKey(id.ToString() + "SaveDockSelected"))
        {
            SetDockSelected(PlayerPrefs.GetInt(id.ToString() + "SaveDockSelected"));
        }
        return _dockSelected;
    }

    public void SetDockSelected(int dockID)
    {
        // dockID indexes p_ships directly, so it must lie in 0 to 99. A ship whose details are not
        // ready is requested even if that dock is already selected.
        if((p_ships[dockID].shipClass >= 0)&&(Wars_Values.p_data.p_ships[dockID].ready == false))
        {
            Singleton<ServerEventMgr>.Instance.RequestShipDetail(dockID);
        }
        if (dockID == _dockSelected)
            return;
        // The choice is saved and may be sent to the server only for an occupied dock; an empty
        // dock is still selected locally.
        if (p_ships[dockID].shipClass >= 0)
        {
            PlayerPrefs.SetInt(id.ToString() + "SaveDockSelected", dockID);
            PlayerPrefs.Save();
            // In a team of more than one member, Req_ChangeShip is sent only when the member with
            // memberID 0 is another player.
            if (Wars_Values.p_data.teamInfo != null && Wars_Values.p_data.teamInfo.members.Count > 1)
            {
                if (Wars_Values.p_data.teamInfo.members.Find(t => t.memberID == 0).playerID != Wars_Values.p_data.id)
                {
                    Req_ChangeShip ins = new Req_ChangeShip();
                    ins.dockID = dockID;
                    NetManager.Send(ins, CToSEventCode.ChangeShip, null);
                }
            }
        }
        _dockSelected = dockID;
    }

    private int _dockSelected;  //选中船坞索引

    /// <summary>
    /// Example: slot 25 is page 2, position 1. It returns null when the page does not exist yet.
    /// </summary>
    public ItemInfo GetItemByID(int slotID)
    {
        int pageNum = slotID / InventorySlotPerPage;
        int slotNumOnPage = slotID % InventorySlotPerPage;
        if (pageNum < ItemList.Count)
        {
            return ItemList[pageNum][slotNumOnPage];
        }
        return null;
    }

    /// <summary>
    /// Sums Count over every slot whose ItemID matches, so the same item spread over several slots
    /// adds up.
    /// </summary>
    public int GetItemCount(int itemID)
    {
        int count = 0;
        for (int i = 0; i < ItemList.Count; i++)
        {
            for (int j = 0; j < ItemList[i].Length; j++)
            {
                if (ItemList[i][j].ItemID == itemID)
                {
                    count += ItemList[i][j].Count;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Counts officer entries with a matching ID, so it gives how many copies of one officer are
    /// owned.
    /// </summary>
    public int GetOfficerCount(int officerID)
    {
        int count = 0;
        foreach (int key in OfficerDic.Keys)
        {
            if (OfficerDic[key].ID == officerID)
            {
                count++;
            }
        }
        return count;
    }

    public int GetEmptySlotByType(NorneDor.GoodsType type)
    {
        int count = 0;
        switch (type)
        {
            case GoodsType.ITEM:
            default:
                // The ITEM branch also serves any unlisted type. It counts a slot as empty when
                // its ItemID or Count is not positive, and reads 12 entries per page.
                for (int page = 0; page < ItemList.Count; page++)
                {
                    for (int slot = 0; slot < InventorySlotPerPage; slot++)
                    {
                        if (ItemList[page][slot].ItemID <= 0 || ItemList[page][slot].Count <= 0)
                        {
                            count++;
                        }
                    }
                }
                break;
            case GoodsType.SHIP:
                // Only the first p_dockOwned docks count; a dock without a ship there adds one.
                for (int dockCnt = 0; dockCnt < p_dockOwned; dockCnt++)
                {
                    if (p_ships[dockCnt].shipClass < 0)
                    {
                        count++;
                    }
                }
                break;
            case GoodsType.OFFICER:
                // Capacity minus officers held; this is negative if OfficerDic holds more than
                // p_officerSlotsOwned.
                count = p_officerSlotsOwned - OfficerDic.Count;
                break;
            case GoodsType.DOCK_SLOT:
                count = MaxDockSlot - p_dockOwned;
                break;
        }
        return count;
    }

    public void SetAndSortDisplayMail()
    {
        ShowMailList.Clear();
        HighPriorityMailList.Clear();
        LowPriorityMailList.Clear();
        List<MailInfo> _masterList = new List<MailInfo>(MailDic.Values);
        // Sorting ascending by createTime and then reversing puts the newest mail first. List.Sort
        // is unstable, so mails with equal createTime may come in any order.
        _masterList.Sort(delegate(MailInfo x, MailInfo y)
                    {
                        return x.createTime.CompareTo(y.createTime);
                    });
        _masterList.Reverse();
        for (int i = 0; i < _masterList.Count; i++)
        {
            // Only the 50 newest mails are split. For example, with 60 mails the 10 oldest are
            // left out of all three lists.
            if (i < MaxMailDisplay)
            {
                if (_masterList[i].status != (int)MailBoxPanel.MailStatus.OldAndDrawed)
                {
                    HighPriorityMailList.Add(_masterList[i]);
                }
                else
                {
                    LowPriorityMailList.Add(_masterList[i]);
                }
            }
            else
            {
                break;
            }
        }
        // Mails that are not OldAndDrawed come first, and each group keeps the newest-first order.
        ShowMailList.AddRange(HighPriorityMailList);
        ShowMailList.AddRange(LowPriorityMailList);
    }

    public double ActivityResetTime;  //当前任务的过期时间 在这个过期时间之后 任务需要进行重置

    /// <summary>
    /// Returns the object to its constructed state but reuses the preallocated slot objects. It
    /// also drops every level and guide listener, so they must be registered again. Fields not
    /// reset here, such as p_Medal, keep their values.
    /// </summary>
    public void Clear()
    {
        id = -1;
        playerName = string.Empty;
        progress = -1;
        isGotDataFromServer = false;
        isGotShipInfoFromServer = false;
        isGotMailFromServer = false;
        p_moneyN = 0;
        p_moneyG = 0;
        p_fuel = 0;
        p_speaker = 0;
        p_dockOwned = -1;
        _dockSelected = -1;
        p_officerSlotsOwned = 0;
        UnreadMailCount = 0;
        VipTime = 0;
        p_exp = 0;
        shipSunk = 0;
        beSunked = 0;
        win = 0;
        loss = 0;
        duce = 0;
        lastWinTime = 0;
        timeOffset = 0;
        _level = -1;
        NeedChgHandler = false;
        NeedCheckGuideHandler = false;
        _onPlayerLevelChgHandler = null;
        _checkGuideHandler = null;

        // p_unlockedShips may be unassigned here, since the constructor does not
        // allocate it.
        for (int i = 0; p_unlockedShips != null && i < p_unlockedShips.Length; i++)
        {
            p_unlockedShips[i] = false;
        }
        for (int i = 0; i < p_ships.Length; i++)
        {
            p_ships[i].Clear();
        }
        for (int i = 0; i < p_nationData.Length; i++)
        {
            p_nationData[i].Clear();
        }
        for (int i = 0; i < p_shipsRecord.Length; i++)
        {
            p_shipsRecord[i].Clear();
        }
        UnLockTechDic.Clear();
        ItemList.Clear();
        OfficerDic.Clear();
        MailDic.Clear();
        ShowMailList.Clear();
        HighPriorityMailList.Clear();
        LowPriorityMailList.Clear();
        CompletedMissionList.Clear();
        m_TaskList.Clear();
        TaskResetTime = 0;
        chatInfoDic.Clear();
        for (int i = 0; i < chatChannelStates.Length; i++)
        {
            chatChannelStates[i] = false;
        }
        world_AnsChatForMenu = null;
        other_AnsChatsForMenu.Clear();
        ansChatsForBattle.Clear();
        ClearTeamInfo();

        productBuyDataList.Clear(); //数据中心

        isFirst = true;
        curTargetPlayer_AnsChat = null;
        preTargetPlayer_AnsChats.Clear();
        AnsChats_Index = 0;
        m_ActivityInfoList.Clear();
        m_PlayerActInfoList.Clear();
        m_SpecPlayerActInfoList.Clear();
        curActivityChoiced_ActivityID = 0;
        curActivityItemChoiced_RewardID = null;
        PlayerCumulativeGold = 0;
        isCarder = false;
        validateTime = 0;
        cmulateDays = 0;
        isFirstLogin = true;
        curMonSignActID = -1;
        isPop = true;
        IsShowingPvpWaitTime = false;
        EventStatus = WarsBattleEventPanel.BattleEventStatus.None;
        ChatBanTimeStamp = 0;
    }

    public Dictionary<int, Dictionary<int, float>> shipsPartPropertyDic = new Dictionary<int, Dictionary<int, float>>();  //key:ship.no,value:(key:(int)W_Enum.ShipINITIALIZE,value:property.value)

    /// <summary>
    /// Works on the shared Wars_Values.p_data rather than on this instance: it empties the member
    /// list before dropping the team.
    /// </summary>
    private void ClearTeamInfo()
    {
        if (Wars_Values.p_data.teamInfo != null)
        {
            if (Wars_Values.p_data.teamInfo.members != null)
            {
                if (Wars_Values.p_data.teamInfo.members.Count > 0)
                    Wars_Values.p_data.teamInfo.members.Clear();
            }
            Wars_Values.p_data.teamInfo = null;
        }
    }

    public int ValidateTime
    {
        get { return validateTime; }
        // The event fires on every assignment, even when the value is unchanged.
        set
        {
            validateTime = value;
            if (onValidateTimeChangeEvent != null)
            {
                onValidateTimeChangeEvent();
            }

        }
    }

    public double ChatBanTimeStamp
    {
        get
        {
            return chatBanTimeStamp;
        }
        set
        {
            chatBanTimeStamp = value;
        }
    }
}
