/*
 * Shows the item inventory as pages of 12 slots drawn from Wars_Values.p_data.ItemList, with one
 * list entry per page. The current page is kept in _nowPage. The selected slot is whichever
 * IconBody the SelectEffect object is parented to, so GetSelectedSlotID and _clearSelect work
 * through that parent. Init, the page buttons and several server answers go through
 * _processPageAndPageButton, which sets the button states and the page label and redraws the
 * twelve slot widgets. _updateSlotCount writes the used/max count into the ReturnPanel title.
 * Arranging is sent to the server and then blocked for a few seconds by an alarm from TimeSystem.
 */
#region Namespaces

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MsgClass;
using NorneDor;
using static TimeSystem;

#endregion Namespaces

public class InventoryPanel : BaseUIClass
{
    #region Messages
    /// <summary>
    /// Ids of strings in Wars_Values.stringsDic for the title and the cooldown error.
    /// </summary>
    public const int InventoryMsg = 2210;
    public const int ArrangeCDMsg = 2222;
    #endregion Messages

    #region Inspector parameter

    public List<IconBody> InventoryList;
    public Text PageNum;

    public GameObject PackagePart;
    public GameObject SelectEffect;

    public GameObject PreviousPage;
    public GameObject NextPage;
    public GameObject RefreshBtn;
    public GameObject InvisBlockBtn;
    public GameObject BuySlotBtn;

    public ItemDescription DescriptionUI;

    public Button PreviousButton;
    public Button NextButton;

    public float MoveTime = 0.3f;
    public float MoveOffset = 603.85f;

    #endregion Inspector parameter

    #region private parameter

    /// <summary>
    /// True from an arrange answer until the alarm fires; _onRefresh refuses to arrange while it is
    /// set.
    /// </summary>
    private bool _isRefreshCoolDown = false;
    private int _nowPage;
    
    /// <summary>
    /// Cooldown length in seconds for the arrange alarm.
    /// </summary>
    private int _refreshTimeInterval = 5;
    private AlarmClock _refreshClock = new AlarmClock();
    /// <summary>
    /// Id of the pending alarm, or -1 when none; _removeClockCallBack resets it and OnDestroy uses
    /// it.
    /// </summary>
    private int _clockID = -1;

    /// <summary>
    /// WarsStore config id looked up when the buy-slot button is pressed.
    /// </summary>
    private int _addInventorySlotGoodsID = 1302;

    #endregion private parameter

    #region UI

