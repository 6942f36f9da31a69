/*
 * Shows one officer's ID card and turns its buttons into officer actions. SetOfficerInfo copies
 * ids, rank and last ship class from a WarsOfficerInfo into fields, then fills icons, texts and
 * bar widths. _setSelectButton uses the open type given to SetVisible to decide whether Select
 * means promotion or boarding and whether Dismiss shows. Awake sets the fixed labels and wires the
 * buttons and the modify-officer answer, and OnDestroy unwires them. The button callbacks read the
 * stored fields, so SetVisible must set the open type and SetOfficerInfo must run before the
 * player acts. Dismiss sends a modify request, while boarding is handed to the callback set by
 * SetAboardCallback.
 */
#region Namespaces

using System;
using UnityEngine;
using UnityEngine.UI;
using MsgClass;
using NorneDor;

#endregion Namespaces

public class IDCardPanel : MonoBehaviour
{
    #region Messages
    /// <summary>
    /// Ids of strings in Wars_Values.stringsDic, read with TryGetValue for labels and message
    /// boxes.
    /// </summary>
    public const int SelectMsg = 2021;
    public const int PromotionMsg = 2022;
    public const int CancelMsg = 2023;
    public const int DismissMsg = 2024;
    public const int IDCardMessage = 2027;
    public const int RankMsg = 2028;
    public const int DateMsg = 2029;
    /// <summary>
    /// Base key for job names: _setJob looks up JobOffset + job, so job 3 reads key 2035.
    /// </summary>
    public const int JobOffset = 2032;
    public const int NationOffset = 2050;
    public const int PropertyOffset = 2070;
    public const int DismissConfirmMsg = 2109;
    public const int PractisedClearConfirmMsg = 2136;
    public const int SkillfulMsg = 2137;
    public const int SkillfulShipMsg = 2138;

    /// <summary>
    /// Dismiss price per rank step: _onDismiss shows BasePrice * _rank, so rank 4 shows 80.
    /// </summary>
    public const int BasePrice = 20;
    #endregion Messages

    #region Inspector parameters

    public RawImage Nation;
    public RawImage Rank;
    public RawImage Picture;
    public RawImage Job;

    public Text Title;
    public Text OfficerName;
    public Text Date;
    public Text Level;
    public Text JobText;
    public Text RankText;
    public Text SkillfulText;
    public Text SkillfulShipText;
    public Text Property1Text;
    public Text Property2Text;
    public Text Property3Text;
    public Text Property1;
    public Text Property2;
    public Text Property3;
    public Text Plus1;
    public Text Plus2;
    public Text Plus3;
    public Text NowValue1;
    public Text NowValue2;
    public Text NowValue3;

    public Text SelectText;
    public Text CancelText;
    public Text DismissText;

    public GameObject ExpBar;
    public GameObject SkillfulBar;
    public GameObject Property1Bar;
    public GameObject Property2Bar;
    public GameObject Property3Bar;
    public GameObject PropertyPlus1Bar;
    public GameObject PropertyPlus2Bar;
    public GameObject PropertyPlus3Bar;

    public GameObject Select;
    public GameObject Cancel;
    public GameObject Dismiss;

    /// <summary>
    /// Full widths of the bars. Property bars reach PBarLength at a value of 1000. The experience
    /// and skillful bars reach EBarLength at the level's OfficerExp or at skillful 100.
    /// </summary>
    public float PBarLength = 150.0f;
    public float EBarLength = 260.0f;

    #endregion Inspector parameters

    #region Event Declaration

    public delegate void PromotionDel();

    #endregion Event Declaration

    #region private attributes

    /// <summary>
    /// Called with the officer's server id when boarding is confirmed. It is set by
    /// SetAboardCallback and must be set before Select does anything in Aboard mode.
    /// </summary>
    public delegate void AboardDel(int serverID);
    private AboardDel _aboardHandler;

    /// <summary>
    /// Copied from the last data passed to SetOfficerInfo. The button callbacks and the modify
    /// request read these, so they keep the previous officer's values until new data arrives.
    /// </summary>
    private int _serverID;
    private int _officerID;
    private int _dockID;
    private int _setID;
    private int _rank;
    private int _rankLimit;
    private int _lastShipClass;

