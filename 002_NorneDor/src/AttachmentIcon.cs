/*
 * Shows one mail attachment as an icon with a count. It reports the attachment's name, description
 * and icon id when tapped, and shows a tip while held. A caller fills it through one of the two
 * SetItemInfo overloads, which turn the goods type into display fields and load the texture
 * through _setIcon; Init clears and hides it. Awake wires tap, long press and release to the
 * private handlers through UGUIListener, and OnDestroy unhooks them. A tap forwards the stored
 * fields to the single delegate set by RegistIconClickCallback, a long press opens TipPanel, and
 * release hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttachmentIcon : MonoBehaviour
{
    #region uitility
    #region UTILITY_DELEGATE
    /// <summary>
    /// Receives the stored name, description and icon id of the tapped attachment, in that order.
    /// </summary>
    public delegate void OnIconClickDel(string name, string desc, string icon);
    #endregion
    #endregion

    #region UI_MEMBER_VARIABLES
    public Text Count;
    public RawImage IconPic;
    #endregion

    #region MEMBER_VARIABLES
    private string _itemName;
    private string _description;
    /// <summary>
    /// Doubles as the "has content" flag: _onButtonPress does nothing while this is null or empty.
    /// </summary>
    private string _iconID;
    private NorneDor.GoodsType _goodsType;

    /// <summary>
    /// Only one handler is held, so registering again replaces the previous one.
    /// </summary>
    private OnIconClickDel _iconClickHandler;
    #endregion

    #region PUBLIC_FUNCTION
    /// <summary>
    /// Blanks the name, count, description and icon id, and hides both the icon object and its
    /// picture; _goodsType keeps its old value.
    /// </summary>
    public void Init()
    {
        _itemName = string.Empty;
        Count.text = string.Empty;
        _description = string.Empty;
        _iconID = string.Empty;
        this.gameObject.SetActive(false);
        IconPic.gameObject.SetActive(false);
    }

    public void RegistIconClickCallback(OnIconClickDel func)
    {
        _iconClickHandler = func;
    }

    public void RemoveIconClickCallback()
    {
        _iconClickHandler = null;
    }

    /// <summary>
    /// Fills the icon from a mail award, and clears and hides it when the award is null. goodsType
    /// arrives as an int and is matched against the cast enum values. A value that no case lists
    /// leaves the object active but keeps whatever fields were set before.
    /// </summary>
    public void SetItemInfo(MsgClass.MailAwardInfo info)
    {
        if (info == null)
        {
            this.Init();
            return;
        }

        this.gameObject.SetActive(true);
        switch (info.goodsType)
        {
            case (int)NorneDor.GoodsType.ITEM:
                {
                    // ItemInfo.SetItem looks up the item from its id and count. The fields change
                    // only when ItemID comes back above 0; otherwise the previous content stays.
                    NorneDor.ItemInfo extractItemInfo = new NorneDor.ItemInfo();
                    extractItemInfo.SetItem(info.goodsID, info.goodsNum, 0d);
                    if (extractItemInfo.ItemID > 0)
                    {
                        _goodsType = (NorneDor.GoodsType)info.goodsType;
                        _itemName = extractItemInfo.ItemName;
                        // The shown count comes from the resolved item, not straight from
                        // goodsNum.
                        Count.text = extractItemInfo.Count.ToString();
                        _description = extractItemInfo.Description;
                        _iconID = extractItemInfo.IconID;
                        _setIcon(extractItemInfo.IconID);
                    }
                }
                break;
            case (int)NorneDor.GoodsType.GOLD_MONEY:
                // Currency and medal awards get no name or description, so a long press shows no
                // tip for them; the icon is a fixed texture name and the count is the raw
                // goodsNum.
                _goodsType = (NorneDor.GoodsType)info.goodsType;
                _itemName = string.Empty;
                Count.text = info.goodsNum.ToString();
                _description = string.Empty;
                _iconID = "Reward_Gold";
                _setIcon(_iconID);
                break;
            case (int)NorneDor.GoodsType.NORMAL_MONEY:
                _goodsType = (NorneDor.GoodsType)info.goodsType;
                _itemName = string.Empty;
                Count.text = info.goodsNum.ToString();
                _description = string.Empty;
                _iconID = "Reward_Silver";
                _setIcon(_iconID);
                break;
            case (int)NorneDor.GoodsType.MEDAL:
                _goodsType = (NorneDor.GoodsType)info.goodsType;
                _itemName = string.Empty;
                Count.text = info.goodsNum.ToString();
                _description = string.Empty;
                _iconID = "Reward_Medal";
                _setIcon(_iconID);
                break;
            case (int)NorneDor.GoodsType.OFFICER:
                {
                    _goodsType = (NorneDor.GoodsType)info.goodsType;
                    // Officers show a name and icon but no count. Their data comes from
                    // WarsOfficerInfo.SetItem and is used only when ID is above 0.
                    NorneDor.WarsOfficerInfo extractOfficerInfo = new NorneDor.WarsOfficerInfo();
                    extractOfficerInfo.SetItem(info.goodsID, -1, 1, 0, 10, -1, -1, 0, -1);
                    if (extractOfficerInfo.ID > 0)
                    {
                        _itemName = extractOfficerInfo.OfficerName;
                        Count.text = string.Empty;
                        _iconID = extractOfficerInfo.IconID;
                        _setIcon(extractOfficerInfo.IconID);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Fills the icon from a bare id, type and preformatted count string, with no null case. Items
    /// are looked up with a count of 1 and show no count text, while currencies and medals show the
    /// given string as it is.
    /// </summary>
    public void SetItemInfo(int itemID, NorneDor.GoodsType type, string count)
    {
        this.gameObject.SetActive(true);
        switch (type)
        {
            case NorneDor.GoodsType.ITEM:
                {
                    NorneDor.ItemInfo extractItemInfo = new NorneDor.ItemInfo();
                    extractItemInfo.SetItem(itemID, 1, 0d);
                    if (extractItemInfo.ItemID > 0)
                    {
                        _goodsType = type;
                        _itemName = extractItemInfo.ItemName;
                        Count.text = string.Empty;
                        _description = extractItemInfo.Description;
                        _iconID = extractItemInfo.IconID;
                        _setIcon(extractItemInfo.IconID);
                    }
                }
                break;
            case NorneDor.GoodsType.GOLD_MONEY:
                _goodsType = type;
                _itemName = string.Empty;
                Count.text = count;
                _description = string.Empty;
                _iconID = "Reward_Gold";
                _setIcon(_iconID);
                break;
            case NorneDor.GoodsType.NORMAL_MONEY:
                _goodsType = type;
                _itemName = string.Empty;
                Count.text = count;
                _description = string.Empty;
                _iconID = "Reward_Silver";
                _setIcon(_iconID);
                break;
            case NorneDor.GoodsType.MEDAL:
                _goodsType = type;
                _itemName = string.Empty;
                Count.text = count;
                _description = string.Empty;
                _iconID = "Reward_Medal";
                _setIcon(_iconID);
                break;
            case NorneDor.GoodsType.OFFICER:
                {
                    NorneDor.WarsOfficerInfo extractOfficerInfo = new NorneDor.WarsOfficerInfo();
                    extractOfficerInfo.SetItem(itemID, -1, 1, 0, 10, -1, -1, 0, -1);
                    if (extractOfficerInfo.ID > 0)
                    {
                        // _goodsType is stored only once the officer has resolved.
                        _goodsType = type;
                        _itemName = extractOfficerInfo.OfficerName;
                        Count.text = string.Empty;
                        _description = string.Empty;
                        _iconID = extractOfficerInfo.IconID;
                        _setIcon(extractOfficerInfo.IconID);
                    }
                }
                break;
        }
    }
    #endregion

    #region PRIVATE_FUNCTION
    /// <summary>
    /// The icon's own object is the touch target. Assigning with = replaces any handler already set
    /// on that listener slot rather than adding another.
    /// </summary>
    private void _addDelegate()
    {
        UGUIListener.Get(this.gameObject).onClick = _onButtonPress;
        UGUIListener.Get(this.gameObject).onLongPress = _longPressIcon;
        UGUIListener.Get(this.gameObject).onLongPressUp = _longPressUpIcon;
    }

    private void _removeDelegate()
    {
        UGUIListener.Get(this.gameObject).onClick = null;
        UGUIListener.Get(this.gameObject).onLongPress = null;
        UGUIListener.Get(this.gameObject).onLongPressUp = null;
    }

    /// <summary>
    /// Ignores taps on an icon that has no icon id, such as one just cleared by Init.
    /// </summary>
    private void _onButtonPress(GameObject obj)
    {
        if (string.IsNullOrEmpty(_iconID))
        {
            return;
        }
        if (_iconClickHandler != null)
        {
            _iconClickHandler(_itemName, _description, _iconID);
        }
    }

    /// <summary>
    /// Goods without a description, such as currency and medals, get no tip. The icon's
    /// RectTransform is handed to TipPanel.SetItemInfo along with the stored fields.
    /// </summary>
    private void _longPressIcon(GameObject obj)
    {
        if (!string.IsNullOrEmpty(_description))
        {
            RectTransform go = this.gameObject.transform as RectTransform;
            UIManager.ins.GetCompByName<TipPanel>("TipPanel").SetItemInfo(_itemName, _description, _iconID, go);
        }
    }

    /// <summary>
    /// Hides TipPanel on every release, even when the press showed no tip.
    /// </summary>
    private void _longPressUpIcon(GameObject obj)
    {
        UIManager.ins.SetUIVisible<TipPanel>("TipPanel", false);
    }

    /// <summary>
    /// Loads the texture by name as an item icon. If loading fails, the error is logged and the
    /// picture is hidden, while Count and the stored fields keep their new values.
    /// </summary>
    private void _setIcon(string file)
    {
        Texture icon = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, file) as Texture;
        if (icon)
        {
            IconPic.texture = icon;
            IconPic.gameObject.SetActive(true);
        }
        else
        {
            DebugHandler.LogError("Set mail attachment icon error!! the error object: " + IconPic.name);
            IconPic.gameObject.SetActive(false);
        }
    }
    #endregion

    #region UNITY_FUNCTION
    /// <summary>
    /// Handlers are wired once for the object's lifetime, so they are kept across Init and
    /// SetActive toggles.
    /// </summary>
    void Awake()
    {
        _addDelegate();
    }

    /// <summary>
    /// Clears the listener slots and the registered callback, so neither refers to this component's
    /// methods afterwards.
    /// </summary>
    void OnDestroy()
    {
        _removeDelegate();
        _iconClickHandler = null;
    }
    #endregion
}