    /// <summary>
    /// Each open or close hides the description and the selection marker. Opening also hands this
    /// panel to the ReturnPanel and goes back to the first page.
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        DescriptionUI.SetVisible(false);
        SelectEffect.SetActive(false);
        if (isVisible)
        {
            UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").SetOpenTypeAndOpen(ReturnPanel.OpenPanelType.Inventory, this);
            Init();
        }
    }

    /// <summary>
    /// Returns the index in InventoryList, not the inventory slot id. It returns -1 when
    /// SelectEffect sits elsewhere, as after _clearSelect.
    /// </summary>
    public int GetSelectedSlotID()
    {
        for (int i = 0; i < InventoryList.Count; ++i)
        {
            if (InventoryList[i].gameObject.transform == SelectEffect.transform.parent)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Same search, but returns the slot id the IconBody holds, which _receiveUpdateGoods compares
    /// against updated slots.
    /// </summary>
    public int GetSelectedInventorySlotID()
    {
        for (int i = 0; i < InventoryList.Count; ++i)
        {
            if (InventoryList[i].gameObject.transform == SelectEffect.transform.parent)
            {
                return InventoryList[i].GetSlotID();
            }
        }

        return -1;
    }

    public void SetDescriptionVisible(bool isVisible)
    {
        DescriptionUI.SetVisible(isVisible);
    }

    public ItemDescription GetDescriptionUI()
    {
        return DescriptionUI;
    }

    #endregion UI

    #region Network

    private void _addNetworkEvent()
    {
        EventClass.AddListener(SToCEventCode.Ans_PlayerWarsInfoChg, _receivePlayerWarsInfoChg);
        EventClass.AddListener(SToCEventCode.Ans_PlayerInventory, _receivePlayerInventory);
        EventClass.AddListener(SToCEventCode.Ans_UseGoods, _receiveUseGoods);
        EventClass.AddListener(SToCEventCode.Ans_UpdateGoods, _receiveUpdateGoods);
        EventClass.AddListener(SToCEventCode.Ans_ArrangeInventory, _receiveArrangeInventory);
    }

    private void _removeNetworkEvent()
    {
        EventClass.RemoveListener(SToCEventCode.Ans_PlayerWarsInfoChg, _receivePlayerWarsInfoChg);
        EventClass.RemoveListener(SToCEventCode.Ans_PlayerInventory, _receivePlayerInventory);
        EventClass.RemoveListener(SToCEventCode.Ans_UseGoods, _receiveUseGoods);
        EventClass.RemoveListener(SToCEventCode.Ans_UpdateGoods, _receiveUpdateGoods);
        EventClass.RemoveListener(SToCEventCode.Ans_ArrangeInventory, _receiveArrangeInventory);
    }

    private void _addDelegate()
    {
        UGUIListener.Get(PreviousPage).onClick = _onPreviousPage;
        UGUIListener.Get(NextPage).onClick = _onNextPage;
        UGUIListener.Get(RefreshBtn).onClick = _onRefresh;
        UGUIListener.Get(BuySlotBtn).onClick = _onBuySlot;
    }

    private void _removeDelegate()
    {
        UGUIListener.Get(PreviousPage).onClick = null;
        UGUIListener.Get(NextPage).onClick = null;
        UGUIListener.Get(RefreshBtn).onClick = null;
        UGUIListener.Get(BuySlotBtn).onClick = null;
    }

    /// <summary>
    /// Asks the server to arrange ITEM goods only; the answer arrives in _receiveArrangeInventory.
    /// </summary>
    private void _requestArrangeInventory()
    {
        try
        {
            Req_ArrangeInventory req = new Req_ArrangeInventory()
            {
                goodsType =(int)GoodsType.ITEM
            };
            NetManager.Send(req, CToSEventCode.Req_ArrangeInventory);
        }
        catch (System.Exception exception)
        {
            throw exception;
        }
    }

    #endregion Network

    #region Function

    public void Init()
    {
        _nowPage = 0;
        _processPageAndPageButton();
        _updateSlotCount();
    }

    #endregion Function

    #region Callback

    private void _onPreviousPage(GameObject obj)
    {
        // The click comes through UGUIListener, so the Button's interactable flag is checked here
        // by hand.
        if (!PreviousButton.interactable) return;
        _clearSelect();
        if (_nowPage > 0)
        {
            _nowPage--;
            _updateSelectedPageInventoryUI();
        }
        _processPageAndPageButton();
    }

    private void _onNextPage(GameObject obj)
    {
        if (!NextButton.interactable) return;
        _clearSelect();
        // This bound check keeps the page in range when there is a single page, because
        // _processPageAndPageButton leaves Next enabled on page 0.
        if (_nowPage < Wars_Values.p_data.ItemList.Count - 1)
        {
            _nowPage++;
            _updateSelectedPageInventoryUI();
        }
        _processPageAndPageButton();
    }

    private void _onRefresh(GameObject obj)
    {
        if (_isRefreshCoolDown)
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(ArrangeCDMsg);
            return;
        }
        else if (Wars_Values.p_data.ItemList.Count * 12 == Wars_Values.p_data.GetEmptySlotByType(GoodsType.ITEM))
        {
            return;
        }
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.ArrangeInventory);
        _requestArrangeInventory();
    }

    private void _onBuySlot(GameObject obj)
    {
        WarsStoreCfg data = CfgMgr.Instance.GetFromUniqueDic< WarsStoreCfg>(CfgType.WarsStore, _addInventorySlotGoodsID);
        if (data != null)
        {
            UIManager.ins.GetCompByName<ConfirmBuyPanel>("ConfirmBuyPanel").Init(data, null);
        }
    }

    private void _onBuyConfirm(int count)
    {
    }

    /// <summary>
    /// The page 0 case is checked first, so a one-page inventory keeps Next enabled. The label is
    /// 1-based, so page index 1 of 3 shows 2/3. The visible slots are then redrawn.
    /// </summary>
    private void _processPageAndPageButton()
    {
        if (_nowPage == 0)
        {
            PreviousButton.interactable = false;
            NextButton.interactable = true;
        }
        else if (_nowPage == Wars_Values.p_data.ItemList.Count - 1)
        {
            PreviousButton.interactable = true;
            NextButton.interactable = false;
        }
        else
        {
            PreviousButton.interactable = true;
            NextButton.interactable = true;
        }
        PageNum.text = (_nowPage + 1).ToString() + "/" + Wars_Values.p_data.ItemList.Count.ToString();
        _updateSelectedPageInventoryUI();
    }

    /// <summary>
    /// Moving SelectEffect back under the panel is what makes GetSelectedSlotID return -1
    /// afterwards. The description is also emptied and its owner and delegates dropped.
    /// </summary>
    private void _clearSelect()
    {
        SelectEffect.transform.SetParent(gameObject.transform, false);
        SelectEffect.SetActive(false);
        DescriptionUI.SetVisible(false);
        DescriptionUI.SetDescription(string.Empty, string.Empty, 0, string.Empty, string.Empty, false, 0.0);
        DescriptionUI.SetDescriptionOwner(null);
        DescriptionUI.SetUseDel(null);
        DescriptionUI.SetDropDel(null);
    }

    private void _receivePlayerWarsInfoChg(SessionData sd)
    {
        var data = sd.getData<Ans_PlayerWarsInfoChg>();
        if (data == null)
        {
            Debug.LogWarning("The _receivePlayerInventory data is null!!");
            return;
        }

        // Only a change to slot capacity re-pages. This updates the page count, the buttons and the title.
        if (data.goodsType == (int)GoodsType.GOODS_SLOT)
        {
            _processPageAndPageButton();
            _updateSlotCount();
        }
    }

    /// <summary>
    /// A full inventory answer may change the pages, so the selection is dropped before the count
    /// and page are redrawn.
    /// </summary>
    private void _receivePlayerInventory(SessionData sd)
    {
        var data = sd.getData<Ans_PlayerInventory>();
        if (data == null)
        {
            Debug.LogWarning("The _receivePlayerInventory data is null!!");
            return;
        }
        _clearSelect();
        _updateSlotCount();
        _processPageAndPageButton();
    }

    private void _receiveUseGoods(SessionData sd)
    {
        var data = sd.getData<Ans_UseGoods>();
        if (data == null)
        {
            Debug.LogWarning("The _receiveUseGoods data is null!!");
            return;
        }

        // isSound is declared inside the loop, so the sound plays once for each ITEM entry in the
        // list.
        List<GoodsInfo> removeList = data.goodsInfo;
        for (int i = 0; i < removeList.Count; ++i)
        {
            bool isSound = false;
            switch ((GoodsType)removeList[i].goodsType)
            {
                case GoodsType.ITEM:
                    if (!isSound)
                    {
                        SourceManager._instance.Play2DSound("Getting_Things");
                        isSound = true;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The UseItem box is advanced before the null check, so it moves on even when the data is
    /// missing.
    /// </summary>
    private void _receiveUpdateGoods(SessionData sd)
    {
        MessageBox.GotoNext(MessageBoxType.UseItem);
        var data = sd.getData<Ans_UpdateGoods>();
        if (data == null)
        {
            Debug.LogWarning("The _receiveUpdateGoods data is null!!");
            return;
        }

        List<PlayerGoodsInfo> updateList = data.playerGoodsInfo;
        for (int i = 0; i < updateList.Count; ++i)
        {
            switch ((GoodsType)updateList[i].goodsType)
            {
                case GoodsType.ITEM:
                    // When the updated slot is the selected one, the description hides if the item
                    // ran out and otherwise shows the new count.
                    if (GetSelectedInventorySlotID() == updateList[i].slotID)
                    {
                        ItemInfo info = Wars_Values.p_data.GetItemByID(updateList[i].slotID); 
                        if (info != null)
                        {
                            if (info.Count <= 0)
                            {
                                DescriptionUI.SetVisible(false);
                            }
                            else
                            {
                                DescriptionUI.SetVisible(true);
                                DescriptionUI.UpdateCount(info.Count);
                            }
                        }
                    }
                    // Redraws only if the slot lies on the visible page.
                    _updateInventoryUI(updateList[i].slotID);
                    break;
                default:
                    break;
            }
        }
        _updateSlotCount();
    }

    /// <summary>
    /// The same AlarmClock object is configured and added again on every answer. Its callback ends
    /// the cooldown after _refreshTimeInterval seconds, and the returned id is kept so OnDestroy
    /// can remove the alarm.
    /// </summary>
    private void _receiveArrangeInventory(SessionData sd)
    {
        MessageBox.GotoNext(MessageBoxType.ArrangeInventory);
        _refreshClock.TickType = AlarmClock.AlarmTickType.ByEnd;
        _refreshClock.CountSeconds = _refreshTimeInterval;
        _refreshClock.TimeUpCallback = (TimerDelegate)_alarmCallBack;
        _refreshClock.RemoveAlarmCallback = (RemoveTimerDelegate)_removeClockCallBack;
        _clockID = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref _refreshClock);

        _isRefreshCoolDown = true;
        _clearSelect();
        _updateSelectedPageInventoryUI();
    }

    private void _alarmCallBack(double timeleft, object extraArg)
    {
        _isRefreshCoolDown = false;
    }

    /// <summary>
    /// Only forgets the id when it is the alarm this panel registered.
    /// </summary>
    private void _removeClockCallBack(int id)
    {
        if (_clockID == id)
        {
            _clockID = -1;
        }
    }

    #endregion Callback

    #region Function

    /// <summary>
    /// Global slot ids run page by page: slot 27 is page 2, widget 3.
    /// </summary>
    private void _updateInventoryUI(int slotID)
    {
        int page = slotID / 12;
        if (page == _nowPage)
        {
            ItemInfo info = Wars_Values.p_data.GetItemByID(slotID);
            int id = slotID % 12;
            if (id < InventoryList.Count)
            {
                InventoryList[id].SetItem(slotID, info);
            }
        }
    }

    /// <summary>
    /// Expects each page list to hold 12 entries and InventoryList to have at least 12 widgets;
    /// widget i gets slot _nowPage * 12 + i.
    /// </summary>
    private void _updateSelectedPageInventoryUI()
    {
        if (_nowPage < Wars_Values.p_data.ItemList.Count)
        {
            for (int i = 0; i < 12; ++i)
            {
                ItemInfo info = Wars_Values.p_data.ItemList[_nowPage][i];
                InventoryList[i].SetItem(_nowPage * 12 + i, info);
            }
        }
    }

    /// <summary>
    /// Used slots are capacity minus empty ones: 3 pages with 10 empty slots show (26/36) after the
    /// title text.
    /// </summary>
    private void _updateSlotCount()
    {
        int max = Wars_Values.p_data.ItemList.Count * 12;
        int empty = Wars_Values.p_data.GetEmptySlotByType(GoodsType.ITEM);
        string text;
        Wars_Values.stringsDic.TryGetValue(InventoryMsg, out text);
        UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").SetTitle(text + "(" + (max - empty) + "/" + max + ")");
    }

    #endregion Function

    #region Override

    /// <summary>
    /// Listeners and button handlers live from Awake to OnDestroy, so server answers are handled
    /// even while the panel is hidden.
    /// </summary>
    private void Awake()
    {
        _addNetworkEvent();
        _addDelegate();
    }

    private void Start()
    {
        _nowPage = 0;
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        // A pending alarm is removed only while an id is held and TimeSystem still exists.
        if (_clockID >= 0 && MonoSingleton<TimeSystem>.Instance != null)
        {
            MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_clockID);
            _clockID = -1;
        }
        _removeDelegate();
        _removeNetworkEvent();
    }

    #endregion Override
}
