/*
 * Shows what promoting one officer costs and sends the promotion request when the player can pay
 * it. SetPromotionInfo draws the officer before promotion and a preview after, reads the cost rows
 * for the officer's TransferItem from the WarsOfficerTransfer config, and fills the money text and
 * requirement icons with held-over-needed counts. Pressing the promote button runs
 * _checkPromotionItem, which checks the level and the cost rows against Wars_Values.p_data and
 * builds the list of item stacks and officers to hand in. Only when that succeeds is a waiting box
 * shown and the request sent. An s_trans_rank reply shows a success message and redraws the panel
 * if it is still active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using NorneDor;

public class OfficerPromotionPanel : BaseUIClass
{
    public const int NeedItemMsg = 2131;
    public const int NeedLevelMsg = 2132;
    public const int NeedMoneyMsg = 2133;
    public const int PromotionMsg = 2134;
    public const int PromotionSuccessMsg = 2135;
    public const int PromotionIllegalMsg = 2107;

    public Text NeedItem;
    public Text NeedLevel;
    public Text NeedMoney;
    public Text MoneyNum;
    public Text PromotionText;

    public GameObject Return;
    public GameObject PromotionBtn;

    public OfficerSlotPanel OfficerSlotBefore;
    public OfficerSlotPanel OfficerSlotAfter;
    public List<AttachmentIcon> IconList;

    /// <summary>
    /// The officer last passed to SetPromotionInfo; both the promote request and the refresh after
    /// a reply use it, so SetPromotionInfo must run before the promote button is pressed.
    /// </summary>
    private WarsOfficerInfo _info;

    public void Init()
    {
    }

    public override void SetVisible(bool isVisible)
    {
        this.gameObject.SetActive(isVisible);

        if (isVisible)
        {
            Init();
        }
    }

    public void SetPromotionInfo(WarsOfficerInfo info) 
    {
        _info = info;
        WarsOfficerInfo tmpInfo = new WarsOfficerInfo();
        // The preview officer is built from TransferID with fixed values, one of them 1000 / 100 =
        // 10; its other stats are not copied from the current officer.
        tmpInfo.SetItem(info.TransferID, 0, 1, 0, (int)(OfficerInventoryPanel.BasicPropertyMax / 100), -1, -1, 0, -1);
        OfficerSlotBefore.SetOfficerInfo(-1, info);
        OfficerSlotAfter.SetOfficerInfo(-1, tmpInfo);

        List<WarsOfficerTransferCfg> transferItems = CfgMgr.Instance.GetFromMultipleDic<WarsOfficerTransferCfg>(CfgType.WarsOfficerTransfer, info.TransferItem);
        string tmpStr;
        Wars_Values.stringsDic.TryGetValue(NeedLevelMsg, out tmpStr);
        // The level needed is LvLimit, the same value _checkPromotionItem compares Lv against.
        NeedLevel.text = tmpStr + _info.LvLimit.ToString();

        int index = 0;
        for (int i = 0; i < transferItems.Count; i++) 
        {
            // Only the NORMAL_MONEY row goes to the money text; every other row, gold and medals
            // included, takes the next requirement icon in order.
            if (transferItems[i].Type == GoodsType.NORMAL_MONEY)
            {
                MoneyNum.text = transferItems[i].Number.ToString();
            }
            else 
            {
                // When the rows outnumber the icons, the method stops here and later rows are not
                // drawn.
                if (index >= IconList.Count)
                {
                    DebugHandler.LogWarning("The transfer items in table are too many!!");
                    return;
                }

                // The held amount is counted only for items and officers; other types show 0, e.g.
                // needing 5 medals shows "0/5".
                int itemHaveNum = 0;
                if (transferItems[i].Type == GoodsType.ITEM)
                {
                    itemHaveNum = Wars_Values.p_data.GetItemCount(transferItems[i].GoodsID);
                }
                else if (transferItems[i].Type == GoodsType.OFFICER)
                {
                    itemHaveNum = Wars_Values.p_data.GetOfficerCount(transferItems[i].GoodsID);
                }
                IconList[index].SetItemInfo(transferItems[i].GoodsID, transferItems[i].Type, itemHaveNum + "/" + transferItems[i].Number);
                index++;
            }
        }
    }

    #region Inner Event
    private void _addNetworkEvent() 
    {
        EventClass.AddListener(SToCEventCode.s_trans_rank, _receiveTransRank);
    }

    private void _removeNetworkEvent()
    {
        EventClass.RemoveListener(SToCEventCode.s_trans_rank, _receiveTransRank);
    }

    private void _addDelegate() 
    {
        UGUIListener.Get(Return).onClick = _onReturn;
        UGUIListener.Get(PromotionBtn).onClick = _onPromote;

        for (int i=0; i<IconList.Count; i++) 
        {
            IconList[i].RegistIconClickCallback(_onIconBtnPress);
        }
    }

    private void _removeDelegate()
    {
        UGUIListener.Get(Return).onClick = null;
        UGUIListener.Get(PromotionBtn).onClick = null;

        for (int i = 0; i < IconList.Count; i++)
        {
            IconList[i].RemoveIconClickCallback();
        }
    }

    /// <summary>
    /// Item info is forwarded to the inventory panel, which is found by name.
    /// </summary>
    private void _onIconBtnPress(string name, string desc, string icon) 
    {
        UIManager.ins.GetCompByName<OfficerInventoryPanel>("OfficerInventoryPanel").OpenItemInfo(name, desc, icon);
    }

    /// <summary>
    /// The request carries the officer being promoted and the hand-in list built by
    /// _checkPromotionItem.
    /// </summary>
    private void _requestTransRank(List<MsgClass.TransItem> list)
    {
        try
        {
            MsgClass.Req_TransRank data = new MsgClass.Req_TransRank();
            data.dataID = _info.ServerID;
            data.transItem.AddRange(list);
            NetManager.Send(data, CToSEventCode.c_trans_rank);
        }
        catch (System.Exception e)
        {
            throw e;
        }
    }

    private void _receiveTransRank(SessionData sd) 
    {
        // Every s_trans_rank reply leads here; the reply data is not read.
        MessageBox.Show(new MessageBoxInfo { contentStrId = PromotionSuccessMsg });
        MessageBox.GotoNext(MessageBoxType.TransRankWaiting);

        _updateUI();
    }
    
    private void _onReturn(GameObject obj)
    {
		SetVisible(false);
    }
    
    private void _onPromote(GameObject obj) 
    {
        List<MsgClass.TransItem> sendList;
        // Sends only when the check passes and has built the hand-in list; a failed check shows
        // PromotionIllegalMsg instead.
        if (_checkPromotionItem(_info.ServerID, out sendList))
        {
            Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.TransRankWaiting);
            _requestTransRank(sendList);
        }
        else 
        {
            MessageBox.Show(new MessageBoxInfo { contentStrId = PromotionIllegalMsg });
        }
	}

    /// <summary>
    /// Returns false when the officer is unknown, is below LvLimit, has no cost rows, or cannot
    /// cover a row; on true, itemList holds one entry per stack or officer to hand in. Money, gold
    /// and medals are only compared with the balance and add nothing to itemList.
    /// </summary>
    private bool _checkPromotionItem(int serverID, out List<MsgClass.TransItem> itemList) 
    {
        // itemList is assigned first so the out value exists on every false return, holding
        // whatever had been collected so far.
        itemList = new List<MsgClass.TransItem>();
        WarsOfficerInfo srcInfo;
        if (Wars_Values.p_data.OfficerDic.ContainsKey(serverID))
        {
            srcInfo = Wars_Values.p_data.OfficerDic[serverID];
        }
        else
        {
            return false;
        }

        //Check level
        if (srcInfo.Lv < srcInfo.LvLimit) 
        {
            return false;
        }

        //Check needed item
        Dictionary<int, List<WarsOfficerTransferCfg>> transOfficerList = CfgMgr.Instance.GetMultipleDic<WarsOfficerTransferCfg>(CfgType.WarsOfficerTransfer);
        List<WarsOfficerTransferCfg> transCfgList;
        if (!transOfficerList.TryGetValue(srcInfo.TransferItem, out transCfgList))
        {
            DebugHandler.LogError("Error! The transfer item list ID doesn't exist! ID: " + srcInfo.TransferItem);
            return false;
        }

        List<WarsOfficerInfo> officerListTmp = new List<WarsOfficerInfo>();
        for (int i = 0; i < transCfgList.Count; i++)
        {
            // What is still needed of this requirement; the table row itself stays as it is.
            int need = transCfgList[i].Number;
            switch (transCfgList[i].Type)
            {
                case GoodsType.ITEM:
                    // Scans every inventory row and position for non-empty stacks of the wanted
                    // item, taking from each in order until need reaches 0.
                    for (int j = 0; j < Wars_Values.p_data.ItemList.Count; j++)
                    {
                        for (int k=0; k< Wars_Values.p_data.ItemList[j].Length; k++)
                        {
                            if (Wars_Values.p_data.ItemList[j][k].ItemID == transCfgList[i].GoodsID && Wars_Values.p_data.ItemList[j][k].Count > 0)
                            {
                                MsgClass.TransItem transItem = new MsgClass.TransItem();
                                transItem.goodsType = (int)GoodsType.ITEM;
                                // Row and position are combined into one slot number, e.g. row 1,
                                // position 3 gives 15.
                                transItem.slotID = j * 12 + k;
                                transItem.goodsID = transCfgList[i].GoodsID;
                                // Takes at most what this stack holds; need keeps what is still
                                // needed. For example needing 5 from a stack of 3 uses 3 and
                                // leaves 2.
                                transItem.count = UnityEngine.Mathf.Min(Wars_Values.p_data.ItemList[j][k].Count, need);
                                itemList.Add(transItem);
                                // Needing 2 from a stack of 4 gives 4 - 2 = 2, which is not
                                // negative, so need becomes 0.
                                need = Wars_Values.p_data.ItemList[j][k].Count - need < 0 ? UnityEngine.Mathf.Abs((Wars_Values.p_data.ItemList[j][k].Count - need)) : 0;
                                if (need == 0)
                                {
                                    break;
                                }
                            }
                        }

                        if (need == 0)
                        {
                            break;
                        }
                    }

                    // Items still short after all stacks are scanned fail the whole check.
                    if (need > 0)
                    {
                        return false;
                    }
                    break;

                case GoodsType.OFFICER:
                    foreach (int officerKey in Wars_Values.p_data.OfficerDic.Keys)
                    {
                        // Candidate officers have a negative Dock and the wanted ID, and are not
                        // the officer being promoted.
                        if (Wars_Values.p_data.OfficerDic[officerKey].Dock < 0 && Wars_Values.p_data.OfficerDic[officerKey].ID == transCfgList[i].GoodsID && Wars_Values.p_data.OfficerDic[officerKey].ServerID != _info.ServerID)
                        {
                            officerListTmp.Add(Wars_Values.p_data.OfficerDic[officerKey]);
                        }
                    }

                    if (officerListTmp.Count < need)
                    {
                        return false;
                    }
                    else 
                    {
                        // Sorting ascending by level and then reversing puts the highest levels
                        // first, so those are handed in first.
                        officerListTmp.Sort((x, y) => x.Lv.CompareTo(y.Lv));
                        officerListTmp.Reverse();
                        for (int j = 0; j < officerListTmp.Count; j++) 
                        {
                            MsgClass.TransItem transItem = new MsgClass.TransItem();
                            transItem.goodsType = (int)GoodsType.OFFICER;
                            transItem.slotID = officerListTmp[j].ServerID;
                            transItem.goodsID = officerListTmp[j].ID;
                            transItem.count = 1;
                            itemList.Add(transItem);
                            // Each officer taken lowers need by one, e.g. 3 becomes 2, then 1,
                            // then 0, and the loop stops.
                            need = 1 - need < 0 ? UnityEngine.Mathf.Abs((1 - need)) : 0;
                            if (need == 0)
                            {
                                break;
                            }
                        }
                    }
                    break;

                case GoodsType.NORMAL_MONEY:
                    // Money is only compared with p_moneyN here; a row of 500 with 400 held fails.
                    if (transCfgList[i].Number > Wars_Values.p_data.p_moneyN)
                    {
                        return false;
                    }
                    break;

                case GoodsType.GOLD_MONEY:
                    if (transCfgList[i].Number > Wars_Values.p_data.p_moneyG)
                    {
                        return false;
                    }
                    break;

                case GoodsType.MEDAL:
                    if (transCfgList[i].Number > Wars_Values.p_data.p_Medal)
                    {
                        return false;
                    }
                    break;

                default:
                    break;
            }

            if (need == 0)
            {
                break;
            }
        }

        return true;
    }

    private void _updateUI()
    {
        // A reply that arrives while the panel is hidden does not redraw it.
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        SetPromotionInfo(_info);
    }
    #endregion

    void Awake()
    {
        // Both officer slots are set up before any SetPromotionInfo call can draw into them.
        OfficerSlotBefore.Init();
        OfficerSlotAfter.Init();

        string tmpStr;
        Wars_Values.stringsDic.TryGetValue(NeedItemMsg, out tmpStr);
        NeedItem.text = tmpStr;

        Wars_Values.stringsDic.TryGetValue(NeedMoneyMsg, out tmpStr);
        NeedMoney.text = tmpStr;

        Wars_Values.stringsDic.TryGetValue(PromotionMsg, out tmpStr);
        PromotionText.text = tmpStr;

        _addDelegate();
        _addNetworkEvent();
    }

    void OnDestroy()
    {
        _removeNetworkEvent();
        _removeDelegate();
    }
}
