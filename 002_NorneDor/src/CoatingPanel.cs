using System.Collections.Generic;
using UnityEngine;
using NorneDor;

/// <summary>
/// Coatings and flags of the ship in the selected dock. AllCoatingDateList holds, per ship class,
/// every appearance the config offers it (WarsAppearanceCfg, by AppearanceID) with the player's
/// ownership from the server, if any. The main menu's request for all docks sets IsOpenFormMainUI
/// and IsReceieve: its answer replaces the whole list and refreshes the main menu's ship. The
/// coating button's request, for the selected dock only, refreshes that ship's class and opens the
/// panel. The panel lists the coatings or the flags (CoatingSlectItem, copies of ItemPrototype);
/// choosing one previews it on the ship and opens its details (MidCoatingPanel), from where it is
/// bought or put on; the answers refresh the list. Expiry clocks of the listed items are kept in
/// ClickIDList and removed when the list is filled again. Body holds the panel's view; keep this
/// object active, since the main menu's answer arrives whether the panel is shown or not.
/// </summary>
public class CoatingPanel : BaseUIClass
{
    public enum State
    {
        Lock = 0,           //未拥有
        Unlock,             //永久拥有
        TimeLimitUnLock,    //限时拥有
        RealUseing,         //正在使用
        Preview,            //预览
        Local,              //仅配置
    }

    public enum CoatingType
    {
        Coating = 0,    //涂装
        Flag,           //信号旗
    }

    /// <summary>
    /// One appearance of a ship class: its config row, the player's ownership from the server
    /// (null when not owned) and whether it is a coating or a flag.
    /// </summary>
    public class CoatingorFlagDate
    {
        public WarsAppearanceCfg AppearanceCfgInfo;
        public MsgClass.PlayerAppearanceInfo AppearenceInfoServer;
        public CoatingType _CoatingType;
    }

    // Answers carry their request's number.
    private const SToCEventCode AnsAppearanceInfo = (SToCEventCode)CToSEventCode.GetPlayerAppearanceInfo;
    private const SToCEventCode AnsBuyAppearance = (SToCEventCode)CToSEventCode.ReqBuyAppearance;
    private const SToCEventCode AnsChangeAppearance = (SToCEventCode)CToSEventCode.ReqChangeAppearance;
    private const SToCEventCode AnsCheckAppearanceExpire = (SToCEventCode)CToSEventCode.CheckAppearanceExpire;

    /// <summary>
    /// Ship class -> AppearanceID -> appearance.
    /// </summary>
    public static Dictionary<int, Dictionary<int, CoatingorFlagDate>> AllCoatingDateList = new Dictionary<int, Dictionary<int, CoatingorFlagDate>>();
    /// <summary>
    /// The next appearance answer is the main menu's: it does not open the panel.
    /// </summary>
    public static bool IsOpenFormMainUI = false;
    /// <summary>
    /// The next appearance answer holds every dock's appearances and replaces the whole list.
    /// </summary>
    public static bool IsReceieve = false;

    /// <summary>
    /// Alarm ids of the listed items' expiry clocks.
    /// </summary>
    public List<int> ClickIDList = new List<int>();

    public GameObject Body;
    public GameObject ReturnBtn;
    public GameObject CoatingTabBtn;
    public GameObject FlagTabBtn;
    public CoatingSlectItem ItemPrototype;
    public MidCoatingPanel MidPanel;

    private CoatingType _showType = CoatingType.Coating;
    private List<CoatingSlectItem> _itemList = new List<CoatingSlectItem>();
    private CoatingSlectItem _clickItem;

    void Awake()
    {
        Body.SetActive(false);
        ItemPrototype.gameObject.SetActive(false);

        UGUIListener.Get(ReturnBtn).onClick = OnClickReturnBtn;
        UGUIListener.Get(CoatingTabBtn).onClick = OnClickCoatingTab;
        UGUIListener.Get(FlagTabBtn).onClick = OnClickFlagTab;

        NetManager.AddListener(AnsAppearanceInfo, _receiveAppearanceInfo);
        NetManager.AddListener(AnsBuyAppearance, _receiveBuyAppearance);
        NetManager.AddListener(AnsChangeAppearance, _receiveChangeAppearance);
        NetManager.AddListener(AnsCheckAppearanceExpire, _receiveCheckAppearanceExpire);

        MesgerEvent.AddEvent<CoatingSlectItem>(MesgerEvent.EventEnum.ClickSlectItem, _onClickSlectItem);
        MesgerEvent.AddEvent<CoatingSlectItem>(MesgerEvent.EventEnum.ClickSlectItemFlash, _onClickSlectItemFlash);
    }

