/*
 * Shows one officer in a ship's formation slot. SetOfficerInfo fills the portrait, rank icon,
 * name, level, the experience and proficiency bars, the job and three properties from config
 * tables; a null officer or an ID of 0 or less resets the slot to empty. Clicking the slot opens
 * OfficerInventoryPanel in aboard mode with a callback that checks the chosen officer's nation and
 * then sends a ModifyOfficer request. The remove button sends a disembark request. Both click
 * paths use the _slotID and _serverID stored by the last SetOfficerInfo call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Officer slot panel.
/// </summary>
public class OfficerSlotPanel : MonoBehaviour
{
    /// <summary>
    /// Base key for job names in Wars_Values.stringsDic: _setJob reads JobOffset + job, so job 3
    /// reads key 2035.
    /// </summary>
    public const int JobOffset = 2032;
    public const int PropertyOffset = 2070;
    /// <summary>
    /// Awake reads EmptyMsg and SkillfulMsg as label texts; NationErrorMsg is the string id shown
    /// when an officer's nation does not match the ship's.
    /// </summary>
    public const int EmptyMsg = 2101;
    public const int NationErrorMsg = 2110;
    public const int SkillfulMsg = 2137; 

    public RawImage Rank;
    public RawImage Picture;
    public Text Empty;
    public Text OfficerName;
    public Text LvText;
    public Text JobText;
    public Text SkillfulText;
    public Text Property1Text;
    public Text Property2Text;
    public Text Property3Text;
    public Text Property1;
    public Text Property2;
    public Text Property3;
    public Text Property1Plus;
    public Text Property2Plus;
    public Text Property3Plus;
    public Text NowValue1;
    public Text NowValue2;
    public Text NowValue3;
    public GameObject RemoveOfficer;
    public GameObject SubList;
    public GameObject ExpBar;
    public GameObject SkillfulBar;
    public GameObject Property1Bar;
    public GameObject Property2Bar;
    public GameObject Property3Bar;
    public GameObject PropertyPlus1Bar;
    public GameObject PropertyPlus2Bar;
    public GameObject PropertyPlus3Bar;
    /// <summary>
    /// PBarLength is the width of a property bar at a value of 1000. EBarLength is the full width
    /// of the experience and proficiency bars.
    /// </summary>
    public float PBarLength = 130.0f;
    public float EBarLength = 260.0f;

    // 正常情況下應由軍艦中的SetsID找到船上編隊位置
    private int _slotID; // 船上編隊index
    /// <summary>
    /// Set only for a real officer, so an empty slot keeps the previous officer's server ID.
    /// </summary>
    private int _serverID;

    #region public method
    /// <summary>
    /// Empty state: the detail list and the portrait are hidden.
    /// </summary>
    public void Init()
    {
        SubList.SetActive(false);
        Picture.gameObject.SetActive(false);
    }

    public void SetOfficerInfo(int slotID, NorneDor.WarsOfficerInfo data)
    {
        // Stored even for an empty slot. A negative slot index hides the remove button and makes
        // both click handlers return early.
        _slotID = slotID;
        if (data == null || data.ID <= 0) {
            Init();
            return;
        }

        _serverID = data.ServerID;
        Texture pic = null;
        // The portrait is set only when IconID is non-empty; otherwise Picture stays as it was.
        if (!string.IsNullOrEmpty(data.IconID)) {
            pic = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.OfficerHalf,
                data.IconID + "_officerfull") as Texture;
            _setPic(Picture, pic);
        }

        // The rank icon name is "RankIcon_" plus a letter; rank 4 gives "RankIcon_C".
        pic = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item,
            "RankIcon_" + _getRankWord(data.Rank)) as Texture;
        _setPic(Rank, pic);

        _setName(data.OfficerName);
        _setLevel(data.Lv);
        _setExp(data.Lv, data.Exp);
        _setSkillful(data.Skillful);
        _setJob((int)data.Job);
        _setPropertyText(data.PropertyID[0], data.PropertyID[1], data.PropertyID[2],
            data.Property[0], data.Property[1], data.Property[2], data.GrowUpRate[0], data.GrowUpRate[1],
            data.GrowUpRate[2], data.Lv, data.Skillful);

        RemoveOfficer.SetActive(_slotID >= 0);

        SubList.SetActive(true);
    }
    #endregion

    #region set function
    private void _setName(string name)
    {
        OfficerName.text = name;
    }

    private void _setLevel(int lv)
    {
        LvText.text = lv.ToString();
    }

    private void _setExp(int lv, int exp)
    {
        NorneDor.WarsGradeCfg gradeCfg = NorneDor.CfgMgr.Instance.GetFromUniqueDic<NorneDor.WarsGradeCfg>(
            NorneDor.CfgType.WarsGrade, lv);
        RectTransform rt = (RectTransform)ExpBar.transform;
        // Bar width is the fraction of the experience needed for the current level; exp 50 of 200
        // gives 260 × 50 / 200 = 65.
        float width = EBarLength * exp / gradeCfg.OfficerExp;
        rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
    }

    private void _setSkillful(int skillful)
    {
        RectTransform rt = (RectTransform)SkillfulBar.transform;
        // Proficiency is treated as a percentage; 80 gives 260 × 0.8 = 208.
        float width = EBarLength * skillful / 100.0f;
        rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
    }

    private void _setJob(int job)
    {
        string sName;
        // TryGetValue leaves sName null when the key is missing, so the job label is cleared.
        Wars_Values.stringsDic.TryGetValue(JobOffset + job, out sName);
        JobText.text = sName;
    }

    private void _setPropertyText(int prop1, int prop2, int prop3, 
        int value1, int value2, int value3, int growUpRate1, int growUpRate2, int growUpRate3,
        int lv, int skillful)
    {
        NorneDor.WarsPropertyCfg propertyCfg =
            NorneDor.CfgMgr.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, prop1);
        if (propertyCfg != null) {
            Property1Text.text = propertyCfg.PropertyName;
            Property1.text = value1.ToString();
            RectTransform rt = (RectTransform)Property1Bar.transform;
            // The base bar shows the raw value out of 1000; 500 gives 130 × 0.5 = 65.
            float width = PBarLength * value1 / 1000.0f;
            rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
            RectTransform rt2 = (RectTransform)PropertyPlus1Bar.transform;
            // The plus bar adds growth of (lv − 1) × rate. For value 500, level 5 and rate 20,
            // that is 580, giving a width of 75.4.
            float width2 = PBarLength * (value1 + (lv - 1) * growUpRate1) / 1000.0f;
            rt2.sizeDelta = new Vector2(width2, rt2.sizeDelta.y);

            // The growth number is shown only for levels above 0.
            if (lv > 0) {
                Property1Plus.text = ((lv - 1) * growUpRate1).ToString();
            }
            else {
                Property1Plus.text = string.Empty;
            }

            // The current value is the grown value scaled by proficiency, then truncated; 580 at
            // 80 gives 464.
            NowValue1.text = ((int)((value1 + (lv - 1) * growUpRate1) * (skillful / 100.0f))).ToString();
        }

        // The second and third properties repeat these steps. A property whose config lookup
        // returns null leaves its texts and bars untouched.
        propertyCfg =
            NorneDor.CfgMgr.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, prop2);
        if (propertyCfg != null) {
            Property2Text.text = propertyCfg.PropertyName;
            Property2.text = value2.ToString();
            RectTransform rt = (RectTransform)Property2Bar.transform;
            float width = PBarLength * value2 / 1000.0f;
            rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
            RectTransform rt2 = (RectTransform)PropertyPlus2Bar.transform;
            float width2 = PBarLength * (value2 + (lv - 1) * growUpRate2) / 1000.0f;
            rt2.sizeDelta = new Vector2(width2, rt2.sizeDelta.y);

            if (lv > 0) {
                Property2Plus.text = ((lv - 1) * growUpRate2).ToString();
            }
            else {
                Property2Plus.text = string.Empty;
            }

            NowValue2.text = ((int)((value2 + (lv - 1) * growUpRate2) * (skillful / 100.0f))).ToString();
        }

        propertyCfg =
            NorneDor.CfgMgr.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, prop3);
        if (propertyCfg != null) {
            Property3Text.text = propertyCfg.PropertyName;
            Property3.text = value3.ToString();
            RectTransform rt = (RectTransform)Property3Bar.transform;
            float width = PBarLength * value3 / 1000.0f;
            rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
            RectTransform rt2 = (RectTransform)PropertyPlus3Bar.transform;
            float width2 = PBarLength * (value3 + (lv - 1) * growUpRate3) / 1000.0f;
            rt2.sizeDelta = new Vector2(width2, rt2.sizeDelta.y);

            if (lv > 0) {
                Property3Plus.text = ((lv - 1) * growUpRate3).ToString();
            }
            else {
                Property3Plus.text = string.Empty;
            }

            NowValue3.text = ((int)((value3 + (lv - 1) * growUpRate3) * (skillful / 100.0f))).ToString();
        }
    }
    #endregion

    #region inner function
    private void _addDelegate()
    {
        // Assignment replaces any earlier onClick handler on these objects.
        UGUIListener.Get(gameObject).onClick = _onSlotClick;
        UGUIListener.Get(RemoveOfficer).onClick = _onRemoveOfficerClick;
    }

    private void _removeDelegate()
    {
        UGUIListener.Get(gameObject).onClick = null;
        UGUIListener.Get(RemoveOfficer).onClick = null;
    }

    /// <summary>
    /// The request names the selected dock and this slot's index; the reply arrives as
    /// AnsModifyOfficer, which ShipOfficerPanel listens for.
    /// </summary>
    private void _requestModifyOfficer(int serverID, OfficerInventoryPanel.OfficerModifyType type)
    {
        try {
            var msg = new MsgClass.Req_ModifyOfficer {
                dataID = serverID,
                modifyType = (int)type,
                dockID = Wars_Values.p_data.GetDockSelected(),
                setsID = _slotID,
            };
            NetManager.Send(msg, CToSEventCode.ReqModifyOfficer, null);
        }
        catch (System.Exception ex) {
            throw ex;
        }
    }
    #endregion

    #region onClick
    private void _onSlotClick(GameObject obj)
    {
        if (_slotID < 0) {
            return;
        }

        // The inventory type is set before the panel is shown, and the aboard callback is
        // registered afterwards.
        UIManager.ins
            .GetCompByName<OfficerInventoryPanel>("OfficerInventoryPanel")
            .SetType(OfficerInventoryPanel.OpenInventoryType.Aboard);
        UIManager.ins.SetUIVisible<OfficerInventoryPanel>("OfficerInventoryPanel", true);
        UIManager.ins
            .GetCompByName<OfficerInventoryPanel>("OfficerInventoryPanel")
            .RegistAboardCallbackToIDCard(_aboardCallback);
    }

    private void _onRemoveOfficerClick(GameObject obj)
    {
        if (_slotID < 0) {
            return;
        }

        _requestModifyOfficer(_serverID, OfficerInventoryPanel.OfficerModifyType.Disembark);
    }

    private void _aboardCallback(int serverID)
    {
        if (!Wars_Values.p_data.OfficerDic.ContainsKey(serverID)) {
            // An unknown server ID is logged.
            DebugHandler.LogError("The officer (server ID :" + serverID + ") doesn't exist!!");
        }

        // nation
        if ((int)Wars_Values.p_data.OfficerDic[serverID].Nation <= 6
            && (int)Wars_Values.p_data.OfficerDic[serverID].Nation
            != Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipInfo.nationID) {
            // Only officers whose nation value is 6 or less are checked against the selected
            // ship's nationID. A mismatch shows NationErrorMsg and sends no request.
            MessageBox.Show(new MessageBoxInfo {
                contentStrId = NationErrorMsg
            });
            return;
        }

        // The aboard request goes out with this slot's index.
        _requestModifyOfficer(serverID, OfficerInventoryPanel.OfficerModifyType.Aboard);
    }
    #endregion


    #region utilities
    private void _setPic(RawImage picObj, Texture pic)
    {
        if (pic != null) {
            picObj.texture = pic;
            picObj.gameObject.SetActive(true);
        }
        else {
            // A missing texture is logged and the image is hidden instead of keeping a stale
            // picture.
            DebugHandler.LogError("Set IDCard icon error!! the error object: " + picObj.name);
            picObj.gameObject.SetActive(false);
        }
    }

    private string _getRankWord(int rank)
    {
        // Ranks 1 to 6 map to F through A; any other value, such as 0, also gives F.
        switch (rank) {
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
    #endregion

    #region life cycle
    void Awake()
    {
        string msg;
        Wars_Values.stringsDic.TryGetValue(OfficerSlotPanel.EmptyMsg, out msg);
        Empty.text = msg;
        Wars_Values.stringsDic.TryGetValue(OfficerSlotPanel.SkillfulMsg, out msg);
        SkillfulText.text = msg;

        _addDelegate();
    }

    void OnDestroy()
    {
        _removeDelegate();
    }
    #endregion
}
