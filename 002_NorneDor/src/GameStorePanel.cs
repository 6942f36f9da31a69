/*
 * Runs the store screen: opening it may fetch purchase data from the server, loads the store
 * config once, and shows one product group picked with a row of bottom tab buttons. Each group's
 * items are made from a prefab the first time the group is shown and cached by group index. After
 * that they are only moved between the visible content parent and a parking parent. Server
 * buy-data messages refresh the visible items and money changes refresh the gold and medal labels.
 * FastBuyGold opens the store over another panel, and the return button later restores that panel.
 */
using NorneDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameStorePanel : BaseUIClass
{    
    /// <summary>
    /// Static, so any code can raise it to make the next SetVisible(true) fetch again; calling Init
    /// directly never sends the request.
    /// </summary>
    public static bool IsNeedRefreshData = true;

    public Text m_TitleText;

    public GameObject Btn_Return;
    /// <summary>
    /// AddDelegate attaches each button's array position to it, so button i shows the configs whose
    /// GroupType equals i.
    /// </summary>
    public GameObject[] Bottom_Buttons;
    /// <summary>
    /// Awake fills both lists in Bottom_Buttons order, so BtnImage[i] and BtnText[i] belong to
    /// button i.
    /// </summary>
    private List<Text> BtnText = new List<Text>();
    private List<Image> BtnImage = new List<Image>();
    public RectTransform m_SelectBKTrans;
    /// <summary>
    /// Unselected text is grey and selected text white; the two image colours differ only in alpha,
    /// 1 when selected and 0.5 when not.
    /// </summary>
    private Color UnSelectCor = new Color(167 / 255f, 175 / 255f, 179 / 255f, 1);
    private Color SelectCor = new Color(255/255f, 255/255f, 255/255f, 1);
    private Color SelectImageCor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 1);
    private Color UnSelectImageCor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 0.5f);

    public Text m_GoldText;
    public Text m_MedalText;
    public Transform m_TempParent;
    public ScrollRect m_PropsScrollRect;
    public SendGoodsPanel m_SendGoodsPanel;
    public GameObject m_StorePropPrefab;
    public Transform m_PropsTrans;

    /// <summary>
    /// Maps a group index to its instantiated items; the entry is created the first time the group
    /// is shown and reused afterwards.
    /// </summary>
    private Dictionary<int, List<GameObject>> m_AllPropsDic = new Dictionary<int, List<GameObject>>();
    /// <summary>
    /// Holds the Nation of each item in creation order; only groups whose StoreGroupCfg has
    /// IsShowFlag and at least one config get an entry.
    /// </summary>
    private Dictionary<int, List<int>> m_FlagsDic = new Dictionary<int, List<int>>();
    private Dictionary<int, StoreGroupCfg> m_StoreGroupCfgDic;
    private List<WarsStoreCfg> m_StoreCfgList = new List<WarsStoreCfg>();
    private BaseUIClass m_FastBuyClass;
    private bool m_IsHasReturnPanel = false;   //快速购买金币面板运行时，回退按钮下，是否存在ReturnPanel
    /// <summary>
    /// Index of the group now shown, or -1 after Reset; it lets a click on the current tab be
    /// ignored and tells ShowWhichGroup which items to park.
    /// </summary>
    private int m_LastIndex = -1;

    public GameObject m_FastGoldBtn;

    /// <summary>
    /// Showing always starts on tab 0; hiding first parks the current items, so the next showing
    /// rebuilds the tab state.
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            RequestServer();
            Init(0);
        }
        else
        {
            Reset();
            gameObject.SetActive(false);
        }
    }

    private void RequestServer()
    {
        // The request is sent only while the static flag is raised (it starts raised, so the
        // first opening fetches). It is cleared right after sending, so each raised flag causes a
        // single request.
        if (IsNeedRefreshData)
        {
            MsgClass.Req_GetProductBuyData req = new MsgClass.Req_GetProductBuyData();
            NetManager.Send(req, CToSEventCode.Req_GetProductBuyData, null);
            IsNeedRefreshData = false;
        }
    }

    /// <summary>
    /// Moves the current group's items under m_TempParent and clears m_LastIndex, so the next click
    /// on any tab, even the one last shown, is not skipped.
    /// </summary>
    private void Reset()
    {
        if (m_LastIndex != -1)
        {
            if (m_LastIndex >= 0)
            {
                List<GameObject> objList = null;
                m_AllPropsDic.TryGetValue(m_LastIndex, out objList);
                if (objList != null)
                {
                    if (objList.Count > 0)
                    {
                        for (int i = 0; i < m_AllPropsDic[m_LastIndex].Count; i++)
                        {
                            m_AllPropsDic[m_LastIndex][i].transform.SetParent(m_TempParent);
                        }
                    }
                }
            }
            m_LastIndex = -1;
        }
    }

    /// <summary>
    /// whichFirst is a position in Bottom_Buttons and must be below its length; Init(5) needs at
    /// least six buttons.
    /// </summary>
    public void Init(int whichFirst)
    {
        gameObject.SetActive(true);
        InitData();
        InitShow(whichFirst);

        Singleton<CommonFunc>.Instance.CheckPvpTimeAtOpen();
    }

    private void InitData()
    {
        // The list is filled only on the first opening; later openings reuse it.
        if (m_StoreCfgList.Count == 0)
        {
            var dic = Singleton<CfgMgr>.Instance.GetUniqueDic<WarsStoreCfg>(CfgType.WarsStore);
            foreach (var item in dic)
            {
                m_StoreCfgList.Add(item.Value);
            }
        }
    }

    private void InitShow(int whichFirst)
    {
        m_GoldText.text = Wars_Values.p_data.p_moneyG.ToString();
        m_MedalText.text = Wars_Values.p_data.p_Medal.ToString();
        // Goes through the click handler, so its early returns still apply: a tab that is blocked
        // or already shown leaves the display as it is.
        OnBottomButtonClick(Bottom_Buttons[whichFirst]);
        m_PropsScrollRect.horizontalNormalizedPosition = 0;
    }

    private void Awake()
    {
        AddDelegate();
        // Each button needs a first child with an Image below it, and each such Image needs a Text
        // below it.
        for (int i = 0; i < Bottom_Buttons.Length; i++)
        {
            BtnImage.Add(Bottom_Buttons[i].transform.GetChild(0).GetComponentInChildren<Image>());
        }

        for (int i = 0; i < BtnImage.Count; i++)
        {
            BtnText.Add(BtnImage[i].transform.GetComponentInChildren<Text>());
        }
    }

    void OnDestroy()
    {
        RemoveDelegate();
    }

    private void AddDelegate()
    {
        UGUIListener.Get(Btn_Return).onClickNoSound = OnButtonReturnClick;

        for (int i = 0; i < Bottom_Buttons.Length; i++)
        {
            // OnBottomButtonClick reads this stored i back as the group index.
            UIContext.Attach(Bottom_Buttons[i],i);
            UGUIListener.Get(Bottom_Buttons[i]).onClick = OnBottomButtonClick;
        }

        EventClass.AddListener(SToCEventCode.HaveChangeMoney, _receiveMoneyChange);
        EventClass.AddListener(SToCEventCode.Ans_BuyProduct, _receiveBuyProduct);
        EventClass.AddListener(SToCEventCode.Ans_GetProductBuyData, _receiveUpdateProductBuyData);
        // The reply to the request and the unsolicited push share one handler.
        EventClass.AddListener(SToCEventCode.Evt_ProductBuyData, _receiveUpdateProductBuyData);

        UGUIListener.Get(m_FastGoldBtn).onClick = OnClickFastGoldBtn;
    }

    private void _receiveBuyProduct(SessionData sd)
    {
        DebugHandler.Log("2501 ConfirmBuyPanel._receiveBuyProduct");
        MsgClass.Ans_BuyProduct ans = sd.getData<MsgClass.Ans_BuyProduct>();
        // retCode 0 selects message 731; any other value selects 732.
        int errorCode = (ans.retCode == 0) ? 731 : 732;
        MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(errorCode);
    }

    private void _receiveUpdateProductBuyData(SessionData sd)
    {
        // Skipped while hidden; ShowWhichGroup calls UpdatePropsShow anyway when the store is next
        // shown.
        if (gameObject.activeSelf)
        {
            DebugHandler.Log("2504或2505 GameStorePanel.UpdateProductBuyData");
            UpdatePropsShow();
        }
    }

    private void UpdatePropsShow()
    {
        // Only children of m_PropsTrans are visited, so parked items of other groups are not
        // touched. Each item carries the config ID attached when it was created.
        for (int i = 0; i < m_PropsTrans.childCount; i++)
        {
            GameObject prop = m_PropsTrans.GetChild(i).gameObject;
            int proID = UIContext.Get<int>(prop);
            Singleton<CommonFunc>.Instance.IsShowProp(prop, proID);
        }
    }

    private void RemoveDelegate()
    {
        UGUIListener.Get(Btn_Return).onClickNoSound = null;

        for (int i = 0; i < Bottom_Buttons.Length; i++)
        {
            UIContext.Dettach(Bottom_Buttons[i]);
            UGUIListener.Get(Bottom_Buttons[i]).onClick = null;
        }

        EventClass.RemoveListener(SToCEventCode.HaveChangeMoney, _receiveMoneyChange);
        EventClass.RemoveListener(SToCEventCode.Ans_BuyProduct, _receiveBuyProduct);
        EventClass.RemoveListener(SToCEventCode.Ans_GetProductBuyData, _receiveUpdateProductBuyData);
        EventClass.RemoveListener(SToCEventCode.Evt_ProductBuyData, _receiveUpdateProductBuyData);

        UGUIListener.Get(m_FastGoldBtn).onClick = null;
    }

    private void OnButtonReturnClick(GameObject obj)
    {
        SourceManager._instance.Play2DSound("Click2");
        // With no stored caller the store was opened normally, and closing goes back to the main
        // menu. Otherwise the panel saved by FastBuyGold is restored, undoing what FastBuyGold
        // hid.
        if (m_FastBuyClass == null)
        {
            SetVisible(false);
            UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", true);
            Singleton<CommonFunc>.Instance.CheckPvpTimeAtClose(true);
        }
        else
        {
            if (m_IsHasReturnPanel)
            {
                UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").SetVisible(true);
            }
            SetVisible(false);
            m_FastBuyClass.gameObject.SetActive(true);
            // For the main menu, either the countdown panel and waiting mode come back while a PvP
            // wait is showing, or the right bar returns.
            if (m_FastBuyClass is MainMenuPanel)
            {
                if (Wars_Values.p_data.IsShowingPvpWaitTime)
                {
                    var timePanelObj = UIManager.ins.GetCompByName<CountDownTimePanel>("CountDownTimePanel").gameObject;
                    timePanelObj.SetActive(true);
                    UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").EnableWaitingBattleMode(true);
                }
                else
                {
                    UIManager.ins.GetCompByName<RightBarPanel>("RightBarPanel").SetVisible(true);
                }
            }
            // Cleared so that a later normal opening closes to the main menu.
            m_FastBuyClass = null;
        }
    }

    private void OnBottomButtonClick(GameObject obj)
    {
        int index = UIContext.Get<int>(obj);

        // Tab 1 never opens; it only shows message 55.
        if (index == 1)
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(55);
            return;
        }

        if (m_LastIndex == index)
        {
            return;
        }

        // The tab whose index equals EnumProductGroup.GooglePlay is refused unless the SDK is
        // enabled.
        if (!GameSetting.ins.IsOpenSDK && index == (int)EnumProductGroup.GooglePlay)
        {
            Singleton<CommonFunc>.Instance.ShowNotOpened();
            return;
        }
        // m_LastIndex is set only after ShowWhichGroup, which still needs the old value to park
        // the previous group's items.
        ShowWhichGroup(index);
        ChangeBottomButtonsStatus(index);
        m_LastIndex = index;
    }

    private void ShowWhichGroup(int groupIndex)
    {
        // The selection background moves under the chosen button's parent, is reset, placed at a
        // fixed offset and made the first sibling so it draws behind the button.
        m_SelectBKTrans.SetParent(Bottom_Buttons[groupIndex].transform.parent);
        for (int i = 0; i < Bottom_Buttons.Length; i++)
        {
            if (i != groupIndex)
            {
                BtnImage[i].color = UnSelectImageCor;
                BtnText[i].color = UnSelectCor;
            }
            else
            {
                BtnImage[i].color = SelectImageCor;
                BtnText[i].color = SelectCor;
            }
        }
        Singleton<CommonFunc>.Instance.NormalizeTrans(m_SelectBKTrans);
        m_SelectBKTrans.anchoredPosition = new Vector2(1.45f, 0.9f);
        m_SelectBKTrans.SetAsFirstSibling();

        // Parks the previously shown group under m_TempParent so only the new group stays under
        // m_PropsTrans.
        if (m_LastIndex >= 0)
        {
            List<GameObject> objList = null;
            m_AllPropsDic.TryGetValue(m_LastIndex, out objList);
            if (objList != null)
            {
                if (objList.Count > 0)
                {
                    for (int i = 0; i < m_AllPropsDic[m_LastIndex].Count; i++)
                    {
                        m_AllPropsDic[m_LastIndex][i].transform.SetParent(m_TempParent);
                    }
                }
            }
        }
        List<GameObject> currentProps = null;
        m_AllPropsDic.TryGetValue(groupIndex, out currentProps);
        // First showing of this group: the empty list is stored at once, so later showings take
        // the reuse branch.
        if (currentProps == null)
        {          
            currentProps = new List<GameObject>();
            m_AllPropsDic.Add(groupIndex, currentProps);
            List<WarsStoreCfg> cfgs = m_StoreCfgList.FindAll(
            t => t.GroupType == groupIndex
            );
            List<int> flagList = null;

            StoreGroupCfg groupCfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<StoreGroupCfg>(CfgType.StoreGroup, groupIndex);
            // The looked-up config is used without a null check, so every group index that reaches
            // this point needs a StoreGroupCfg entry.
            if (groupCfg.IsShowFlag && cfgs.Count > 0)
            {
                flagList = new List<int>();
                // This Add cannot hit an existing key, because this branch runs only once per
                // group index.
                m_FlagsDic.Add(groupIndex, flagList);
            }
            for (int k = 0; k < cfgs.Count; k++)
            {
                GameObject obj = GameObject.Instantiate(m_StorePropPrefab);
                // Rotation and scale are reset after reparenting so new items match the content
                // layout.
                obj.transform.SetParent(m_PropsTrans);
                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                StoreProp sp = obj.GetComponent<StoreProp>();
                sp.Show(cfgs[k]);
                obj.SetActive(true);
                // UpdatePropsShow reads this config ID back.
                UIContext.Attach(obj, cfgs[k].ID);
                currentProps.Add(obj);
                if (m_FlagsDic.ContainsKey(groupIndex))
                {
                    flagList.Add(cfgs[k].Nation);
                }
            }
            flagList = null;
        }
        else
        {
            // Cached items are put back in creation order and reactivated; no new instances are
            // made.
            if (currentProps.Count > 0)
            {
                for (int i = 0; i < currentProps.Count; i++)
                {
                    currentProps[i].transform.SetParent(m_PropsTrans);
                    currentProps[i].transform.localEulerAngles = Vector3.zero;
                    currentProps[i].transform.localScale = Vector3.one;
                    currentProps[i].SetActive(true);
                }
            }
        }
        // Runs on every showing, because buy data may have changed while the items were parked.
        UpdatePropsShow();
        m_PropsScrollRect.horizontalNormalizedPosition = 0;
    }

    private void ChangeBottomButtonsStatus(int newIndex)
    {
    }

    #region Message Handle
    private void _receiveMoneyChange(SessionData data)
    {
        DebugHandler.Log("GameStorePanel._receiveMoneyChange");
        m_GoldText.text = Wars_Values.p_data.p_moneyG.ToString();
        m_MedalText.text = Wars_Values.p_data.p_Medal.ToString();
    }
    #endregion

    /// <summary>
    /// Hides the caller, the right bar when the caller is the main menu, and the ReturnPanel when
    /// isHasReturnPanel is true. It then opens on tab 5 through Init, which sends no buy-data
    /// request. OnButtonReturnClick reverses these steps.
    /// </summary>
    public void FastBuyGold(BaseUIClass uiClass, bool isHasReturnPanel = true)
    {
        m_FastBuyClass = uiClass;
        m_IsHasReturnPanel = isHasReturnPanel;
        uiClass.gameObject.SetActive(false);
        if (m_FastBuyClass is MainMenuPanel)
        {
            UIManager.ins.GetCompByName<RightBarPanel>("RightBarPanel").SetVisible(false);
        }
        if (isHasReturnPanel)
        {
            UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").gameObject.SetActive(false);
        }
        Init(5);
    }

    private void OnClickFastGoldBtn(GameObject obj)
    {
        // Switches to tab 5 inside the store; if tab 5 is already shown, the click handler's early
        // return leaves it unchanged, while the labels are still refreshed.
        Init(5);
    }
}