    void OnDestroy()
    {
        UGUIListener.Get(ReturnBtn).onClick = null;
        UGUIListener.Get(CoatingTabBtn).onClick = null;
        UGUIListener.Get(FlagTabBtn).onClick = null;

        NetManager.RemoveListener(AnsAppearanceInfo, _receiveAppearanceInfo);
        NetManager.RemoveListener(AnsBuyAppearance, _receiveBuyAppearance);
        NetManager.RemoveListener(AnsChangeAppearance, _receiveChangeAppearance);
        NetManager.RemoveListener(AnsCheckAppearanceExpire, _receiveCheckAppearanceExpire);

        MesgerEvent.RemoveEvent<CoatingSlectItem>(MesgerEvent.EventEnum.ClickSlectItem, _onClickSlectItem);
        MesgerEvent.RemoveEvent<CoatingSlectItem>(MesgerEvent.EventEnum.ClickSlectItemFlash, _onClickSlectItemFlash);
    }

    public override void SetVisible(bool isVisible)
    {
        Body.SetActive(isVisible);
        if (isVisible)
        {
            _showType = CoatingType.Coating;
            _clickItem = null;
            MidPanel.gameObject.SetActive(false);
            _updateList(false);
        }
        else
        {
            _clearClocks();
        }
    }

