/*
 * Shows the player's officers as a grid of OfficerIcon clones, filtered by a bit set of job and
 * nation choices and sorted in ascending order by a chosen key. Data comes from
 * Wars_Values.p_data.OfficerDic. Awake hooks three server events and may request the officer list,
 * and each reply rebuilds or refreshes the icons through FilterShowList, SortByType and then
 * _updateAll or _updateOne. _listForShow holds the filtered officers in display order, and entry i
 * is drawn by _officerList[i]. Two entry paths, stored by SetType, decide what the ID card shows
 * and which panel the Return button reopens.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using NorneDor;

public class OfficerInventoryPanel : BaseUIClass
{
    /// <summary>
    /// Each member is a bit index in _filterBitFlag: None is 0, the jobs are 1 to 8 and the nations
    /// 9 to 15, with Count (16) bounding the loop in FilterShowList.
    /// </summary>
    public enum FilterType
    { 
        None,

        //Job
        Gunner,
        Engineer,
        Observer,
        Signaller,
        Commander,
        Medic,
        DamageControl,
        AirBoss,

        //Nation
        American,
        Japan,
        Britain,
        Germany,
        Soviet,
        Italy,
        France,

        Count,
    };

    public enum SortType
    {
        Level,
        Rank,
        PublishDate,
    };

    public enum OIOMenuType
    {
        Filter,
        Sort,
    };

    public enum OfficerModifyType
    {
        Aboard = 1,
        Disembark = 2,
        Dismiss = 3,
        New = 4,
    };

    public enum OpenInventoryType 
    {
        Normal,
        Aboard,
    };

    public const int OneColumnNumber = 5;


    public const int OfficerListMsg = 2025;
    public const int OfficerNumberMsg = 2026;
    public const int FilterMsg = 2030;
    public const int SortMsg = 2031;
    public const int CountMsg = 2108;

    public const float BasicPropertyMax = 1000f;

    public Text Title;
    public Text Counter;
    public Text FilterText;
    public Text SortText;

    public OfficerIcon IconPrototype;
    public FilterMenu OptionMenu;
    public IDCardPanel IDCard;
    public OfficerPromotionPanel PromotionUI;

    public GameObject PanelBody;
    public GameObject Return;
    public GameObject FilterButton;
    public GameObject SortButton;

    private OpenInventoryType _openType;
    /// <summary>
    /// Bit i set means FilterType i is selected; with None set, no filtering is done.
    /// </summary>
    private GamePlayUtility.BitFlagObject _filterBitFlag = new GamePlayUtility.BitFlagObject();

    private List<OfficerIcon> _officerList = new List<OfficerIcon>();

    // Filter list
    private List<WarsOfficerInfo> _listForShow = new List<WarsOfficerInfo>();
    /// <summary>
    /// Scratch list that starts with all officers and keeps those that no selected bit matched.
    /// </summary>
    private List<WarsOfficerInfo> _listTmp = new List<WarsOfficerInfo>();

    /// <summary>
    /// Resets the filter to None only, so a value passed to SetFilter before the panel is shown is
    /// overwritten when SetVisible(true) calls this.
    /// </summary>
    public void Init()
    {
        _filterBitFlag.ResetBitStatus();
        _filterBitFlag.SetBitStatus((int)FilterType.None, true);

        OptionMenu.SetVisible(false, OIOMenuType.Filter);
        IDCard.SetVisible(false, _openType);
    }

    public void SetType(OpenInventoryType type) 
    {
        _openType = type;
    }

    public override void SetVisible(bool isVisible)
    {
        PanelBody.SetActive(isVisible);

        if (isVisible)
        {
            Init();
        }
    }

    /// <summary>
    /// Replaces the whole bit set at once; it only takes effect on the next FilterShowList call.
    /// </summary>
    public void SetFilter(int value)
    {
        _filterBitFlag.BitFlagValue = value;
    }

    public void RegistAboardCallbackToIDCard(IDCardPanel.AboardDel del)
    {
        IDCard.SetAboardCallback(del);
    }

    /// <summary>
    /// An unknown server ID is ignored; otherwise the card opens with the current entry type before
    /// the officer is set on it.
    /// </summary>
    public void OpenIDCard(int serverID) 
    {
        if (Wars_Values.p_data.OfficerDic.ContainsKey(serverID))
        {
            IDCard.SetVisible(true, _openType);
            IDCard.SetOfficerInfo(Wars_Values.p_data.OfficerDic[serverID]);
        }
    }

    public void OpenPromotionUI(int serverID) 
    {
        if (Wars_Values.p_data.OfficerDic.ContainsKey(serverID))
        {
            PromotionUI.SetVisible(true);
            PromotionUI.SetPromotionInfo(Wars_Values.p_data.OfficerDic[serverID]);
        }
    }

    public void OpenItemInfo(string itemName, string description, string iconID) 
    {
    }

    public void FilterShowList()
    {
        _listTmp.Clear();
        _listForShow.Clear();

        foreach (int key in Wars_Values.p_data.OfficerDic.Keys)
        {
            _listTmp.Add(Wars_Values.p_data.OfficerDic[key]);
        }


        // Walks backwards so that removing the current officer from _listTmp never shifts one not
        // yet visited. An officer moves to _listForShow at the first selected bit it matches, so
        // selected bits act as an OR and each officer is added at most once. The result comes out
        // in reverse order, which SortByType then reorders.
        for (int index=_listTmp.Count-1; index>=0; index--)
        {
            for (int i=0; i< (int)FilterType.Count; i++)
            {
                if (_filterBitFlag.GetBitStatus(i))
                {
                    // None is bit 0 and is tested first, so when it is set the first pass moves
                    // every officer across and the method returns.
                    if ((int)FilterType.None == i)
                    {
                        _listForShow.AddRange(_listTmp);
                        _listTmp.Clear();
                        return;
                    }
                    else if ((int)FilterType.Gunner <= i && i < (int)FilterType.American)
                    {
                        // Job values line up with the job bits directly, e.g. Job 1 matches bit 1,
                        // Gunner.
                        if ((int)(_listTmp[index].Job) == i)
                        {
                            _listForShow.Add(_listTmp[index]);
                            _listTmp.Remove(_listTmp[index]);
                            break;
                        }
                    }
                    else if ((int)FilterType.American <= i && i < (int)FilterType.Count)
                    {
                        // Nation values start at 0, so they are shifted by American (9): Nation 2
                        // matches bit 11, Britain.
                        if ((int)(_listTmp[index].Nation) + (int)FilterType.American == i)
                        {
                            _listForShow.Add(_listTmp[index]);
                            _listTmp.Remove(_listTmp[index]);
                            break;
                        }
                    }
                }
            }
        }




    }

    public void SortByType(SortType type)
    {
        // Sorting is ascending in every case and is skipped when there are no officers; an unknown
        // type falls through to PublishDate.
        if (Wars_Values.p_data.OfficerDic.Count > 0)
        {
            switch (type)
            {
                case SortType.Level:
                    _listForShow.Sort((x, y) => x.Lv.CompareTo(y.Lv));
                    break;

                case SortType.Rank:
                    _listForShow.Sort((x, y) => x.Rank.CompareTo(y.Rank));
                    break;

                case SortType.PublishDate:
                default:
                    _listForShow.Sort((x, y) => x.PublishDate.CompareTo(y.PublishDate));
                    break;
            }
        }
    }

    #region Inner Event
    private void _addNetworkEvent() 
    {
        EventClass.AddListener(SToCEventCode.s_get_player_officer_info, _receiveOfficerInfo);
        EventClass.AddListener(SToCEventCode.s_modify_officer, _receiveModifyOfficer);
        EventClass.AddListener(SToCEventCode.s_trans_rank, _receiveTransRank);
    }

    private void _removeNetworkEvent()
    {
        EventClass.RemoveListener(SToCEventCode.s_get_player_officer_info, _receiveOfficerInfo);
        EventClass.RemoveListener(SToCEventCode.s_modify_officer, _receiveModifyOfficer);
        EventClass.RemoveListener(SToCEventCode.s_trans_rank, _receiveTransRank);
    }

    private void _addDelegate() 
    {
        UGUIListener.Get(Return).onClick = _onReturn;
        UGUIListener.Get(FilterButton).onClick = _onOpenFilter;
        UGUIListener.Get(SortButton).onClick = _onOpenSort;
    }

    private void _removeDelegate() 
    {
        UGUIListener.Get(Return).onClick = null;
        UGUIListener.Get(FilterButton).onClick = null;
        UGUIListener.Get(SortButton).onClick = null;
    }

    private void _requestOfficerInfo()
    {
        try
        {
            object msg = new MsgClass.Req_GetPlayerOfficerInfo();
            NetManager.Send(msg, CToSEventCode.c_get_player_officer_info);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    private void _receiveOfficerInfo(SessionData sd) 
    {
        MsgClass.Ans_GetPlayerOfficerInfo data = sd.getData<MsgClass.Ans_GetPlayerOfficerInfo>();
        if (data == null)
        {
            UnityEngine.Debug.LogWarning("The _receiveOfficerInfo data is null!!");
            return;
        }

        // Adds clones only for slots beyond the icons already made, so a later reply with more
        // owned slots grows the grid without duplicating icons; icons are never removed here.
        for (int i = _officerList.Count; i < Wars_Values.p_data.p_officerSlotsOwned; i++)
        {
			// Each clone is parented beside the prototype and given its scale, so it sits in the
			// same container at the same size.
			OfficerIcon icon = Instantiate<OfficerIcon>(IconPrototype).GetComponent<OfficerIcon>();
            icon.gameObject.SetActive(true);
            icon.gameObject.transform.SetParent(IconPrototype.transform.parent);
            icon.gameObject.transform.localScale = IconPrototype.transform.localScale;
            _officerList.Add(icon);
        }

        // With no officers, the icons are left as they were.
        if (Wars_Values.p_data.OfficerDic.Count > 0)
        {
            FilterShowList();
            SortByType(SortType.PublishDate);
            _updateAll();
        }

        string tmpStr;
        Wars_Values.stringsDic.TryGetValue(CountMsg, out tmpStr);
        // Shows the label followed by owned officers over owned slots; e.g. 12 officers in 50
        // slots ends in "12/50".
        Counter.text = tmpStr + Wars_Values.p_data.OfficerDic.Count + "/" + Wars_Values.p_data.p_officerSlotsOwned;
    }

    /// <summary>
    /// Only the icon showing the changed officer is refreshed; an officer gone from OfficerDic
    /// (dismissed) rebuilds the shown list as _receiveOfficerInfo does.
    /// </summary>
    private void _receiveModifyOfficer(SessionData sd)
    {
        MsgClass.Ans_ModifyOfficer data = sd.getData<MsgClass.Ans_ModifyOfficer>();
        if (data == null)
        {
            UnityEngine.Debug.LogWarning("The _receiveModifyOfficer data is null!!");
            return;
        }

        if (Wars_Values.p_data.OfficerDic.ContainsKey(data.dataID))
        {
            _updateOne(data.dataID);
        }
        else
        {
            FilterShowList();
            SortByType(SortType.PublishDate);
            _updateAll();
        }

        string tmpStr;
        Wars_Values.stringsDic.TryGetValue(CountMsg, out tmpStr);
        Counter.text = tmpStr + Wars_Values.p_data.OfficerDic.Count + "/" + Wars_Values.p_data.p_officerSlotsOwned;
    }

    private void _receiveTransRank(SessionData sd)
    {
        MsgClass.Ans_TransRank data = sd.getData<MsgClass.Ans_TransRank>();
        if (data == null)
        {
            UnityEngine.Debug.LogWarning("The _receiveTransRank data is null!!");
            return;
        }

        // Only the changed officer's icon is redrawn; the list is neither refiltered nor resorted.
        _updateOne(data.dataID);
    }

    private void _onReturn(GameObject obj)
    {
        // Hides this panel first, then reopens whichever panel matches how this one was opened.
        SetVisible(false);

        switch (_openType) 
        {
            case OpenInventoryType.Normal:
                UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", true);
                break;

            case OpenInventoryType.Aboard:
                UIManager.ins.SetUIVisible<ShipOfficerPanel>("ShipOfficerPanel", true);
                break;
        }
    }

	private void _onOpenFilter(GameObject obj)
    {
        OptionMenu.SetVisible(true, OIOMenuType.Filter);
    }

	private void _onOpenSort(GameObject obj)
    {
		OptionMenu.SetVisible(true, OIOMenuType.Sort);
    }

    private void _updateOne(int serverID)
    {
        // Searches the shown list rather than OfficerDic, so an officer hidden by the filter is
        // not redrawn; the icon used is the one at the same index.
        for (int i = 0; i < _listForShow.Count; i++)
        {
            if (_listForShow[i].ServerID == serverID)
            {
                _officerList[i].SetItem(i, _listForShow[i]);
            }
        }
    }

    private void _updateAll()
    {
        for (int i = 0; i < _officerList.Count; i++)
        {
            // Every icon is reset first, so slots past the end of the shown list show empty. The
            // second loop expects _listForShow to have no more entries than _officerList.
            _officerList[i].Init();
        }

        for (int i = 0; i < _listForShow.Count; i++)
        {
            _officerList[i].SetItem(i, _listForShow[i]);
        }
    }

    #endregion

    void Awake()
    {
        string tmpStr;
        Wars_Values.stringsDic.TryGetValue(OfficerListMsg, out tmpStr);
        Title.text = tmpStr;

        Wars_Values.stringsDic.TryGetValue(FilterMsg, out tmpStr);
        FilterText.text = tmpStr;

        Wars_Values.stringsDic.TryGetValue(SortMsg, out tmpStr);
        SortText.text = tmpStr;

        _filterBitFlag.ResetBitStatus();
        _filterBitFlag.SetBitStatus((int)FilterType.None, true);

        _addNetworkEvent();
        _addDelegate();

        // The officer list is requested only while no owned slots are known; the icons themselves
        // are only created when a reply arrives in _receiveOfficerInfo.
        if (Wars_Values.p_data.p_officerSlotsOwned <= 0)
        {
            _requestOfficerInfo();
        }
    }

    void OnDestroy() 
    {
        // Removes exactly the click handlers and listeners added in Awake.
        _removeDelegate();
        _removeNetworkEvent();
    }
}
