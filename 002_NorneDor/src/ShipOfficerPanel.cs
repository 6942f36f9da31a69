/*
 * Lists the five officer slots of the currently selected ship. Awake clones the slot prototype
 * five times under the same parent, sets the title, and listens for the return click and for
 * AnsModifyOfficer replies. Each refresh empties every slot, then fills slots 0–4 from the
 * selected dock's officers. A refresh happens when the panel is shown and when a reply concerns an
 * officer on this ship or is a disembark.
 */
using System.Collections.Generic;
using UnityEngine;
using NorneDor;
using UnityEngine.UI;

/// <summary>
/// Ship officer panel.
/// </summary>
public class ShipOfficerPanel : BaseUIClass
{	
	public const int MemberListMsg = 2100;

    public Text ShipName;
    public Text Title;
    public GameObject Return;
    public OfficerSlotPanel OfficerSlotPrototype;
    private List<OfficerSlotPanel> _officerSlotList = new List<OfficerSlotPanel>();

    #region public method
	public override void SetVisible(bool isVisible)
	{
		// The panel is activated before Init, because _updateUI does nothing while the panel is
		// inactive.
		base.gameObject.SetActive(isVisible);
        if (isVisible) {
            Init();
        }
	}

    public void SetShipName(string name)
    {
        ShipName.text = name;
    }
    
    public void Init()
    {
        _updateUI();
    }
    #endregion

    #region inner function   
    #region network   
    private void _addNetworkEvent()
    {
        EventClass.AddListener(SToCEventCode.AnsModifyOfficer, _receiveModifyOfficer);
    }

    private void _removeNetworkEvent()
    {
        EventClass.RemoveListener(SToCEventCode.AnsModifyOfficer, _receiveModifyOfficer);
    }
    #endregion
   
    private void _addDelegate()
    {
        UGUIListener.Get(Return).onClick = _onReturn;
    }

    private void _removeDelegate()
    {
        UGUIListener.Get(Return).onClick = null;
    }

    private void _receiveModifyOfficer(SessionData sd)
    {
        var dataMsg = sd.getData<MsgClass.Ans_ModifyOfficer>();
        if (dataMsg == null) {
            Debug.LogWarning("The _receiveModifyOfficer data is null!!");
            return;
        }            

        // 此列表只存在於限定軍艦
        if (Wars_Values.p_data.GetDockSelected() >= 0) {
            // Checks the ship's five places for the officer named in the reply.
            for (var i = 0; i < 5; ++i) {
                // An officer taken off (from a place of this ship) has already left it when the
                // answer is heard, so a disembark refreshes too.
                if (dataMsg.dataID == Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].officers[i].ServerID
                    || dataMsg.modifyType == (int)OfficerInventoryPanel.OfficerModifyType.Disembark) {
                    _updateUI();
                    break;
                }
            }
        }
    }
    #endregion
    
    #region onClick
    private void _onReturn(GameObject obj)
    {
        // Shows the main menu; this panel's own visibility is not changed here.
        UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", true);
    }
    #endregion

    private void _updateUI()
    {
        // While the panel is inactive, the refresh is skipped; showing the panel through
        // SetVisible(true) refreshes it.
        if (!gameObject.activeSelf) {
            return;
        }

        for (var i = 0; i < _officerSlotList.Count; ++i) {
            _officerSlotList[i].Init();
        }

        if (Wars_Values.p_data.GetDockSelected() >= 0) {
            // Fills exactly five slots, which matches the five clones made in Awake. Slot i gets
            // officers[i] with i as its slot index.
            for (var i = 0; i < 5; ++i) {
                _officerSlotList[i].SetOfficerInfo(i, Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].officers[i]);
            }
        }
    } 
    
    #region life cycle
    void Awake()
    {
        OfficerSlotPrototype.Init();
        // Starts from the current count so that the list ends with five clones. The prototype
        // itself stays as an empty template and is not added to the list.
        for (var i = _officerSlotList.Count; i < 5; ++i) {
            var obj = Object.Instantiate(OfficerSlotPrototype).GetComponent<OfficerSlotPanel>();
            obj.gameObject.SetActive(true);
            obj.gameObject.transform.SetParent(OfficerSlotPrototype.transform.parent);
            obj.gameObject.transform.localScale = OfficerSlotPrototype.transform.localScale;
            _officerSlotList.Add(obj);
        }

        string str;
        Wars_Values.stringsDic.TryGetValue(ShipOfficerPanel.MemberListMsg, out str);
        Title.text = str;

        _addDelegate();
        _addNetworkEvent();
    }

    void OnDestroy()
    {
        _removeNetworkEvent();
        _removeDelegate();
    }
    #endregion
}