    #region 列表
    /// <summary>
    /// Fills the items with the selected ship's appearances of the shown kind. With isFlash the
    /// chosen item refreshes its details instead of the ship's own appearance being chosen anew.
    /// </summary>
    void _updateList(bool isFlash)
    {
        _clearClocks();

        int dockID = Wars_Values.p_data.GetDockSelected();
        List<CoatingorFlagDate> showList = new List<CoatingorFlagDate>();
        int currentID = -1;
        if (dockID >= 0)
        {
            PlayerData.PLAYERSHIP ship = Wars_Values.p_data.p_ships[dockID];
            Dictionary<int, CoatingorFlagDate> dic;
            if (AllCoatingDateList.TryGetValue(ship.shipClass, out dic))
            {
                foreach (KeyValuePair<int, CoatingorFlagDate> pair in dic)
                {
                    if (pair.Value._CoatingType == _showType)
                    {
                        showList.Add(pair.Value);
                    }
                }
            }
            currentID = (_showType == CoatingType.Coating) ? ship.camouflage : ship.flagID;
        }

        for (int i = _itemList.Count; i < showList.Count; i++)
        {
            CoatingSlectItem item = Instantiate<CoatingSlectItem>(ItemPrototype).GetComponent<CoatingSlectItem>();
            item.transform.SetParent(ItemPrototype.transform.parent);
            item.transform.localScale = ItemPrototype.transform.localScale;
            _itemList.Add(item);
        }

        for (int i = 0; i < _itemList.Count; i++)
        {
            if (i < showList.Count)
            {
                _itemList[i].gameObject.SetActive(true);
                if (!isFlash)
                {
                    _itemList[i].m_ClickStae = CoatingSlectItem.ClickState.NotClick;
                }
                _itemList[i].Init(showList[i], currentID, isFlash);
            }
            else
            {
                _itemList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Removes the expiry clocks of the listed items.
    /// </summary>
    void _clearClocks()
    {
        // A removed clock's callback takes its id out of ClickIDList, so a copy is walked.
        int[] clockIDs = ClickIDList.ToArray();
        ClickIDList.Clear();
        if (MonoSingleton<TimeSystem>.Instance != null)
        {
            for (int i = 0; i < clockIDs.Length; i++)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(clockIDs[i]);
            }
        }
    }

    /// <summary>
    /// The appearances the config offers shipClass, each with the player's ownership from infos.
    /// </summary>
    static void _buildShipCoatings(int shipClass, List<MsgClass.PlayerAppearanceInfo> infos)
    {
        Dictionary<int, CoatingorFlagDate> dic = new Dictionary<int, CoatingorFlagDate>();
        List<WarsAppearanceCfg> cfgList = CfgMgr.Instance.GetFromMultipleDic<WarsAppearanceCfg>(CfgType.WarsAppearance, shipClass);
        if (cfgList != null)
        {
            for (int i = 0; i < cfgList.Count; i++)
            {
                CoatingorFlagDate date = new CoatingorFlagDate();
                date.AppearanceCfgInfo = cfgList[i];
                date._CoatingType = (cfgList[i].Type == GoodsType.FLAG) ? CoatingType.Flag : CoatingType.Coating;
                date.AppearenceInfoServer = infos.Find(t => t.shipClass == shipClass && t.appearanceID == cfgList[i].AppearanceID);
                dic[cfgList[i].AppearanceID] = date;
            }
        }
        AllCoatingDateList[shipClass] = dic;
    }

    static CoatingorFlagDate _findDate(int shipClass, int appearanceID)
    {
        Dictionary<int, CoatingorFlagDate> dic;
        CoatingorFlagDate date = null;
        if (AllCoatingDateList.TryGetValue(shipClass, out dic))
        {
            dic.TryGetValue(appearanceID, out date);
        }
        return date;
    }

    /// <summary>
    /// Shows the changes on the list, when it is shown, and on the main menu's ship.
    /// </summary>
    void _refresh()
    {
        if (Body.activeSelf)
        {
            _updateList(true);
        }
        MainMenuPanel mainMenu = UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel");
        if (mainMenu != null && mainMenu.gameObject.activeSelf)
        {
            mainMenu.ShowOnMainPanelFlashCoating();
        }
    }
    #endregion

    #region 网络
    void _receiveAppearanceInfo(SessionData sd)
    {
        MsgClass.Ans_GetPlayerAppearanceInfo data = sd.getData<MsgClass.Ans_GetPlayerAppearanceInfo>();
        // An answer with no appearances is an empty message, which arrives as no data.
        if (data == null)
        {
            data = new MsgClass.Ans_GetPlayerAppearanceInfo();
        }

        if (IsReceieve)
        {
            IsReceieve = false;
            AllCoatingDateList.Clear();
        }

        if (IsOpenFormMainUI)
        {
            IsOpenFormMainUI = false;

            List<int> shipClassList = new List<int>();
            for (int i = 0; i < Wars_Values.p_data.p_dockOwned; i++)
            {
                if (Wars_Values.p_data.p_ships[i].shipClass >= 0 && !shipClassList.Contains(Wars_Values.p_data.p_ships[i].shipClass))
                {
                    shipClassList.Add(Wars_Values.p_data.p_ships[i].shipClass);
                }
            }
            for (int i = 0; i < data.appearanceInfos.Count; i++)
            {
                if (!shipClassList.Contains(data.appearanceInfos[i].shipClass))
                {
                    shipClassList.Add(data.appearanceInfos[i].shipClass);
                }
            }
            for (int i = 0; i < shipClassList.Count; i++)
            {
                _buildShipCoatings(shipClassList[i], data.appearanceInfos);
            }

            UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").ShowOnMainPanelFlashCoating();
        }
        else
        {
            MessageBox.GotoNext(MessageBoxType.RequestDetailWaiting);

            int dockID = Wars_Values.p_data.GetDockSelected();
            if (dockID < 0 || Wars_Values.p_data.p_ships[dockID].shipClass < 0)
            {
                return;
            }
            _buildShipCoatings(Wars_Values.p_data.p_ships[dockID].shipClass, data.appearanceInfos);

            UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", false);
            SetVisible(true);
        }
    }

    /// <summary>
    /// A bought appearance arrives with its ownership.
    /// </summary>
    void _receiveBuyAppearance(SessionData sd)
    {
        MsgClass.Ans_NotifyAppearanceInfoUpdate data = sd.getData<MsgClass.Ans_NotifyAppearanceInfoUpdate>();
        if (data == null || data.appearanceInfo == null)
        {
            return;
        }
        CoatingorFlagDate date = _findDate(data.appearanceInfo.shipClass, data.appearanceInfo.appearanceID);
        if (date != null)
        {
            date.AppearenceInfoServer = data.appearanceInfo;
        }
        _refresh();
    }

    /// <summary>
    /// The dock's ship now wears the answered coating and flag.
    /// </summary>
    void _receiveChangeAppearance(SessionData sd)
    {
        MsgClass.Ans_ChangeAppearance data = sd.getData<MsgClass.Ans_ChangeAppearance>();
        if (data == null || data.dockID < 0 || data.dockID >= Wars_Values.p_data.p_ships.Length)
        {
            return;
        }
        Wars_Values.p_data.p_ships[data.dockID].camouflage = data.camouflage;
        Wars_Values.p_data.p_ships[data.dockID].flagID = data.flagID;
        _refresh();
    }

    /// <summary>
    /// An expired appearance of the selected ship is no longer owned, nor worn.
    /// </summary>
    void _receiveCheckAppearanceExpire(SessionData sd)
    {
        MsgClass.Ans_CheckAppearanceExpire data = sd.getData<MsgClass.Ans_CheckAppearanceExpire>();
        int dockID = Wars_Values.p_data.GetDockSelected();
        if (data == null || data.isExpire == 0 || dockID < 0)
        {
            return;
        }
        PlayerData.PLAYERSHIP ship = Wars_Values.p_data.p_ships[dockID];
        CoatingorFlagDate date = _findDate(ship.shipClass, data.appearanceID);
        if (date != null)
        {
            date.AppearenceInfoServer = null;
        }
        if (ship.camouflage == data.appearanceID)
        {
            ship.camouflage = -1;
        }
        if (ship.flagID == data.appearanceID)
        {
            ship.flagID = -1;
        }
        _refresh();
    }
    #endregion

    #region 点击
    /// <summary>
    /// The chosen item opens its details and is previewed on the ship with the ship's other
    /// appearance kind kept.
    /// </summary>
    void _onClickSlectItem(CoatingSlectItem item)
    {
        if (_clickItem != null && _clickItem != item)
        {
            _clickItem.m_ClickStae = CoatingSlectItem.ClickState.NotClick;
        }
        _clickItem = item;
        item.m_ClickStae = CoatingSlectItem.ClickState.Click;

        MidPanel.gameObject.SetActive(true);
        MidPanel.Init(item);

        int dockID = Wars_Values.p_data.GetDockSelected();
        if (dockID < 0)
        {
            return;
        }
        PlayerData.PLAYERSHIP ship = Wars_Values.p_data.p_ships[dockID];
        MainMenuPanel mainMenu = UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel");
        if (item.CoatingInfo._CoatingType == CoatingType.Coating)
        {
            mainMenu.ShowTheShipModel(item.CoatingInfo.AppearanceCfgInfo.AppearanceID, ship.flagID);
        }
        else
        {
            mainMenu.ShowTheShipModel(ship.camouflage, item.CoatingInfo.AppearanceCfgInfo.AppearanceID);
        }
    }

    /// <summary>
    /// The chosen item's details are shown again with its new state or time.
    /// </summary>
    void _onClickSlectItemFlash(CoatingSlectItem item)
    {
        if (item == _clickItem && MidPanel.gameObject.activeSelf)
        {
            MidPanel.Init(item);
        }
    }

    void OnClickCoatingTab(GameObject obj)
    {
        _showType = CoatingType.Coating;
        _clickItem = null;
        MidPanel.gameObject.SetActive(false);
        _updateList(false);
    }

    void OnClickFlagTab(GameObject obj)
    {
        _showType = CoatingType.Flag;
        _clickItem = null;
        MidPanel.gameObject.SetActive(false);
        _updateList(false);
    }

    void OnClickReturnBtn(GameObject obj)
    {
        SetVisible(false);
        UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", true);
    }
    #endregion
}