    /// <summary>
    /// Set by SetVisible; it picks the button layout in _setSelectButton and the action in
    /// _onSelectOrPromotion.
    /// </summary>
    private OfficerInventoryPanel.OpenInventoryType _openType;

    #endregion private attributes

    #region UI

    public void Init()
    {
    }

    /// <summary>
    /// The type is stored even when hiding, so the callbacks that close the card pass _openType
    /// back to keep it unchanged.
    /// </summary>
    public void SetVisible(bool isVisible, OfficerInventoryPanel.OpenInventoryType type)
    {
        _openType = type;
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            // Init
            Init();
        }
    }

    /// <summary>
    /// Null data runs only the empty Init and returns, so the widgets keep whatever the previous
    /// officer showed.
    /// </summary>
    public void SetOfficerInfo(WarsOfficerInfo data)
    {
        if (data == null)
        {
            Init();
            return;
        }
        _serverID = data.ServerID;
        _officerID = data.ID;
        _dockID = data.Dock;
        _setID = data.SetID;
        _rank = data.Rank;
        _rankLimit = data.RankLimit;
        _lastShipClass = data.LastShipClass;

        // Icons
        Texture icon;
        // The portrait only changes when an icon id is present; otherwise the previous portrait
        // stays.
        if (!string.IsNullOrEmpty(data.IconID))
        {
            icon = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Officer, "officerhead_" + data.IconID) as Texture;
            _setPic(Picture, icon);
        }


        // Icon names are built from the nation and job enum numbers and from the rank letter, e.g.
        // rank 5 loads RankIcon_B.
        icon = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, "NationIcon_" + ((int)data.Nation).ToString()) as Texture;
        _setPic(Nation, icon);
        icon = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, "RankIcon_" + _getRankWord(data.Rank)) as Texture;
        _setPic(Rank, icon);
        icon = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, "JobIcon_" + ((int)data.Job).ToString()) as Texture;
        _setPic(Job, icon);

        // Informations
        _setName(data.OfficerName);
        _setLevel(data.Lv);
        _setExp(data.Lv, data.Exp);
        _setSkillful(data.Skillful);
        _setPreviousShip(data.LastShipClass);
        _setDate(data.PublishDate);
        _setJob((int)data.Job);
        // Properties
        _setPropertyText(data.PropertyID[0], data.PropertyID[1], data.PropertyID[2], data.Property[0], data.Property[1], data.Property[2], data.GrowUpRate[0], data.GrowUpRate[1], data.GrowUpRate[2], data.Lv, data.Skillful);
        // Runs last because the Promotion button depends on _rank and _rankLimit, which are set
        // above.
        _setSelectButton();
    }

    public void SetAboardCallback(AboardDel del)
    {
        _aboardHandler = del;
    }

    private void _setName(string name)
    {
        OfficerName.text = name;
    }

    /// <summary>
    /// time is a Unix timestamp that the utility turns into local time. The label is prefixed to a
    /// yyyy/MM/dd date, where '/' is the culture's date separator.
    /// </summary>
    private void _setDate(int time)
    {
        String tmp = "";
        Wars_Values.stringsDic.TryGetValue(DateMsg, out tmp);
        DateTime dateTime = GamePlayUtility.UnixTimeStampToLocalDateTimeWithOffset(time);
        Date.text = tmp + dateTime.Date.ToString("yyyy/MM/dd");
    }

    private void _setLevel(int lv)
    {
        Level.text = "Lv" + lv.ToString();
    }

    /// <summary>
    /// The bar fills as exp over the experience needed at this level, taken from the WarsGrade
    /// table. The float EBarLength makes the division fractional, e.g. 260 * 50 / 200 gives a width
    /// of 65.
    /// </summary>
    private void _setExp(int lv, int exp)
    {
        WarsGradeCfg gradeInfo = CfgMgr.Instance.GetFromUniqueDic<WarsGradeCfg>(CfgType.WarsGrade, lv);
        RectTransform len = (RectTransform)ExpBar.transform;
        float newWidth = EBarLength * exp / gradeInfo.OfficerExp;
        len.sizeDelta = new Vector2(newWidth, len.sizeDelta.y);
    }

    /// <summary>
    /// skillful is a percentage: 80 gives 260 * 80 / 100 = 208.
    /// </summary>
    private void _setSkillful(int skillful)
    {
        RectTransform len = (RectTransform)SkillfulBar.transform;
        float newWidth = EBarLength * skillful / 100.0f;
        len.sizeDelta = new Vector2(newWidth, len.sizeDelta.y);
    }

    /// <summary>
    /// A negative class means no previous ship and blanks the text; an unknown class keeps the
    /// label with an empty ship name.
    /// </summary>
    private void _setPreviousShip(int lastShip)
    {
        if (lastShip >= 0)
        {
            string shipName = string.Empty;
            if (Wars_Values.typesShipNameDic.ContainsKey(lastShip))
            {
                shipName = Wars_Values.typesShipNameDic[lastShip];
            }
            string msg;
            Wars_Values.stringsDic.TryGetValue(SkillfulShipMsg, out msg);
            SkillfulShipText.text = msg + shipName;
        }
        else
        {
            SkillfulShipText.text = string.Empty;
        }
    }

    private void _setJob(int job)
    {
        string msg;
        Wars_Values.stringsDic.TryGetValue(JobOffset + job, out msg);
        JobText.text = msg;
    }

    /// <summary>
    /// Each of the three properties repeats the same steps and is skipped when its id has no
    /// WarsProperty entry, leaving that row's old texts. Example with PBarLength 150, value 200, lv
    /// 5, growUpRate 10 and skillful 80: base bar 150 * 200 / 1000 = 30, bonus (5 - 1) * 10 = 40,
    /// grown bar 150 * 240 / 1000 = 36, now value (int)(240 * 0.8) = 192.
    /// </summary>
    private void _setPropertyText(int prop1, int prop2, int prop3, int value1, int value2, int value3, int growUpRate1, int growUpRate2, int growUpRate3, int lv, int skillful)
    {
        WarsPropertyCfg propInfo = CfgMgr.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, prop1);
        if (propInfo != null)
        {
            // Name /
            Property1Text.text = propInfo.PropertyName;
            // Origin
            Property1.text = value1.ToString();
            RectTransform origin = (RectTransform)Property1Bar.transform;
            float newWidth = PBarLength * value1 / 1000.0f;
            origin.sizeDelta = new Vector2(newWidth, origin.sizeDelta.y);
            // Ratio
            RectTransform ratio = (RectTransform)PropertyPlus1Bar.transform;
            // The second bar spans the base value plus (lv - 1) levels of growth, so at level 1 it
            // has the same width as the base bar.
            newWidth = PBarLength * (value1 + (lv - 1) * growUpRate1) / 1000.0f;
            ratio.sizeDelta = new Vector2(newWidth, ratio.sizeDelta.y);
            // Ratio number
            if (lv > 0)
            {
                // Only this label checks lv: it is blank at level 0 or below, while the bar and
                // the now value still apply (lv - 1).
                Plus1.text = ((lv - 1) * growUpRate1).ToString();
            }
            else
            {
                Plus1.text = string.Empty;
            }
            // Now value
            NowValue1.text = ((int)((value1 + (lv - 1) * growUpRate1) * (skillful / 100.0f))).ToString();
        }
        propInfo = CfgMgr.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, prop2);
        if (propInfo != null)
        {
            // Name /
            Property2Text.text = propInfo.PropertyName;
            // Origin
            Property2.text = value2.ToString();
            RectTransform origin = (RectTransform)Property2Bar.transform;
            float newWidth = PBarLength * value2 / 1000.0f;
            origin.sizeDelta = new Vector2(newWidth, origin.sizeDelta.y);
            // Ratio
            RectTransform ratio = (RectTransform)PropertyPlus2Bar.transform;
            newWidth = PBarLength * (value2 + (lv - 1) * growUpRate2) / 1000.0f;
            ratio.sizeDelta = new Vector2(newWidth, ratio.sizeDelta.y);
            // Ratio number
            if (lv > 0)
            {
                Plus2.text = ((lv - 1) * growUpRate2).ToString();
            }
            else
            {
                Plus2.text = string.Empty;
            }
            // Now value
            NowValue2.text = ((int)((value2 + (lv - 1) * growUpRate2) * (skillful / 100.0f))).ToString();
        }
        propInfo = CfgMgr.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, prop3);
        if (propInfo != null)
        {
            // Name /
            Property3Text.text = propInfo.PropertyName;
            // Origin
            Property3.text = value3.ToString();
            RectTransform origin = (RectTransform)Property3Bar.transform;
            float newWidth = PBarLength * value3 / 1000.0f;
            origin.sizeDelta = new Vector2(newWidth, origin.sizeDelta.y);
            // Ratio
            RectTransform ratio = (RectTransform)PropertyPlus3Bar.transform;
            newWidth = PBarLength * (value3 + (lv - 1) * growUpRate3) / 1000.0f;
            ratio.sizeDelta = new Vector2(newWidth, ratio.sizeDelta.y);
            // Ratio number
            if (lv > 0)
            {
                Plus3.text = ((lv - 1) * growUpRate3).ToString();
            }
            else
            {
                Plus3.text = string.Empty;
            }
            // Now value
            NowValue3.text = ((int)((value3 + (lv - 1) * growUpRate3) * (skillful / 100.0f))).ToString();
        }
    }

    /// <summary>
    /// Normal mode offers Promotion only while rank is below its limit and always shows Dismiss.
    /// Aboard mode relabels Select and hides Dismiss. Other types leave the buttons as they were.
    /// </summary>
    private void _setSelectButton()
    {
        switch (_openType)
        {
            case OfficerInventoryPanel.OpenInventoryType.Normal:
                String tmp;
                if (_rank < _rankLimit)
                {
                    Select.SetActive(true);
                    Wars_Values.stringsDic.TryGetValue(PromotionMsg, out tmp);
                    SelectText.text = tmp;
                }
                else
                {
                    Select.SetActive(false);
                }
                Dismiss.SetActive(true);
                break;
            case OfficerInventoryPanel.OpenInventoryType.Aboard:
                Select.SetActive(true);
                Wars_Values.stringsDic.TryGetValue(SelectMsg, out tmp);
                SelectText.text = tmp;
                Dismiss.SetActive(false);
                break;
            default:
                break;
        }
    }

    #endregion UI

    #region Network

    /// <summary>
    /// Registered in Awake and removed in OnDestroy, so the card hears answers even while it is
    /// hidden.
    /// </summary>
    private void _addNetworkEvent()
    {
        EventClass.AddListener(SToCEventCode.Ans_ModifyOfficer, _receiveModifyOfficer);
    }

    private void _removeNetworkEvent()
    {
        EventClass.RemoveListener(SToCEventCode.Ans_ModifyOfficer, _receiveModifyOfficer);
    }

    /// <summary>
    /// Assigning onClick replaces any earlier handler on these objects; _removeDelegate sets them
    /// back to null.
    /// </summary>
    private void _addDelegate()
    {
        UGUIListener.Get(Select).onClick = _onSelectOrPromotion;
        UGUIListener.Get(Cancel).onClick = _onCancel;
        UGUIListener.Get(Dismiss).onClick = _onDismiss;
    }

    private void _removeDelegate()
    {
        UGUIListener.Get(Select).onClick = null;
        UGUIListener.Get(Cancel).onClick = null;
        UGUIListener.Get(Dismiss).onClick = null;
    }

    /// <summary>
    /// Sends the officer's server id, the action code, and the dock and set the officer belongs to.
    /// </summary>
    private void _requestModifyOfficer(OfficerInventoryPanel.OfficerModifyType type)
    {
        try
        {
            Req_ModifyOfficer req = new Req_ModifyOfficer()
            {
                dataID = _serverID,
                modifyType = (int)type,
                dockID = _dockID,
                setsID = _setID
            };
            NetManager.Send(req, CToSEventCode.Req_ModifyOfficer);
        }
        catch (Exception exception)
        {
            throw exception;
        }
    }

    /// <summary>
    /// Advances the ModifyOfficerWaiting box that the dismiss and boarding paths open before
    /// acting.
    /// </summary>
    private void _receiveModifyOfficer(SessionData sd)
    {
        MessageBox.GotoNext(MessageBoxType.ModifyOfficerWaiting);
    }

    #endregion Network

    #region Function

    /// <summary>
    /// A missing texture hides the image and logs the object's name, instead of showing the old
    /// texture.
    /// </summary>
    private void _setPic(RawImage picObj, Texture pic)
    {
        if (pic != null)
        {
            picObj.texture = pic;
            picObj.gameObject.SetActive(true);
        }
        else
        {
            DebugHandler.LogError("Set IDCard icon error!! the error object: " + picObj.name);
            picObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ranks 1 to 6 map to F up to A; any other value falls back to F.
    /// </summary>
    private string _getRankWord(int rank)
    {
        switch (rank)
        {
            case 1:
                return "F";
            case 2:
                return "E";
            case 3:
                return "D";
            case 4:
                return "C";
            case 5:
                return "B";
            case 6:
                return "A";
            default:
                return "F";
        }
    }

    #endregion Function

    #region Callback

    /// <summary>
    /// Normal mode opens the promotion UI for this officer and hides the card. In Aboard mode
    /// nothing happens without a handler. An officer with no last ship class, or one matching the
    /// ship in the selected dock, boards directly. Any other officer first gets a
    /// PractisedClearConfirmMsg box whose OK runs _onAboardConfirm.
    /// </summary>
    private void _onSelectOrPromotion(GameObject obj)
    {
        switch (_openType)
        {
            case OfficerInventoryPanel.OpenInventoryType.Normal:
                UIManager.ins.GetCompByName<OfficerInventoryPanel>("OfficerInventoryPanel").OpenPromotionUI(_serverID);
                SetVisible(false, _openType);
                break;
            case OfficerInventoryPanel.OpenInventoryType.Aboard:
                if (_aboardHandler != null)
                {
                    if (_lastShipClass < 0 || _lastShipClass == Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass)
                    {
                        _onAboardConfirm();
                    }
                    // lastShip not same, need confirm.
                    else if (_lastShipClass != Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass)
                    {
                        MessageBox.Show(new MessageBoxInfo()
                        {
                            contentStrId = PractisedClearConfirmMsg,
                            okDelegate = _onAboardConfirm
                        });
                    }
                }
                break;
            default:
                break;
        }
    }

    private void _onCancel(GameObject obj)
    {
        SetVisible(false, _openType);
    }

    /// <summary>
    /// The confirmation puts the price BasePrice * _rank into DismissConfirmMsg, and the request is
    /// only sent when OK is pressed.
    /// </summary>
    private void _onDismiss(GameObject obj)
    {
        MessageBox.Show(new MessageBoxInfo()
        {
            isShowCancel = true,
            contentStr = GamePlayUtility.StringReplaceDigit(DismissConfirmMsg, (BasePrice * _rank).ToString()),
            okDelegate = _onClickDismissOK
        });
    }

    /// <summary>
    /// The waiting box opens before the request, matching the box type that _receiveModifyOfficer
    /// advances.
    /// </summary>
    private bool _onClickDismissOK()
    {
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.ModifyOfficerWaiting);
        _requestModifyOfficer(OfficerInventoryPanel.OfficerModifyType.Dismiss);
        SetVisible(false, _openType);

        return(true);
    }

    /// <summary>
    /// Assumes _aboardHandler is set, which _onSelectOrPromotion checks before either path reaches
    /// here.
    /// </summary>
    private bool _onAboardConfirm()
    {
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.ModifyOfficerWaiting);
        _aboardHandler(_serverID);
        SetVisible(false, _openType);

        return(true);
    }

    #endregion Callback

    #region Override

    /// <summary>
    /// The fixed labels are read once, when the object wakes.
    /// </summary>
    private void Awake()
    {
        String tmp;
        Wars_Values.stringsDic.TryGetValue(IDCardMessage, out tmp);
        Title.text = tmp;
        Wars_Values.stringsDic.TryGetValue(CancelMsg, out tmp);
        CancelText.text = tmp;
        Wars_Values.stringsDic.TryGetValue(DismissMsg, out tmp);
        DismissText.text = tmp;
        Wars_Values.stringsDic.TryGetValue(RankMsg, out tmp);
        RankText.text = tmp;
        Wars_Values.stringsDic.TryGetValue(SkillfulMsg, out tmp);
        SkillfulText.text = tmp;

        _addNetworkEvent();
        _addDelegate();
    }

    private void OnDestroy()
    {
        _removeDelegate();
        _removeNetworkEvent();
    }

    #endregion Override
}
