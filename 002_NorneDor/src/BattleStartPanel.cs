/*
 * Runs the pre-battle screen where the player picks a mission or PVP battle and a ship, then
 * starts alone or, in a team, gathers, readies and starts together; it also holds a wipe window
 * that repeats a completed mission. The caller sets m_MapInfo through SetWhichBattle before
 * SetVisible(true), which runs Init: InitData builds the config lists and picks a default
 * selection, ShowMissionBtns or ShowPvpBtns fills the buttons, InitShow chooses the action
 * buttons, and Show fills texts, costs, drops, the ship list and the team roster. Click handlers
 * change m_MapInfo and then call InitShow again. Server events for ship and battle changes rerun
 * Init(true), which keeps the current selection. Hiding the panel nulls m_MapInfo, so
 * SetWhichBattle must be called again before the next show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using NorneDor;
using MsgClass;

/// <summary>
/// Listeners are bound once in Awake and dropped in OnDestroy. All panel state lives in the fields
/// below, Wars_Values.p_data and the static CurSelectShipNationID.
/// </summary>
public class BattleStartPanel : BaseUIClass
{
    /// <summary>
    /// Filled by Show from the Name of the selected mission config or PVP config each time the
    /// panel is redrawn.
    /// </summary>
    public string CurSelectBattleName { get; set; }

    /// <summary>
    /// The wipe count starts at this value whenever the wipe window opens.
    /// </summary>
    private const int MInitWipeAmout = 1;
    /// <summary>
    /// The minus and plus handlers hold m_WipeTimes between this lower bound and MWipeAmountMax.
    /// </summary>
    private const int MWipeAmountMin = 1;
    /// <summary>
    /// Upper bound for m_WipeTimes; the plus button does nothing once the count is 10.
    /// </summary>
    private const int MWipeAmountMax = 10;

    /// <summary>
    /// Item config ID passed to GetItemCount to read how many juan the player holds for wiping.
    /// </summary>
    private const int MWipeJuanCfgId = 33901;

    /// <summary>
    /// Static, so the value is shared across instances and lasts after the panel hides.
    /// GetSelectShipNationID writes it, and _SendWipeRequest copies it into
    /// CommonFunc.MissionNationID.
    /// </summary>
    public static int CurSelectShipNationID = 0;

    public Text m_OilAmountText;
    public Text m_SilverAmountText;
    public GameObject m_ReturnBtn;
    public Text m_TitleText;
    public GameObject m_PuTongSelectObj;
    public GameObject m_EMengSelectObj;
    public GameObject m_BattleMaskObj;
    public GameObject m_MissionPart;
    public GameObject m_PuTongBtn;
    public GameObject m_EMengBtn;
    public RectTransform m_MissionSelectTrans;
    public Transform[] m_MissionBtnsTransList;
    public GameObject m_PvpPart;
    public RectTransform m_PvpSelectTrans;
    public Transform[] m_PvpBtnsTransList;
    /// <summary>
    /// The battle now shown. It holds the caller's object from SetWhichBattle, so the in-place
    /// edits made by clicks also change that object. Reset sets it to null.
    /// </summary>
    private BattleModeSelectPanel.BattleMapInfo m_MapInfo;
    public RectTransform m_ShipStateListTrans;
    public Transform m_ShipStateItem;
    public Transform m_ShipStateGridTrans;
    /// <summary>
    /// One roster slot per possible team member; slot i shows teamInfo.members[i].
    /// </summary>
    public RectTransform[] m_ShipStateItemList;
    public RectTransform m_ShipSelectListTrans;
    public GameObject m_ShipItemPrefab;
    public RectTransform m_ShipItemParent;
    public RectTransform m_ShipSelectTrans;
    public Text m_TongGuanText;
    public Text m_MaxNumText;
    public Text[] m_FinishConTextList;
    public Text m_BattleDesc;
    public Transform m_MissionGetParent;
    public Transform m_PvpGetParent;
    public Text m_SilverCostText;
    public Text m_OilCostText;
    public GameObject m_StartBattleBtn;
    public GameObject m_GatherBtn;
    public GameObject m_PrepareBtn;
    public GameObject m_CancelBtn;

    /// <summary>
    /// Recomputed by InitData on every Init: true when p_data has a team with at least one member.
    /// </summary>
    private bool m_IsHasTeam;
    /// <summary>
    /// Set in InitData only when a member with memberID 0 exists; it compares that member's
    /// playerID with the local player's ID.
    /// </summary>
    private bool m_IsLeader;
    /// <summary>
    /// True means the solo flow (start and wipe buttons, no roster), even when the player belongs
    /// to a team.
    /// </summary>
    private bool m_IsSingleBattle = true;
    /// <summary>
    /// Missions with DifficultyID 1, sorted by ascending ID so list index i matches mission button
    /// i.
    /// </summary>
    private List<NorneDor.WarsMissionCfg> m_PuTongCfgList = new List<WarsMissionCfg>();
    /// <summary>
    /// Missions with DifficultyID 2, sorted the same way as m_PuTongCfgList.
    /// </summary>
    private List<NorneDor.WarsMissionCfg> m_EMengCfgList = new List<WarsMissionCfg>();
    /// <summary>
    /// PVP configs with GameType 2 for the player's server, sorted by Order; button i shows entry
    /// i.
    /// </summary>
    private List<NorneDor.WarsBattleCfg> m_PvpCfgList = new List<WarsBattleCfg>();
    /// <summary>
    /// Selects which difficulty list ShowMissionBtns reads, either the PuTong list or the EMeng
    /// list.
    /// </summary>
    private bool m_isShowPuTong = true;
    /// <summary>
    /// The mission button whose Num image is tinted; SetMissionSelectTrans resets its tint before
    /// tinting another.
    /// </summary>
    private Transform m_LastSelectMissionTrans;
    /// <summary>
    /// Dock index of the ship chosen while the panel is open. -1 means none yet, so the first
    /// selection after showing counts as a change.
    /// </summary>
    private int m_LastSelectDockId = -1;

    /// <summary>
    /// Set once the leader sends a gather. TeamLeaderChangeBattle tells members about a new battle
    /// only after this.
    /// </summary>
    private bool m_IsLeaderClickedGatherBtn = false;

    public GameObject m_TopMaskObj;

    /// <summary>
    /// The ship state list and the ship select list tween between their Down and Up positions.
    /// Reset snaps both back to Down.
    /// </summary>
    private Vector2 m_ShipStateListDownPos = new Vector2(0, -21.7f);
    private Vector2 m_ShipStateListUpPos = new Vector2(0, -21.7f);
    private Vector2 m_ShipSelectListDownPos = new Vector2(312.4f, 199.8f);
    private Vector2 m_ShipSelectListUpPos = new Vector2(312.4f, 398.72f);
    public float m_TweenPosTime = 0.4f;
    /// <summary>
    /// The two Over flags are false while a tween runs; the two AtDown flags record which end each
    /// list reached. OnClickShip and OnClickShipStateItem check all four before acting.
    /// </summary>
    private bool m_IsTweenShipStateListOver = true;
    private bool m_IsTweenShipSelectListOver = true;
    private bool m_IsTweenShipStateListAtDown = true;
    private bool m_IsTweenShipSelectListAtDown = true;
    /// <summary>
    /// Number of drop entries in the selected mission's package, set by Show. Before a mission
    /// start, gather, prepare or wipe it is compared with the free item slots, and a warning box
    /// appears when there are fewer slots.
    /// </summary>
    private int m_MayGetPropAmount = 0;
    private Color MissionTypeBtnSelectColor = Color.white;
    /// <summary>
    /// Text color of the difficulty tab that is not selected; the selected tab uses white.
    /// </summary>
    private Color MissionTypeBtnNormalColor = new Color(0.784f, 0.843f, 0.871f);

    /// <summary>
    /// Set in Show from the mission's TipFuel; the silver field is set from CostSilver or the PVP
    /// TipNormalMoney.
    /// </summary>
    private int m_CostOilAmount;
    private int m_CostSilverAmount;

    /// <summary>
    /// Member ID read from the delete button that was clicked, kept until KickMemberConfirm sends
    /// it.
    /// </summary>
    private int m_WillKickMemID = 0;
    public RectTransform m_CurPlayerFlagBK;

    public GameObject m_InviteMemberUI;
    public UnityEngine.UI.InputField m_InviteMemberID;
    public GameObject m_InviteMemCancel;
    public GameObject m_InviteMemClose;
    public GameObject m_InviteMemConfirm;

    //扫荡界面
    public GameObject m_WipeBtn1;
    public GameObject m_WipeObj;
    public Text m_WipeTitle;
    public GameObject m_WipeCloseBtn;
    public GameObject m_WipeOutGetItemPrefab;
    public Transform m_WipeGetListGrid;
    public GameObject m_WipeMinusBtn;
    public Text m_WipeTimesText;
    public GameObject m_WipePlusBtn;
    public Text m_WipeNowHaveJuan;
    public Text m_WipeNowHaveOil;
    public Text m_WipeCostJuan;
    public Text m_WipeCostOil;
    public Text m_WipeWaitTime;
    public GameObject m_WipeBtn2;
	public GameObject m_WipeOtherObj;
    /// <summary>
    /// Number of runs for the next wipe request, held between MWipeAmountMin and MWipeAmountMax.
    /// </summary>
    private int m_WipeTimes = 0;
    /// <summary>
    /// Juan count read when the wipe window opens or refreshes; OnClickWipeBtn2 checks the cost
    /// against this cached value.
    /// </summary>
    private int m_WipeJuanAmount = 0;
    /// <summary>
    /// Result rows made for the last wipe; they are destroyed before the next result and when the
    /// window closes.
    /// </summary>
    private List<GameObject> m_CloneItemList = new List<GameObject>();
    /// <summary>
    /// Mission config cached by InitShowWipeWindow for cost and time math; null after the wipe
    /// window closes.
    /// </summary>
    private NorneDor.WarsMissionCfg m_MissionCfg;

    public GameObject m_FastOilBtn;
    public GameObject m_FastSilverBtn;

    void Awake()
    {
        // Button and network listeners are attached in Awake, so server events reach the panel
        // even while it is hidden.
        AddDelegate();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetWhichBattle(BattleModeSelectPanel.BattleMapInfo mapInfo)
    {
        // Stores the reference as given; Init later reads type, isFromGather and the mission or
        // battle fields from it.
        m_MapInfo = mapInfo;
    }

    public void SetWhichBattle(BattleModeSelectPanel.BattleType type)
    {
        // Only the type is set; InitData fills the mission or PVP fields with the first entry of
        // the sorted list when the panel opens.
        m_MapInfo = new BattleModeSelectPanel.BattleMapInfo();
        m_MapInfo.type = type; 
    }

    /// <summary>
    /// The battle a gather or a change of battle names, as TeamLeaderSendGather sends it: battle
    /// type 1 a mission with its nation, any other a PVP battle type of the player's server.
    /// </summary>
    public static BattleModeSelectPanel.BattleMapInfo GatheredBattle(int battleType, int nationID, int missionID)
    {
        BattleModeSelectPanel.BattleMapInfo mapInfo = new BattleModeSelectPanel.BattleMapInfo();
        mapInfo.isFromGather = true;
        // The mission branch looks the mission up by ID and copies its fields; the nation comes
        // from the request, not from the config.
        if (battleType == (int)BattleModeSelectPanel.BattleType.Mission)
        {
            WarsMissionCfg cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, missionID);
            mapInfo.type = BattleModeSelectPanel.BattleType.Mission;
            mapInfo.missionIdOrPvpBattleType = cfg.ID;
            mapInfo.desc = cfg.Desc;
            mapInfo.iconPath = cfg.IconPath;
            mapInfo.name = cfg.Name;
            mapInfo.nationID = nationID;
            return mapInfo;
        }
        mapInfo.type = BattleModeSelectPanel.BattleType.PVP;
        mapInfo.missionIdOrPvpBattleType = battleType;
        // No break, so if several configs match, the last one in the dictionary wins. If none
        // match, desc, iconPath and name keep their defaults.
        foreach (WarsBattleCfg pvpCfg in Singleton<CfgMgr>.Instance.GetUniqueDic<WarsBattleCfg>(CfgType.WarsBattle).Values)
        {
            if (pvpCfg.GameType == 2 && pvpCfg.ServerID == Wars_Values.p_data.serverID && pvpCfg.BattleType == battleType)
            {
                mapInfo.desc = pvpCfg.Desc;
                mapInfo.iconPath = pvpCfg.Icon;
                mapInfo.name = pvpCfg.Name;
            }
        }
        return mapInfo;
    }

    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            gameObject.SetActive(true);
            // The shared return panel is hidden while this panel shows its own return button.
            UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").SetVisible(false);
            // The cancel-ready button starts hidden; InitShow turns it on again for a gathered
            // member who is already ready.
            m_CancelBtn.SetActive(false);

            // false means a fresh open: InitData and ShowMissionBtns pick a default mission
            // instead of keeping the current one.
            Init(false);
        }
        else
        {
            // Clearing the dock lets ShowAtFirst on the next show treat the preselected ship as
            // new, which sends ChangeShip in team mode.
            m_LastSelectDockId = -1;
            ResetShipSelectIconPos();
            // Reset nulls m_MapInfo, so a later show needs SetWhichBattle first.
            Reset();
            gameObject.SetActive(false);
        }
    }

    private void Reset()
    {
        // Also returns the difficulty to the PuTong list and moves both ship lists to Down without
        // a tween, so the next show starts closed.
        m_MapInfo = null;
        m_isShowPuTong = true;
        m_ShipStateListTrans.anchoredPosition = m_ShipStateListDownPos;
        m_ShipSelectListTrans.anchoredPosition = m_ShipSelectListDownPos;
        m_IsTweenShipStateListAtDown = true;
        // The AtDown flags must match the snapped positions; OnClickShipStateItem only opens the
        // lists when both are true.
        m_IsTweenShipSelectListAtDown = true;
        m_IsLeaderClickedGatherBtn = false;
    }

    private void ResetShipSelectIconPos()
    {
        // Moves the selection marker back under the list root before ShowCanUsedShipIndexs
        // destroys the ship items, so the marker is not destroyed along with an item it sits
        // under.
        m_ShipSelectTrans.SetParent(m_ShipSelectListTrans);
        m_ShipSelectTrans.localEulerAngles = Vector3.zero;
        m_ShipSelectTrans.localScale = Vector3.one;
        m_ShipSelectTrans.gameObject.SetActive(false);
    }

	/// <param name="isFromServerEventMgr">true表示Show界面，但不应该点击到默认的任务，因为该方法是在接到服务器换船或者队伍更换信息时调用的,false表示Show界面之前会点击到默认的任务按钮，以求走ShowMissionBtns的逻辑</param>
    private void Init(bool isFromServerEventMgr)
    {
        // InitData must run first: it fills the config lists and, on a fresh open, the default
        // m_MapInfo that the button code and Show read.
        InitData(isFromServerEventMgr);
        m_MissionPart.SetActive(m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission);
        m_PvpPart.SetActive(m_MapInfo.type == BattleModeSelectPanel.BattleType.PVP);
        if (m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission)
        {
			// On a fresh open ShowMissionBtns also moves the selection to the last unlocked
			// mission and returns its button index, or -1 when none is unlocked.
			int index = ShowMissionBtns(isFromServerEventMgr);
			if (!isFromServerEventMgr && !m_MapInfo.isFromGather)
			{
                //query do: only in real click battle start btn, not isFromServerEventMgr's change ship or change battle, or change mission from battle gather box to battle start panel.
				SetMissionSelectTrans(m_MissionBtnsTransList[index == -1 ? 0 : index]);
			}
        }
        else
        {
            ShowPvpBtns();
        }
        // Button states, texts, costs, ship list and roster are all drawn from the m_MapInfo that
        // InitData and ShowMissionBtns settled.
        InitShow();
    }

    private void InitData(bool isFromServerEventMgr)
    {
        // Without a team the flags stay at solo. With a team, the leader entry (memberID 0)
        // decides the mode.
        m_IsSingleBattle = true;
        m_IsHasTeam = Wars_Values.p_data.teamInfo != null && Wars_Values.p_data.teamInfo.members.Count > 0;
        if (m_IsHasTeam)
        {
            for (int i = 0; i < Wars_Values.p_data.teamInfo.members.Count; i++)
            {
                if (Wars_Values.p_data.teamInfo.members[i].memberID == 0)
                {
                    m_IsLeader = Wars_Values.p_data.teamInfo.members[i].playerID == Wars_Values.p_data.id;
                    if (m_IsLeader)
                    {
                        // For example, a leader whose team has only themselves counts 1 member and
                        // stays solo; with 2 or more members the team flow is used.
                        m_IsSingleBattle = Wars_Values.p_data.teamInfo.members.Count < 2; //如果即将打的战斗是自己打开的，那么看自己的队员数是不是大于1
                    }
                    else
                    {
                        // A member who opened the panel themselves gets the solo view; a member
                        // sent here by the leader's gather gets the team view.
                        m_IsSingleBattle = !m_MapInfo.isFromGather; //如果该战斗不是点集合按钮得到的，那么就显示单队战斗开始
                    }
                    break;
                }
            }
        }
        // A gathered member who is not leader gets a mask over the battle choice, so only the
        // leader changes the battle.
        m_BattleMaskObj.SetActive(!m_IsLeader && m_MapInfo.isFromGather);
        if (m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission)
        {
            // All mission configs are split by DifficultyID 1 and 2; missions with any other
            // difficulty appear in neither list.
            var dic = Singleton<CfgMgr>.Instance.GetUniqueDic<WarsMissionCfg>(CfgType.WarsMission);
            List<WarsMissionCfg> missionCfgList = new List<WarsMissionCfg>();
            foreach (var kvp in dic)
            {
                missionCfgList.Add(kvp.Value);
            }
            m_PuTongCfgList = missionCfgList.FindAll((t) => { return t.DifficultyID == 1; });
            m_EMengCfgList = missionCfgList.FindAll((t) => { return t.DifficultyID == 2; });
            missionCfgList = null;
            // Sorting by ID makes button order stable and lets FindIndex below map a mission ID to
            // its button.
            m_PuTongCfgList.Sort((x, y) => { return x.ID.CompareTo(y.ID); });
            m_EMengCfgList.Sort((x, y) => { return x.ID.CompareTo(y.ID); });
            if (!m_MapInfo.isFromGather)
            {
                if (!isFromServerEventMgr)
                {
                    // A fresh open starts on the first PuTong mission. ShowMissionBtns, run later
                    // by Init, may still move this to the last unlocked one.
                    m_MapInfo.missionIdOrPvpBattleType = m_PuTongCfgList[0].ID;
                    m_MapInfo.desc = m_PuTongCfgList[0].Desc;
                    m_MapInfo.iconPath = m_PuTongCfgList[0].IconPath;
                    m_MapInfo.name = m_PuTongCfgList[0].Name;
                    m_MapInfo.nationID = m_PuTongCfgList[0].NationID;

                    // The PuTong tab is shown as selected and the EMeng tab as normal.
                    m_PuTongSelectObj.SetActive(true);
                    m_EMengSelectObj.SetActive(false);
                    m_PuTongSelectObj.transform.parent.Find("Text").GetComponent<Text>().color = MissionTypeBtnSelectColor;
                    m_EMengSelectObj.transform.parent.Find("Text").GetComponent<Text>().color = MissionTypeBtnNormalColor;
                    SetMissionSelectTrans(m_MissionBtnsTransList[0]);
                }
            }
            else
            {
                // A gathered battle keeps the leader's mission and selects the tab and button that
                // match its difficulty. When neither isFromGather nor a fresh open applies,
                // nothing here changes the current selection.
                WarsMissionCfg missionCfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, m_MapInfo.missionIdOrPvpBattleType);
                if (missionCfg.DifficultyID == 1)
                {
                    m_isShowPuTong = true;
                    m_PuTongSelectObj.SetActive(true);
                    m_EMengSelectObj.SetActive(false);
                    m_PuTongSelectObj.transform.parent.Find("Text").GetComponent<Text>().color = MissionTypeBtnSelectColor;
                    m_EMengSelectObj.transform.parent.Find("Text").GetComponent<Text>().color = MissionTypeBtnNormalColor;
                    int index = m_PuTongCfgList.FindIndex((t) => { return t.ID == missionCfg.ID; });
                    // index is the mission's position in the sorted list of its difficulty, which
                    // is also its button position.
                    SetMissionSelectTrans(m_MissionBtnsTransList[index]);
                }
                else
                {
                    m_isShowPuTong = false;
                    m_PuTongSelectObj.SetActive(false);
                    m_EMengSelectObj.SetActive(true);
                    m_PuTongSelectObj.transform.parent.Find("Text").GetComponent<Text>().color = MissionTypeBtnNormalColor;
                    m_EMengSelectObj.transform.parent.Find("Text").GetComponent<Text>().color = MissionTypeBtnSelectColor;
                    int index = m_EMengCfgList.FindIndex((t) => { return t.ID == missionCfg.ID; });
                    SetMissionSelectTrans(m_MissionBtnsTransList[index]);
                }
            }
        }
        else if (m_MapInfo.type == BattleModeSelectPanel.BattleType.PVP)
        {
            var dic = Singleton<CfgMgr>.Instance.GetUniqueDic<WarsBattleCfg>(CfgType.WarsBattle);
            // Cleared first because the list is a field kept from an earlier show; only GameType 2
            // entries for the player's server are kept.
            m_PvpCfgList.Clear();
            foreach (KeyValuePair<int, WarsBattleCfg> kvp in dic)
            {
                if (kvp.Value.GameType == 2 && kvp.Value.ServerID == Wars_Values.p_data.serverID)
                {
                    m_PvpCfgList.Add(kvp.Value);
                }
            }
            // Sorted by Order, so entry 0 is the default and button i shows entry i.
            m_PvpCfgList.Sort((x, y) => { return x.Order.CompareTo(y.Order); });
            if (!m_MapInfo.isFromGather)
            {
                if (!isFromServerEventMgr)
                {
                    // A fresh open takes the first PVP entry; PVP battles carry nation 0.
                    m_MapInfo.missionIdOrPvpBattleType = m_PvpCfgList[0].BattleType;
                    m_MapInfo.nationID = 0;
                    m_MapInfo.iconPath = m_PvpCfgList[0].Icon;
                    m_MapInfo.name = m_PvpCfgList[0].Name;
                    m_MapInfo.desc = m_PvpCfgList[0].Desc;
                    SetPvpSelectTrans(m_PvpBtnsTransList[0]);
                }
            }
            else
            {
                // A gathered PVP battle highlights the button whose battle type the leader picked.
                int index = m_PvpCfgList.FindIndex((t) => { return t.BattleType == m_MapInfo.missionIdOrPvpBattleType; });
                SetPvpSelectTrans(m_PvpBtnsTransList[index]);
            }
        }
    }

    private void InitShow()
    {
        // All roster slots start hidden; UpdateShowTeamShips shows the ones it fills.
        ResetShipStateList();

        // Without a team the player can start or wipe. In a team, the solo view gives these
        // buttons to the leader only.
        if (!m_IsHasTeam)
        {
            m_GatherBtn.SetActive(false);
            m_PrepareBtn.SetActive(false);
            m_StartBattleBtn.SetActive(true);
            m_WipeBtn1.SetActive(true);
        }
        else
        {
            if (m_IsSingleBattle)
            {
                m_GatherBtn.SetActive(false);
                m_PrepareBtn.SetActive(false);
                m_StartBattleBtn.SetActive(m_IsLeader);
                m_WipeBtn1.SetActive(m_IsLeader);
            }
            else
            {
                // In the team view wipe is not offered, and the buttons depend on role.
                m_WipeBtn1.SetActive(false);
                if (m_IsLeader)
                {
                    TeamMemberInfo leaderInfo = Wars_Values.p_data.teamInfo.members.Find((t) => { return t.memberID == 0; });
                    // The leader's own status 1 is read as everyone gathered: the gather button is
                    // replaced by the start button.
                    bool isAllGather = leaderInfo.status == 1;
                    m_GatherBtn.SetActive(!isAllGather);
                    m_StartBattleBtn.SetActive(isAllGather);
                    m_PrepareBtn.SetActive(false);
                    m_CancelBtn.SetActive(false);
                }
                else if (m_MapInfo.isFromGather)
                {
                    m_GatherBtn.SetActive(false);
                    TeamMemberInfo memberInfo = Wars_Values.p_data.teamInfo.members.Find((t) => { return t.playerID == Wars_Values.p_data.id; });
                    // A gathered member with status 3 sees cancel, any other status sees prepare.
                    // The member never gets a start button.
                    if (memberInfo.status == 3)
                    {
                        m_PrepareBtn.SetActive(false);
                        m_CancelBtn.SetActive(true);
                    }
                    else
                    {
                        m_PrepareBtn.SetActive(true);
                        m_CancelBtn.SetActive(false);
                    }
                    m_StartBattleBtn.SetActive(false);
                }
                else
                {
                    // A member in the team view who did not come from a gather gets no action
                    // button.
                    m_GatherBtn.SetActive(false);
                    m_PrepareBtn.SetActive(false);
                    m_StartBattleBtn.SetActive(false);
                }
            }
        }

        //pvp无扫荡
        if (m_MapInfo.type == BattleModeSelectPanel.BattleType.PVP)
        {
            // This runs after the branches above and overrides any wipe button they showed.
            m_WipeBtn1.SetActive(false);
        }

        // Show runs last so the texts match the selection that the button logic just used.
        Show();
    }

	/// <returns>不是第一个按钮的index</returns>
	private int ShowMissionBtns(bool isFromServerEventMgr)
    {
		// Stays -1 unless a fresh open finds an unlocked mission; each unlocked one overwrites it,
		// so the last unlocked button wins.
		int index = -1;
        for (int i = 0; i < m_MissionBtnsTransList.Length; i++)
        {
            if (m_isShowPuTong)
            {
                if (i < m_PuTongCfgList.Count)
                {
                    m_MissionBtnsTransList[i].Find("Name").GetComponent<Text>().text = m_PuTongCfgList[i].Name;
                    // The mission ID attached to ClickBK is what OnClickMissionBtn reads; slots
                    // past the list get -1 and placeholder text, and the click handler ignores
                    // them.
                    UIContext.Attach(m_MissionBtnsTransList[i].Find("ClickBK").gameObject, m_PuTongCfgList[i].ID);
                    // Locked buttons show the Lock object instead of Num; the check runs without
                    // tips so drawing shows no error messages.
                    bool isLock = !IsMissionOpened(m_MapInfo.type, m_PuTongCfgList[i].ID);
                    m_MissionBtnsTransList[i].Find("Lock").gameObject.SetActive(isLock);
                    m_MissionBtnsTransList[i].Find("Num").gameObject.SetActive(!isLock);

					// Only on a fresh open does the selection follow the buttons. Gathered or
					// server-driven redraws keep the battle already chosen.
					if (!m_MapInfo.isFromGather && !isFromServerEventMgr && !isLock)
					{
						m_MapInfo.missionIdOrPvpBattleType = m_PuTongCfgList[i].ID;
						m_MapInfo.desc = m_PuTongCfgList[i].Desc;
						m_MapInfo.iconPath = m_PuTongCfgList[i].IconPath;
						m_MapInfo.name = m_PuTongCfgList[i].Name;
						m_MapInfo.nationID = m_PuTongCfgList[i].NationID;
						index = i;
					}
                }
                else
                {
                    m_MissionBtnsTransList[i].Find("Name").GetComponent<Text>().text = Wars_Values.stringsDic[2156];
                    UIContext.Attach(m_MissionBtnsTransList[i].Find("ClickBK").gameObject, -1);
                }
            }
            else
            {
                if (i < m_EMengCfgList.Count)
                {
                    m_MissionBtnsTransList[i].Find("Name").GetComponent<Text>().text = m_EMengCfgList[i].Name;
                    UIContext.Attach(m_MissionBtnsTransList[i].Find("ClickBK").gameObject, m_EMengCfgList[i].ID);
                    bool isLock = !IsMissionOpened(m_MapInfo.type, m_EMengCfgList[i].ID);
                    m_MissionBtnsTransList[i].Find("Lock").gameObject.SetActive(isLock);
                    m_MissionBtnsTransList[i].Find("Num").gameObject.SetActive(!isLock);

					if (!m_MapInfo.isFromGather && !isFromServerEventMgr && !isLock)
					{
						m_MapInfo.missionIdOrPvpBattleType = m_EMengCfgList[i].ID;
						m_MapInfo.desc = m_EMengCfgList[i].Desc;
						m_MapInfo.iconPath = m_EMengCfgList[i].IconPath;
						m_MapInfo.name = m_EMengCfgList[i].Name;
						m_MapInfo.nationID = m_EMengCfgList[i].NationID;
						index = i;
					}
                }
                else
                {
                    m_MissionBtnsTransList[i].Find("Name").GetComponent<Text>().text = Wars_Values.stringsDic[2156];
                    UIContext.Attach(m_MissionBtnsTransList[i].Find("ClickBK").gameObject, -1);
                }
            }
        }
		return index;
    }

    private bool IsMissionOpened(BattleModeSelectPanel.BattleType battleType, int missionID, bool isShowTips = false)
    {
        // Only missions have prerequisites; any other type counts as open.
        if (battleType == BattleModeSelectPanel.BattleType.Mission)
        {
            WarsMissionCfg cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, missionID);
            List<int> preMissionIDList = cfg.PreMissionIDList;
            // Every mission in PreMissionIDList must be in CompletedMissionList. For example, with
            // prerequisites [101, 102] and only 101 completed, the check fails at 102.
            for (int i = 0; i < preMissionIDList.Count; i++)
            {
                bool isPlayerComplete = Wars_Values.p_data.CompletedMissionList.Exists((t) => { return t == preMissionIDList[i]; });
                if (!isPlayerComplete)
                {
                    if (isShowTips)
                    {
                        string str = Wars_Values.stringsDic[655];
                        MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(str);
                    }
                    return false;
                }
            }
            // The player level check comes after the prerequisites, so a player missing both sees
            // only the prerequisite tip.
            if (Wars_Values.p_data.p_level < cfg.RequiredPlayerLv)
            {
                if (isShowTips)
                {
                    string str = GamePlayUtility.StringReplaceDigit(656, cfg.RequiredPlayerLv.ToString());
                    MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(str);
                }
                return false;
            }
        }
        return true;
    }

    private void ShowPvpBtns()
    {
        for (int i = 0; i < m_PvpBtnsTransList.Length; i++)
        {
            if (i < m_PvpCfgList.Count)
            {
                m_PvpBtnsTransList[i].Find("Name").GetComponent<Text>().text = m_PvpCfgList[i].Name;
                // PVP buttons carry the battle type rather than a config ID; extra slots carry -1
                // as with missions.
                UIContext.Attach(m_PvpBtnsTransList[i].Find("ClickBK").gameObject, m_PvpCfgList[i].BattleType);
            }
            else
            {
                m_PvpBtnsTransList[i].Find("Name").GetComponent<Text>().text = Wars_Values.stringsDic[2156];
                UIContext.Attach(m_PvpBtnsTransList[i].Find("ClickBK").gameObject, -1);
            }
        }
    }

    private void ResetShipStateList()
    {
        // Only deactivates the slots; their texts and icons stay until UpdateShowTeamShips writes
        // them again.
        for (int i = 0; i < m_ShipStateItemList.Length; i++)
        {
            m_ShipStateItemList[i].gameObject.SetActive(false);
        }
    }

    private void AddDelegate()
    {
        // onClickNoSound is used because OnClickReturnBtn plays the click sound itself at the end.
        UGUIListener.Get(m_ReturnBtn).onClickNoSound = OnClickReturnBtn;
        UGUIListener.Get(m_PuTongBtn).onClick = OnClickPuTongBtn;
        UGUIListener.Get(m_EMengBtn).onClick = OnClickEMengBtn;
        for (int i = 0; i < m_MissionBtnsTransList.Length; i++)
        {
            // All mission buttons share one handler, which tells them apart by the ID attached to
            // ClickBK.
            UGUIListener.Get(m_MissionBtnsTransList[i].Find("ClickBK").gameObject).onClick = OnClickMissionBtn;
        }
        for (int i = 0; i < m_PvpBtnsTransList.Length; i++)
        {
            UGUIListener.Get(m_PvpBtnsTransList[i].Find("ClickBK").gameObject).onClick = OnClickPvpBtn;
        }
        // Both the own-ship card and the current-player flag open the ship lists.
        UGUIListener.Get(m_ShipStateItem.gameObject).onClick = OnClickShipStateItem;
        UGUIListener.Get(m_GatherBtn).onClick = OnClickGatherBtn;
        UGUIListener.Get(m_PrepareBtn).onClick = OnClickPrepareBtn;
        // The start button's handler is added with += while the others are assigned;
        // RemoveDelegate assigns null to all of them.
        UGUIListener.Get(m_StartBattleBtn).onClick += OnClickStartBattleBtn;
        UGUIListener.Get(m_CancelBtn).onClick = OnClickCancelPrepareBtn;
        UGUIListener.Get(m_CurPlayerFlagBK.gameObject).onClick = OnClickShipStateItem;

        UGUIListener.Get(this.m_InviteMemConfirm).onClick = OnClickInviteMembConfirm;
        UGUIListener.Get(this.m_InviteMemCancel).onClick = OnClickInviteMembCancel;
        UGUIListener.Get(this.m_InviteMemClose).onClick = OnClickInviteMembCancel;

        //扫荡相关
        UGUIListener.Get(m_WipeBtn1).onClick = OnClickWipeBtn1;
        UGUIListener.Get(m_WipeCloseBtn).onClick = OnClickWipeCloseBtn;
        UGUIListener.Get(m_WipeMinusBtn).onClick = OnClickWipeMinusBtn;
        UGUIListener.Get(m_WipePlusBtn).onClick = OnClickWipePlusBtn;
        UGUIListener.Get(m_WipeBtn2).onClick = OnClickWipeBtn2;

        AddNetworkEvent();

        UGUIListener.Get(m_FastOilBtn).onClick = OnClickFastOilBtn;
        UGUIListener.Get(m_FastSilverBtn).onClick = OnClickFastSilverBtn;

        // Item0 to Item2 under the mission rewards area get long-press tips, matching the three
        // drop slots that Show fills.
        for (int i = 0; i < 3; ++i)
        {
            string itemStr = "Item" + i.ToString();
            GameObject temp_itemObj = m_MissionGetParent.Find(itemStr).gameObject;
            Transform temp_iconTrans = temp_itemObj.transform.Find("Icon");
            UGUIListener.Get(temp_iconTrans.gameObject).onLongPress = _longPressMissionGetIcon;
            UGUIListener.Get(temp_iconTrans.gameObject).onLongPressUp = _longPressMissionGetIconUp;
        }
    }

    private void RemoveDelegate()
    {
        // Undoes AddDelegate, and RemoveNetworkEvent below drops the server listeners, so a
        // destroyed panel no longer receives events.
        UGUIListener.Get(m_ReturnBtn).onClickNoSound = null;
        UGUIListener.Get(m_PuTongBtn).onClick = null;
        UGUIListener.Get(m_EMengBtn).onClick = null;
        for (int i = 0; i < m_MissionBtnsTransList.Length; i++)
        {
            UGUIListener.Get(m_MissionBtnsTransList[i].Find("ClickBK").gameObject).onClick = null;
        }
        for (int i = 0; i < m_PvpBtnsTransList.Length; i++)
        {
            UGUIListener.Get(m_PvpBtnsTransList[i].Find("ClickBK").gameObject).onClick = null;
        }
        UGUIListener.Get(m_GatherBtn).onClick = null;
        UGUIListener.Get(m_PrepareBtn).onClick = null;
        UGUIListener.Get(m_StartBattleBtn).onClick = null;
        UGUIListener.Get(m_CancelBtn).onClick = null;
        UGUIListener.Get(m_CurPlayerFlagBK.gameObject).onClick = null;

        UGUIListener.Get(this.m_InviteMemConfirm).onClick = null;
        UGUIListener.Get(this.m_InviteMemCancel).onClick = null;
        UGUIListener.Get(this.m_InviteMemClose).onClick = null;

        //扫荡相关
        UGUIListener.Get(m_WipeBtn1).onClick = null;
        UGUIListener.Get(m_WipeCloseBtn).onClick = null;
        UGUIListener.Get(m_WipeMinusBtn).onClick = null;
        UGUIListener.Get(m_WipePlusBtn).onClick = null;
        UGUIListener.Get(m_WipeBtn2).onClick = null;

        RemoveNetworkEvent();

        UGUIListener.Get(m_FastOilBtn).onClick = null;
        UGUIListener.Get(m_FastSilverBtn).onClick = null;


        for (int i = 0; i < 3; ++i)
        {
            string itemStr = "Item" + i.ToString();
            GameObject temp_itemObj = m_MissionGetParent.Find(itemStr).gameObject;
            Transform temp_iconTrans = temp_itemObj.transform.Find("Icon");
            UGUIListener.Get(temp_iconTrans.gameObject).onLongPress = null;
            UGUIListener.Get(temp_iconTrans.gameObject).onLongPressUp = null;
        }
    }

    private void AddNetworkEvent()
    {
        // Registered for the whole life of the panel, hidden or not. Only the change-battle and
        // ship-changed handlers check whether the panel is active.
        EventClass.OnTeamShipChanged += _receiveTeamShipChanged;
        EventClass.AddListener(SToCEventCode.PlayerWarsInfoChg, _receivePlayerWarsInfoChg);
        EventClass.AddListener(SToCEventCode.SweepMission, _receiveSweepMission);
        EventClass.AddListener(SToCEventCode.GatherAllTeamMember, _receiveGatherAllTeamMember);
        EventClass.AddListener(SToCEventCode.ChangeBattle, _receiveChangeBattle);
        EventClass.AddErrorListener(SToCEventCode.SweepMission, _receiveSweepMissionError);
    }

    private void RemoveNetworkEvent()
    {
        EventClass.OnTeamShipChanged -= _receiveTeamShipChanged;
        EventClass.RemoveListener(SToCEventCode.PlayerWarsInfoChg, _receivePlayerWarsInfoChg);
        EventClass.RemoveListener(SToCEventCode.SweepMission, _receiveSweepMission);
        EventClass.RemoveListener(SToCEventCode.GatherAllTeamMember, _receiveGatherAllTeamMember);
        EventClass.RemoveListener(SToCEventCode.ChangeBattle, _receiveChangeBattle);
        EventClass.RemoveErrorListener(SToCEventCode.SweepMission, _receiveSweepMissionError);
    }

    void OnDestroy()
    {
        RemoveDelegate();
    }

    private void OnClickReturnBtn(GameObject obj)
    {
        DebugHandler.Log("OnClickReturnBtn");
        // A team leader does not close the panel here: the leader sends a status change with bit 0
        // and option 0.
        if (m_IsHasTeam && m_IsLeader)
        {
            NetManager.Send(new Req_TeamMemberChangeStatus { bit = 0, option = 0 }, CToSEventCode.TeamMemberChangeStatus);
            DebugHandler.Log("战斗开始界面中,队长点了返回按钮,已通知给其它成员");
        }
        else if (m_IsSingleBattle)
        {
            SetVisible(false);
            UIManager.ins.GetCompByName<BattleModeSelectPanel>("BattleModeSelectPanel").SetVisible(true);
        }
        else
        {
            // A member in the team view sends the same status change only while their own status
            // is 1; otherwise return only plays the sound.
            TeamMemberInfo memberInfo = Wars_Values.p_data.teamInfo.members.Find((t) => { return t.playerID == Wars_Values.p_data.id; });
            if (memberInfo.status == 1)
            {
                NetManager.Send(new Req_TeamMemberChangeStatus { bit = 0, option = 0 }, CToSEventCode.TeamMemberChangeStatus);
            }
        }
        SourceManager._instance.Play2DSound("Click2");
    }

    private void OnClickGatherBtn(GameObject obj)
    {
        DebugHandler.Log("OnClickGatherBtn");
        //增加条件检测
        if (!Singleton<CommonFunc>.Instance.BattleConditionCheck(this.m_MapInfo, true))
        {
            return;
        }

        if (m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission)
        {
            // For example, with 2 free item slots and 3 possible drops, a confirm box opens and
            // its OK button sends the gather; with enough slots the gather goes out at once.
            int amount = Wars_Values.p_data.GetEmptySlotByType(GoodsType.ITEM);
            if (amount < m_MayGetPropAmount)
            {
                MessageBox.Show(new MessageBoxInfo
                {
                    contentStr = Wars_Values.stringsDic[628],
                    isShowCancel = true,
                    okDelegate = TeamLeaderSendGather,
                });
            }
            else
            {
                TeamLeaderSendGather();
            }
        }
        else if (m_MapInfo.type == BattleModeSelectPanel.BattleType.PVP)
        {
            TeamLeaderSendGather();
        }
    }

    private bool TeamLeaderSendGather()
    {
        Req_GatherAllTeamMember req = new Req_GatherAllTeamMember();
        if (m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission)
        {
            // Missions are sent as battle type 1 with the mission ID; PVP sends its own battle
            // type with missionID -1. GatheredBattle decodes the same encoding.
            req.battleType = 1;
            req.missionID = m_MapInfo.missionIdOrPvpBattleType;
        }
        else if (m_MapInfo.type == BattleModeSelectPanel.BattleType.PVP)
        {
            req.battleType = m_MapInfo.missionIdOrPvpBattleType;
            req.missionID = -1;
        }
        req.nationID = m_MapInfo.nationID;
        NetManager.Send(req, CToSEventCode.GatherAllTeamMember);
        DebugHandler.Log("队长已发出集合通知");

        // From now on, changing the battle as leader also notifies the members through
        // TeamLeaderChangeBattle.
        m_IsLeaderClickedGatherBtn = true;
        // Returns bool because MessageBoxInfo.okDelegate takes this method as well as direct
        // calls.
        return true;
    }

    private void OnClickPrepareBtn(GameObject obj)
    {
        // The prepare flow stops when IsNotHasAWeapon returns true.
        if (Singleton<CommonFunc>.Instance.IsNotHasAWeapon())
        {
            return;
        }
        if (m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission)
        {
            // A member gets the same free-slot warning as the leader before readying for a
            // mission.
            int amount = Wars_Values.p_data.GetEmptySlotByType(GoodsType.ITEM);
            if (amount < m_MayGetPropAmount)
            {
                MessageBox.Show(new MessageBoxInfo
                {
                    contentStr = Wars_Values.stringsDic[628],
                    isShowCancel = true,
                    okDelegate = TeamMemberSendPrepare,
                });
            }
            else
            {
                TeamMemberSendPrepare();
            }
        }
        else if(m_MapInfo.type == BattleModeSelectPanel.BattleType.PVP)
        {
            TeamMemberSendPrepare();
        }
    }

    private bool TeamMemberSendPrepare()
    {
        DebugHandler.Log("OnClickPrepareBtn");
        // bit 1 with option 1 readies the member; the buttons swap right away without waiting for
        // a server reply.
        NetManager.Send(new Req_TeamMemberChangeStatus { bit = 1, option = 1 }, CToSEventCode.TeamMemberChangeStatus);
        DebugHandler.Log("战斗开始界面中,队员已发送准备通知");
        m_PrepareBtn.SetActive(false);
        m_CancelBtn.SetActive(true);
        return true;
    }

    private void OnClickCancelPrepareBtn(GameObject obj)
    {
        DebugHandler.Log("OnClickPrepareBtn");
        // bit 1 with option 0 withdraws the ready status, the opposite of TeamMemberSendPrepare.
        NetManager.Send(new Req_TeamMemberChangeStatus { bit = 1, option = 0 }, CToSEventCode.TeamMemberChangeStatus);
        DebugHandler.Log("战斗开始界面中,队员已发送取消准备通知");
        m_PrepareBtn.SetActive(true);
        m_CancelBtn.SetActive(false);
    }

    private void OnClickStartBattleBtn(GameObject obj)
    {
        DebugHandler.Log("OnClickStartBattleBtn");
        // In the team view, every member other than the leader must have status 3. For example,
        // statuses [leader, 3, 1] stop the start and show an error.
        if (!m_IsSingleBattle)
        {
            bool isMembersAllPrepared = true;
            for (int i = 0; i < Wars_Values.p_data.teamInfo.members.Count; i++)
            {
                if (Wars_Values.p_data.teamInfo.members[i].memberID != 0 && 
                    Wars_Values.p_data.teamInfo.members[i].status != 3)
                {
                    isMembersAllPrepared = false;
                    break;
                }
            }
            if (!isMembersAllPrepared)
            {
                string str = Wars_Values.stringsDic[648];
                MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(str);
                return;
            }
        }
        else
        {
            //增加条件检测
            if (!Singleton<CommonFunc>.Instance.BattleConditionCheck(this.m_MapInfo, true))
            {
                return;
            }
        }

        if (m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission)
        {
            if (m_IsSingleBattle)
            {
                // The free-slot warning applies only to solo missions; team missions and PVP start
                // directly.
                int amount = Wars_Values.p_data.GetEmptySlotByType(GoodsType.ITEM);
                if (amount < m_MayGetPropAmount)
                {
                    MessageBox.Show(new MessageBoxInfo
                    {
                        contentStr = Wars_Values.stringsDic[628],
                        isShowCancel = true,
                        okDelegate = ConfirmGotoMission,
                        cancelDelegate = CancelGotoMission,
                    });
                    return;
                }
                else
                {
                    StartMission();
                    return;
                }
            }
            else
            {
                StartMission();
                return;
            }
        }
        else if (m_MapInfo.type == BattleModeSelectPanel.BattleType.PVP)
        {
            StartPVP();
            return;
        }
    }

    private bool ConfirmGotoMission()
    {
        StartMission();
        return true;
    }

    private bool CancelGotoMission()
    {
        // Returning true lets the message box close without starting the mission.
        return true;
    }

    private void StartMission()
    {
        // Missions use battle type 1 with the selected dock, nation and mission; StartPVP sends
        // the PVP battle type with -1 for nation and mission.
        OnReqEnterBattle(1, m_LastSelectDockId, m_MapInfo.nationID, m_MapInfo.missionIdOrPvpBattleType); //客户端进入副本请求
    }

    private void StartPVP()
    {
        OnReqEnterBattle(m_MapInfo.missionIdOrPvpBattleType, m_LastSelectDockId, -1, -1);
    }

    private void OnReqEnterBattle(int battleType, int dockID, int nationID, int missionID)
    {
        Req_EnterBattle reqEnterBattle = new Req_EnterBattle()
        {
            battleType = battleType,
            dockID = dockID,
            nationID = nationID,
            missionID = missionID
        };
        NetManager.Send(reqEnterBattle, CToSEventCode.EnterBattle);
        DebugHandler.Log("已发送EnterBattle请求到服务器");
        // A sending box is shown after the EnterBattle request goes out.
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.EnterBattle);
    }

    private void Show()
    {
        // Set again because InitShow, and so Show, is also called straight from click handlers
        // without Init.
        m_MissionPart.SetActive(m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission);
        m_PvpPart.SetActive(m_MapInfo.type == BattleModeSelectPanel.BattleType.PVP);

        m_OilAmountText.text = Wars_Values.p_data.p_fuel.ToString();
        m_SilverAmountText.text = Wars_Values.p_data.p_moneyN.ToString();

        //显示最大开战人数
        if (m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission)
        {
            // The maximum team size comes from the mission config for missions, and from the
            // matching PVP config otherwise.
            m_MaxNumText.text = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, m_MapInfo.missionIdOrPvpBattleType).MaxTeamMember.ToString();
        }
        else
        {
            WarsBattleCfg pvpCfg = m_PvpCfgList.Find((t) => { return t.BattleType == m_MapInfo.missionIdOrPvpBattleType; });
            if (pvpCfg != null)
            {
                m_MaxNumText.text = pvpCfg.TeamPlayerMaxNum.ToString();
            }
            else
            {
                // With no matching PVP config only an error is logged, and the max-number text
                // keeps its old value.
                Debug.LogError("错误:WarsBattleCfg中找不到ServerID为" + Wars_Values.p_data.serverID + "且battleType为" + m_MapInfo.missionIdOrPvpBattleType + "的配置信息");
            }
        }

        //完成条件
        if (m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission)
        {
            m_TitleText.text = Wars_Values.stringsDic[669];
            m_BattleDesc.text = m_MapInfo.desc;
            WarsMissionCfg missionCfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, m_MapInfo.missionIdOrPvpBattleType);
            CurSelectBattleName = missionCfg.Name;
            m_TongGuanText.text = Wars_Values.stringsDic[622];
            string winerCon = string.Empty;
            // Only three condition rows exist. Extra win conditions are logged and not shown;
            // unused rows are hidden.
            if (missionCfg.WinConIDList.Count > 3) { DebugHandler.LogError("Error:WinCondition Amount is more than 3"); }
            for (int i = 0; i < 3; i++)
            {
                if (i < missionCfg.WinConIDList.Count)
                {
                    int conID = missionCfg.WinConIDList[i];
                    WarsWinConditionCfg cfg = Singleton<CfgMgr>.Instance.GetUniqueDic<WarsWinConditionCfg>(CfgType.WarsWinCondition)[conID];
                    m_FinishConTextList[i].text = Singleton<CommonFunc>.Instance.GetWinConditionStr(cfg);
                    m_FinishConTextList[i].transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    m_FinishConTextList[i].transform.parent.gameObject.SetActive(false);
                }
            }

            //掉落物品数量
            int dropPackageID = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, m_MapInfo.missionIdOrPvpBattleType).DropPackageID;
            // The mission's drop package lists its goods. The first three get icons, and the
            // rewards area is hidden when the package is empty.
            List<WarsPackageGoodsCfg> goodsCfgList = Singleton<CfgMgr>.Instance.GetFromMultipleDic<WarsPackageGoodsCfg>(CfgType.WarsPackageGoods, dropPackageID);
            for (int i = 0; i < 3; i++)
            {
                string itemStr = "Item" + i.ToString();
                GameObject itemObj = m_MissionGetParent.Find(itemStr).gameObject;
                if (i < goodsCfgList.Count)
                {
                    string str_iconID = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsItemCfg>(CfgType.WarsItem, goodsCfgList[i].GoodsID).ItemData.IconID;
                    itemObj.SetActive(true);
                    itemObj.transform.Find("Icon").GetComponent<RawImage>().texture = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, str_iconID) as Texture;
                }
                else
                {
                    itemObj.SetActive(false);
                }
            }
            m_MissionGetParent.gameObject.SetActive(goodsCfgList.Count > 0);
            m_PvpGetParent.gameObject.SetActive(false);
            // The full entry count is stored, not just the three shown, and later compared with
            // free item slots.
            m_MayGetPropAmount = goodsCfgList.Count;

            //消耗
            m_SilverCostText.transform.parent.gameObject.SetActive(missionCfg.CostSilver > 0);
            if (missionCfg.CostSilver > 0)
            {
                m_SilverCostText.text = missionCfg.CostSilver.ToString();
            }
            m_CostSilverAmount = missionCfg.CostSilver;
            m_OilCostText.transform.parent.gameObject.SetActive(missionCfg.TipFuel > 0);
            if (missionCfg.TipFuel > 0)
            {
                m_OilCostText.text = missionCfg.TipFuel.ToString();
            }
            // The same TipFuel is the per-run oil cost in the wipe window.
            m_CostOilAmount = missionCfg.TipFuel;
        }
        else
        {
            m_TitleText.text = Wars_Values.stringsDic[670];
            m_BattleDesc.text = m_MapInfo.desc;
            WarsBattleCfg pvpCfg = m_PvpCfgList.Find((t) => { return t.BattleType == m_MapInfo.missionIdOrPvpBattleType; });
            CurSelectBattleName = pvpCfg.Name;
            m_TongGuanText.text = Wars_Values.stringsDic[623];
            // PVP battle types 2 and 3 get fixed condition texts in two rows. Any other type
            // leaves the three rows as they were.
            if (m_MapInfo.missionIdOrPvpBattleType == 2)
            {
                m_FinishConTextList[0].text = Wars_Values.stringsDic[665];
                m_FinishConTextList[0].transform.parent.gameObject.SetActive(true);
                m_FinishConTextList[1].text = Wars_Values.stringsDic[666];
                m_FinishConTextList[1].transform.parent.gameObject.SetActive(true);
                m_FinishConTextList[2].transform.parent.gameObject.SetActive(false);
            }
            else if (m_MapInfo.missionIdOrPvpBattleType == 3)
            {
                m_FinishConTextList[0].text = Wars_Values.stringsDic[667];
                m_FinishConTextList[0].transform.parent.gameObject.SetActive(true);
                m_FinishConTextList[1].text = Wars_Values.stringsDic[668];
                m_FinishConTextList[1].transform.parent.gameObject.SetActive(true);
                m_FinishConTextList[2].transform.parent.gameObject.SetActive(false);
            }

            //掉落物品数量
            m_MissionGetParent.gameObject.SetActive(false);
            m_PvpGetParent.gameObject.SetActive(true);
            // PVP rewards are two fixed items switched on by the config flags.
            m_PvpGetParent.Find("Item0").gameObject.SetActive(pvpCfg.IsGetSilver);
            m_PvpGetParent.Find("Item1").gameObject.SetActive(pvpCfg.IsGetMedal);

            //消耗
            m_SilverCostText.transform.parent.gameObject.SetActive(pvpCfg.TipNormalMoney > 0);
            if (pvpCfg.TipNormalMoney > 0)
            {
                m_SilverCostText.text = pvpCfg.TipNormalMoney.ToString();
            }
            m_CostSilverAmount = pvpCfg.TipNormalMoney;
            // PVP shows no oil cost.
            m_OilCostText.transform.parent.gameObject.SetActive(false);
        }

        //舰队界面
        ShowCanUsedShipIndexs();
        if (!m_IsSingleBattle)
        {
            UpdateShowTeamShips();
        }
    }

    private void UpdateShowTeamShips()
    {
        // The own-ship card is hidden because the team view shows every member's ship in the
        // roster slots.
        m_ShipStateItem.gameObject.SetActive(false);
        for (int i = 0; i < m_ShipStateItemList.Length; i++)
        {
            if (i < Wars_Values.p_data.teamInfo.members.Count)
            {
                if (Wars_Values.p_data.teamInfo.members[i].playerID == Wars_Values.p_data.id)
                {
                    // The current-player flag moves under the local player's slot and is drawn
                    // last, on top of that slot.
                    m_CurPlayerFlagBK.SetParent(m_ShipStateItemList[i]);
                    m_CurPlayerFlagBK.anchoredPosition = Vector2.zero;
                    Singleton<CommonFunc>.Instance.NormalizeTrans(m_CurPlayerFlagBK);
                    m_CurPlayerFlagBK.SetAsLastSibling();
                }

                m_ShipStateItemList[i].gameObject.SetActive(true);
                m_ShipStateItemList[i].Find("MemberInfo").gameObject.SetActive(true);
                m_ShipStateItemList[i].Find("InviteMember").gameObject.SetActive(false);
                string shortName = Singleton<CommonFunc>.Instance.GetShortName2(Wars_Values.p_data.teamInfo.members[i].playerName);
                string strName = "[Lv" + Wars_Values.p_data.teamInfo.members[i].playerLv.ToString() + "]" + shortName;
                m_ShipStateItemList[i].Find("MemberInfo/PlayerName").GetComponent<Text>().text = strName;
                if (Wars_Values.p_data.teamInfo.members[i].memberID == 0)
                {
                    // The leader's slot moves to the front of the grid wherever the leader sits in
                    // the members list.
                    m_ShipStateItemList[i].SetAsFirstSibling();
                    m_ShipStateItemList[i].Find("MemberInfo/Leader").gameObject.SetActive(true);
                    m_ShipStateItemList[i].Find("MemberInfo/Leader/LeaderIcon").gameObject.SetActive(true);
                    m_ShipStateItemList[i].Find("MemberInfo/Leader/DeleteBtn").gameObject.SetActive(false);
                    m_ShipStateItemList[i].Find("MemberInfo/StateLine").gameObject.SetActive(false);
                    m_ShipStateItemList[i].Find("MemberInfo/State").gameObject.SetActive(false);
                    // The leader always shows a ship icon and has no state text.
                    Wars_ObjectData shipData = Wars_Values.ShipInfo(Wars_Values.p_data.teamInfo.members[i].shipClass);
                    Texture texIcon = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Ship, shipData.objectIcon) as Texture;
                    m_ShipStateItemList[i].Find("MemberInfo/Icon").GetComponent<RawImage>().texture = texIcon;
                }
                else
                {
                    // The Leader group holds the delete button; only the leader sees it on other
                    // members, with their memberID attached for the kick.
                    m_ShipStateItemList[i].Find("MemberInfo/Leader").gameObject.SetActive(m_IsLeader);
                    m_ShipStateItemList[i].Find("MemberInfo/Leader/LeaderIcon").gameObject.SetActive(false);
                    if (m_IsLeader)
                    {
                        m_ShipStateItemList[i].Find("MemberInfo/Leader/DeleteBtn").gameObject.SetActive(true);
                        // Assigned rather than added, so redrawing the roster does not stack
                        // handlers.
                        UGUIListener.Get(m_ShipStateItemList[i].Find("MemberInfo/Leader/DeleteBtn").gameObject).onClick = OnKickMemberSmallBtn;
                        UIContext.Attach(m_ShipStateItemList[i].Find("MemberInfo/Leader/DeleteBtn").gameObject, Wars_Values.p_data.teamInfo.members[i].memberID);
                    }
                    m_ShipStateItemList[i].Find("MemberInfo/StateLine").gameObject.SetActive(true);
                    m_ShipStateItemList[i].Find("MemberInfo/State").gameObject.SetActive(true);
                    m_ShipStateItemList[i].Find("MemberInfo/Leader/LeaderIcon").gameObject.SetActive(false);
                    //状态
                    string stateStr = string.Empty;
                    //状态(-1%未知,0%离开,1%选舰,2%准备中,3%准备,4%战斗)
                    if (Wars_Values.p_data.teamInfo.members[i].status == -1)
                    {
                        m_ShipStateItemList[i].Find("MemberInfo/Icon").gameObject.SetActive(false);
                        stateStr = Wars_Values.stringsDic[649];//"未知";
                    }
                    else if (Wars_Values.p_data.teamInfo.members[i].status == 0)
                    {
                        m_ShipStateItemList[i].Find("MemberInfo/Icon").gameObject.SetActive(false);
                        stateStr = Wars_Values.stringsDic[650];//"离开";
                    }
                    else if (Wars_Values.p_data.teamInfo.members[i].status == 1)
                    {
                        m_ShipStateItemList[i].Find("MemberInfo/Icon").gameObject.SetActive(true);
                        if (Wars_Values.p_data.teamInfo.members[i].shipClass > 0)
                        {
                            Wars_ObjectData shipData = Wars_Values.ShipInfo(Wars_Values.p_data.teamInfo.members[i].shipClass);
                            Texture texIcon = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Ship, shipData.objectIcon) as Texture;
                            m_ShipStateItemList[i].Find("MemberInfo/Icon").GetComponent<RawImage>().texture = texIcon;
                        }
                        stateStr = Wars_Values.stringsDic[651];//"选舰";
                    }
                    else if (Wars_Values.p_data.teamInfo.members[i].status == 3)
                    {
                        m_ShipStateItemList[i].Find("MemberInfo/Icon").gameObject.SetActive(true);
                        if (Wars_Values.p_data.teamInfo.members[i].shipClass > 0)
                        {
                            Wars_ObjectData shipData = Wars_Values.ShipInfo(Wars_Values.p_data.teamInfo.members[i].shipClass);
                            Texture texIcon = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Ship, shipData.objectIcon) as Texture;
                            m_ShipStateItemList[i].Find("MemberInfo/Icon").GetComponent<RawImage>().texture = texIcon;
                        }
                        stateStr = Wars_Values.stringsDic[652];//"准备";
                    }
                    else if (Wars_Values.p_data.teamInfo.members[i].status == 4)
                    {
                        m_ShipStateItemList[i].Find("MemberInfo/Icon").gameObject.SetActive(false);
                        stateStr = Wars_Values.stringsDic[653];//"战斗";
                    }
                    m_ShipStateItemList[i].Find("MemberInfo/State").GetComponent<Text>().text = stateStr;
                }
            }
            else
            {
                // Empty slots show an invite button for the leader and stay hidden for members.
                if (m_IsLeader)
                {
                    m_ShipStateItemList[i].gameObject.SetActive(true);
                    m_ShipStateItemList[i].Find("MemberInfo").gameObject.SetActive(false);
                    m_ShipStateItemList[i].Find("InviteMember").gameObject.SetActive(true);
                    UGUIListener.Get(m_ShipStateItemList[i].Find("InviteMember/AddBK").gameObject).onClick = OnClickInviteMemberBtn;
                }
                else
                {
                    m_ShipStateItemList[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void ShowCurPlayerSelectShip(int curDockId)
    {
        // The solo ship card shows the docked ship's icon and "[Lv" level "]" short name; for
        // example, level 12 gives "[Lv12]" followed by the short name.
        Texture texIcon = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Ship, Wars_Values.p_data.p_ships[curDockId].shipInfo.objectIcon) as Texture;
        m_ShipStateItem.Find("Icon").GetComponent<RawImage>().texture = texIcon;
        int intShipClass = Wars_Values.p_data.p_ships[curDockId].shipClass;
        string strName = "[Lv" + Wars_Values.p_data.p_level.ToString() + "]" + Singleton<CommonFunc>.Instance.GetShortName2(Wars_Values.p_data.playerName);
        m_ShipStateItem.Find("PlayerName").GetComponent<Text>().text = strName;
        m_ShipStateItem.gameObject.SetActive(true);
    }

    private void ShowCanUsedShipIndexs()
    {
        // The marker is moved off the old items before they are destroyed.
        ResetShipSelectIconPos();
        var cloneCount = m_ShipItemParent.childCount;
        // Loops backwards because DestroyImmediate removes each child at once and shifts the
        // indices of the ones after it.
        for (int i = cloneCount - 1; i >= 0; i--)
        {
            UGUIListener.Get(m_ShipItemParent.GetChild(i).Find("ClickBK").gameObject).onClick = null;
            UIContext.Dettach(m_ShipItemParent.GetChild(i).Find("ClickBK").gameObject);
            DestroyImmediate(m_ShipItemParent.GetChild(i).gameObject);
        }

        GameObject targetShipClickBK = null;
        var ships = Wars_Values.p_data.p_ships;
        // One item per dock whose shipClass is not -1; the dock index is attached to its ClickBK.
        for (int i = 0; i < ships.Length; i++)
        {
            if (ships[i].shipClass != -1)
            {
                GameObject go = Instantiate(m_ShipItemPrefab);
                go.transform.SetParent(m_ShipItemParent);
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);

                string strShipName = Wars_Values.typesShipNameDic[ships[i].shipClass];
                go.transform.Find("ClassName").GetComponent<Text>().text = strShipName;
                Texture texIcon = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Ship, ships[i].shipInfo.objectIcon) as Texture;
                GameObject goIcon = go.transform.Find("Icon").gameObject;
                goIcon.GetComponent<RawImage>().texture = texIcon;

                GameObject clickBK = go.transform.Find("ClickBK").gameObject;

                // If the stored dock is below 0 or empty, the first occupied dock becomes the
                // selection. For example, docks [-1, A, B] with selection -1 select dock 1.
                // Otherwise the item for the stored dock is the target.
                if (Wars_Values.p_data.GetDockSelected() < 0 || ships[Wars_Values.p_data.GetDockSelected()].shipClass == -1)
                {
                    //在默认不选定任何船的时候
                    if (targetShipClickBK == null)
                    {
                        targetShipClickBK = clickBK;
                        Wars_Values.p_data.SetDockSelected(i);
                        GetSelectShipNationID(i);
                    }
                }
                else if (i == Wars_Values.p_data.GetDockSelected())
                {
                    targetShipClickBK = clickBK;
                }
                UIContext.Attach(clickBK, i);
                UGUIListener.Get(clickBK).onClick = OnClickShip;
            }
        }
        // ShowAtFirst applies the target as if it were clicked, without a tween.
        ShowAtFirst(targetShipClickBK);
    }

    private void GetSelectShipNationID(int dockID)
    {
        // The nation is taken from the ship in that dock.
        CurSelectShipNationID = Wars_Values.p_data.p_ships[dockID].shipInfo.nationID;
    }

    private void OnClickShip(GameObject obj)
    {
        // Ship items react only when both lists have finished tweening and both are up, that is,
        // opened through OnClickShipStateItem.
        if (!m_IsTweenShipStateListOver || !m_IsTweenShipSelectListOver || m_IsTweenShipStateListAtDown || m_IsTweenShipSelectListAtDown)
        {
            return;
        }
        int dockId = UIContext.Get<int>(obj);
        // The old parent is kept so the marker can go back if the change is refused.
        Transform origin = m_ShipSelectTrans.parent;
        SetShipSelectParent(obj.transform.parent);
        if (m_IsSingleBattle)
        {
            ShowCurPlayerSelectShip(dockId);
        }

        // Choosing the same dock again changes nothing and only closes the lists.
        if (dockId != m_LastSelectDockId)
        {
            if (!m_IsSingleBattle && !m_IsLeader)
            {
                // A member in the team view whose status is 3 cannot change ship; the marker
                // returns to the old item.
                if (Wars_Values.p_data.teamInfo.members.Find((t) => { return t.playerID == Wars_Values.p_data.id; }).status == 3)
                {
                    //比如队长点返回，队员准备好后，点击换船，只会是这种情况
                    string str = Wars_Values.stringsDic[10077];
                    MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(str);
                    SetShipSelectParent(origin);
                    return;
                }
            }
            m_LastSelectDockId = dockId;
            Wars_Values.p_data.SetDockSelected(m_LastSelectDockId);
            GetSelectShipNationID(m_LastSelectDockId);

            // In the team view the new dock is sent to the server.
            if (!m_IsSingleBattle)
            {
                NetManager.Send(new Req_ChangeShip { dockID = m_LastSelectDockId }, CToSEventCode.ChangeShip);
            }
        }

        if (m_IsTweenShipStateListOver && m_IsTweenShipSelectListOver)
        {
            m_IsTweenShipStateListOver = false;
            m_IsTweenShipSelectListOver = false;
            // Both lists tween back Down; the callbacks get 0, which sets the AtDown flags again.
            UITween.ins.TweenPos(m_ShipStateListTrans, m_ShipStateListUpPos, m_ShipStateListDownPos, m_TweenPosTime, TweenShipStateListOver, 0);
            UITween.ins.TweenPos(m_ShipSelectListTrans, m_ShipSelectListUpPos, m_ShipSelectListDownPos, m_TweenPosTime, TweenShipSelectListOver, 0);
        }
    }

    private void ShowAtFirst(GameObject obj)
    {
        // Same selection logic as OnClickShip without the tween gate or closing. Because
        // m_LastSelectDockId is -1 after a hide, the first call after showing stores the dock and,
        // in the team view, sends ChangeShip.
        int dockId = UIContext.Get<int>(obj);
        Transform origin = m_ShipSelectTrans.parent;
        SetShipSelectParent(obj.transform.parent);
        if (m_IsSingleBattle)
        {
            ShowCurPlayerSelectShip(dockId);
        }

        if (dockId != m_LastSelectDockId)
        {
            if (!m_IsSingleBattle && !m_IsLeader)
            {
                if (Wars_Values.p_data.teamInfo.members.Find((t) => { return t.playerID == Wars_Values.p_data.id; }).status == 3)
                {
                    //比如队长点返回，队员准备好后，点击换船，只会是这种情况
                    string str = "已处于准备状态,不能换船";
                    MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(str);
                    SetShipSelectParent(origin);
                    return;
                }
            }
            m_LastSelectDockId = dockId;
            Wars_Values.p_data.SetDockSelected(m_LastSelectDockId);
            GetSelectShipNationID(m_LastSelectDockId);

            if (!m_IsSingleBattle)
            {
                NetManager.Send(new Req_ChangeShip { dockID = m_LastSelectDockId }, CToSEventCode.ChangeShip);
            }
        }
    }

    private void SetShipSelectParent(Transform itemTrans)
    {
        m_ShipSelectTrans.SetParent(itemTrans);
        m_ShipSelectTrans.gameObject.SetActive(true);
        m_ShipSelectTrans.localEulerAngles = Vector3.zero;
        m_ShipSelectTrans.anchoredPosition = new Vector2(2.8999f, 0.1f);
        m_ShipSelectTrans.localScale = Vector3.one;
        // The marker goes just after the item's Icon among its siblings, so it is drawn above the
        // icon and below later children.
        m_ShipSelectTrans.SetSiblingIndex(itemTrans.Find("Icon").GetSiblingIndex() + 1);
    }

    private void OnClickMissionBtn(GameObject obj)
    {
        int missionID = UIContext.Get<int>(obj);
        // -1 marks a placeholder slot; clicking the current mission again does nothing.
        if (missionID == -1)
        {
            return;
        }
        if (m_MapInfo.missionIdOrPvpBattleType == missionID)
        {
            return;
        }
        // A locked mission shows the reason as a tip and keeps the current selection.
        if (!IsMissionOpened(m_MapInfo.type, missionID, true))
        {
            return;
        }
        WarsMissionCfg cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, missionID);
        m_MapInfo.missionIdOrPvpBattleType = cfg.ID;
        m_MapInfo.desc = cfg.Desc;
        m_MapInfo.iconPath = cfg.IconPath;
        m_MapInfo.name = cfg.Name;
        m_MapInfo.nationID = cfg.NationID;

        // The team is told about the new mission before the view is redrawn.
        TeamLeaderChangeBattle();

        SetMissionSelectTrans(obj.transform.parent);
        // InitShow rather than Init, so the config lists, difficulty tab and button texts stay as
        // they are.
        InitShow();
    }

    private void TeamLeaderChangeBattle()
    {
        //如果队长点击了任务按钮，而且是多人，那么通知成员更换战斗
        if (m_IsLeader && !m_IsSingleBattle && m_IsLeaderClickedGatherBtn)
        {
            Req_ChangeBattle req = new Req_ChangeBattle();
            if (m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission)
            {
                req.battleType = 1;
                req.nationID = m_MapInfo.nationID;
                req.missionID = m_MapInfo.missionIdOrPvpBattleType;
                
            }
            else if(m_MapInfo.type == BattleModeSelectPanel.BattleType.PVP)
            {
                req.battleType = m_MapInfo.missionIdOrPvpBattleType;
                req.nationID = 0;
            }
            NetManager.Send(req, CToSEventCode.ChangeBattle);
            DebugHandler.Log("队长已发送更换战斗请求" + m_MapInfo.missionIdOrPvpBattleType);
        }
    }

    private void OnClickPuTongBtn(GameObject obj)
    {
        // Returns only when the first PuTong mission is already selected; from any other mission,
        // including other PuTong ones, the tab is rebuilt.
        if (m_MapInfo.missionIdOrPvpBattleType == m_PuTongCfgList[0].ID)
        {
            return;
        }
        m_isShowPuTong = true;
        m_PuTongSelectObj.SetActive(true);
        m_EMengSelectObj.SetActive(false);
        m_PuTongSelectObj.transform.parent.Find("Text").GetComponent<Text>().color = MissionTypeBtnSelectColor;
        m_EMengSelectObj.transform.parent.Find("Text").GetComponent<Text>().color = MissionTypeBtnNormalColor;
        m_MapInfo.missionIdOrPvpBattleType = m_PuTongCfgList[0].ID;
        m_MapInfo.desc = m_PuTongCfgList[0].Desc;
        m_MapInfo.iconPath = m_PuTongCfgList[0].IconPath;
        //第二次战斗从服务器接到新的missionID后，isFromGather再变成false
        m_MapInfo.isFromGather = false;
        m_MapInfo.name = m_PuTongCfgList[0].Name;
        m_MapInfo.nationID = m_PuTongCfgList[0].NationID;

        // Passing false with isFromGather now false makes ShowMissionBtns move the selection to
        // the last unlocked PuTong mission, which replaces the first-entry values set above.
        int index = ShowMissionBtns(false);
        // The members are told the mission that ShowMissionBtns has selected.
        TeamLeaderChangeBattle();
        // With no unlocked mission, index is -1 and the marker goes to the first button.
        SetMissionSelectTrans(m_MissionBtnsTransList[index == -1 ? 0 : index]);
        InitShow();
    }

    private void SetMissionSelectTrans(Transform parentTrans)
    {
        // Selecting the same button again is a no-op. Otherwise the old button's Num goes back to
        // white before the marker and highlight tint move to the new one.
        if (m_LastSelectMissionTrans != null && m_LastSelectMissionTrans == parentTrans)
        {
            return;
        }
        if (m_LastSelectMissionTrans != null)
        {
            m_LastSelectMissionTrans.Find("Num").GetComponent<Image>().color = Color.white;
        }
        m_MissionSelectTrans.SetParent(parentTrans);
        m_MissionSelectTrans.anchoredPosition = new Vector2(0, 0);
        Singleton<CommonFunc>.Instance.NormalizeTrans(m_MissionSelectTrans);
        // The marker goes right after Icon in sibling order, as with the ship marker.
        m_MissionSelectTrans.SetSiblingIndex(parentTrans.Find("Icon").GetSiblingIndex() + 1);
        parentTrans.Find("Num").GetComponent<Image>().color = new Color(248f / 255, 243f / 255, 87f / 255);
        m_LastSelectMissionTrans = parentTrans;
    }

    private void OnClickEMengBtn(GameObject obj)
    {
        // Same flow as OnClickPuTongBtn for the EMeng list: the tab is rebuilt unless its first
        // mission is already selected.
        if (m_MapInfo.missionIdOrPvpBattleType == m_EMengCfgList[0].ID)
        {
            return;
        }
        m_isShowPuTong = false;
        m_PuTongSelectObj.SetActive(false);
        m_EMengSelectObj.SetActive(true);
        m_PuTongSelectObj.transform.parent.Find("Text").GetComponent<Text>().color = MissionTypeBtnNormalColor;
        m_EMengSelectObj.transform.parent.Find("Text").GetComponent<Text>().color = MissionTypeBtnSelectColor;
        m_MapInfo.missionIdOrPvpBattleType = m_EMengCfgList[0].ID;
        m_MapInfo.desc = m_EMengCfgList[0].Desc;
        m_MapInfo.iconPath = m_EMengCfgList[0].IconPath;
        //第二次战斗从服务器接到新的missionID后，isFromGather再变成false
        m_MapInfo.isFromGather = false;
        m_MapInfo.name = m_EMengCfgList[0].Name;
        m_MapInfo.nationID = m_EMengCfgList[0].NationID;

        int index = ShowMissionBtns(false);
        TeamLeaderChangeBattle();
        SetMissionSelectTrans(m_MissionBtnsTransList[index == -1 ? 0 : index]);
        InitShow();
    }

    private void OnClickPvpBtn(GameObject obj)
    {
        int battleType = UIContext.Get<int>(obj);
        // -1 marks a placeholder PVP slot, and clicking the current battle type again does
        // nothing.
        if (battleType == -1)
        {
            return;
        }
        if (m_MapInfo.missionIdOrPvpBattleType == battleType)
        {
            return;
        }
        // The battle type came from a button filled from m_PvpCfgList, so the lookup uses that
        // list.
        WarsBattleCfg pvpCfg = m_PvpCfgList.Find((t) => { return t.BattleType == battleType; });
        m_MapInfo.missionIdOrPvpBattleType = pvpCfg.BattleType;
        m_MapInfo.desc = pvpCfg.Desc;
        m_MapInfo.iconPath = pvpCfg.Icon;
        //第二次战斗从服务器接到新的missionID后，isFromGather再变成false
        m_MapInfo.isFromGather = false;
        m_MapInfo.name = pvpCfg.Name;
        m_MapInfo.nationID = 0;

        TeamLeaderChangeBattle();

        SetPvpSelectTrans(obj.transform.parent);
        InitShow();
    }

    private void SetPvpSelectTrans(Transform parentTrans)
    {
        m_PvpSelectTrans.SetParent(parentTrans);
        m_PvpSelectTrans.anchoredPosition = Vector2.zero;
        Singleton<CommonFunc>.Instance.NormalizeTrans(m_PvpSelectTrans);
        // The PVP marker is simply drawn last under the chosen button.
        m_PvpSelectTrans.SetAsLastSibling();
    }

    private void OnClickShipStateItem(GameObject obj)
    {
        // The lists open only when idle and both down. The top mask blocks input while tweening,
        // and the callbacks get 1, which marks the lists as up.
        if (m_IsTweenShipStateListOver && m_IsTweenShipSelectListOver && m_IsTweenShipStateListAtDown && m_IsTweenShipSelectListAtDown)
        {
            m_TopMaskObj.SetActive(true);
            m_IsTweenShipStateListOver = false;
            m_IsTweenShipSelectListOver = false;
            UITween.ins.TweenPos(m_ShipStateListTrans, m_ShipStateListDownPos, m_ShipStateListUpPos, m_TweenPosTime, TweenShipStateListOver, 1);
            UITween.ins.TweenPos(m_ShipSelectListTrans, m_ShipSelectListDownPos, m_ShipSelectListUpPos, m_TweenPosTime, TweenShipSelectListOver, 1);
        }
    }

    private void TweenShipStateListOver(int num)
    {
        // The mask is hidden only when both tweens have reported; num 0 means the list reached
        // Down, 1 means Up.
        m_IsTweenShipStateListOver = true;
        if (m_IsTweenShipSelectListOver)
        {
            m_TopMaskObj.SetActive(false);
        }
        m_IsTweenShipStateListAtDown = 0 == num;
    }

    private void TweenShipSelectListOver(int num)
    {
        m_IsTweenShipSelectListOver = true;
        if (m_IsTweenShipStateListOver)
        {
            m_TopMaskObj.SetActive(false);
        }
        m_IsTweenShipSelectListAtDown = 0 == num;
    }

    private void _receiveGatherAllTeamMember(SessionData sd)
    {
        DebugHandler.Log("2042 BattleStartPanel._receiveGatherAllTeamMember");
        // Only the leader reacts: once the server confirms the gather, the gather button is
        // replaced by start, visible panel or not.
        if (Wars_Values.p_data.teamInfo.members.Find((t) => { return t.memberID == 0; }).playerID == Wars_Values.p_data.id)
        {
            m_GatherBtn.SetActive(false);
            m_StartBattleBtn.SetActive(true);
        }
    }

    /// <summary>
    /// The leader changed the gathered battle: a member's open panel shows the new one, rebuilt with
    /// Init(true). The leader's own answer changes nothing.
    /// </summary>
    private void _receiveChangeBattle(SessionData sd)
    {
        Ans_ChangeBattle ans = sd.getData<Ans_ChangeBattle>();
        if (gameObject.activeSelf && !m_IsLeader)
        {
            // The server's battle fields are turned back into a BattleMapInfo with isFromGather
            // set, and Init(true) redraws it without choosing a default.
            SetWhichBattle(GatheredBattle(ans.battleType, ans.nationID, ans.missionID));
            Init(true);
        }
    }

    private void _receiveTeamShipChanged()
    {
        DebugHandler.Log("BattleStartPanel._receiveTeamShipChanged");
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (gameObject.activeSelf)
        {
            // Init(true) rebuilds the lists, buttons and roster for the new ships while keeping
            // the selected battle.
            Init(true);
        }
    }

    private void OnKickMemberSmallBtn(GameObject obj)
    {
        // The memberID was attached to the delete button by UpdateShowTeamShips; the kick is sent
        // only after the confirm box.
        m_WillKickMemID = UIContext.Get<int>(obj);
        MessageBox.Show(new MessageBoxInfo{
            isShowCancel = true,
            contentStr = Wars_Values.stringsDic[10078],
            okDelegate = KickMemberConfirm});
    }

    private bool KickMemberConfirm()
    {
        Req_KickTeamMember req = new Req_KickTeamMember() { 
            targetMemberID = m_WillKickMemID
        };
        NetManager.Send(req, CToSEventCode.KickTeamMember);
        return true;
    }

    private void OnClickInviteMemberBtn(GameObject obj)
    {
        m_InviteMemberID.text = string.Empty;
        this.m_InviteMemberUI.SetActive(true);
    }

    private void OnClickInviteMembConfirm(GameObject obj)
    {
        // The typed text is parsed as a 32-bit integer player ID.
        Req_InviteJoinTeam req = new Req_InviteJoinTeam
        {
            playerID = System.Convert.ToInt32(this.m_InviteMemberID.text)
        };
        NetManager.Send(req, CToSEventCode.InviteJoinTeam);

        this.m_InviteMemberUI.SetActive(false);
    }

    private void OnClickInviteMembCancel(GameObject obj)
    {
        this.m_InviteMemberUI.SetActive(false);
    }

    private void OnClickWipeBtn1(GameObject obj)
    {
        // Wipe needs the level limit for WipeOut, a completed mission and passing battle
        // conditions, checked in that order.
        if (!LvLimitPanel.IsLevelEnough(WarsLvLimitType.WipeOut))
        {
            return;
        }

        // Only missions already in CompletedMissionList can be wiped.
        if (!Wars_Values.p_data.CompletedMissionList.Contains(m_MapInfo.missionIdOrPvpBattleType))
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(10212);
            return;
        }

        //检测自己有啥样的舰船
        if (!Singleton<CommonFunc>.Instance.BattleConditionCheck(m_MapInfo, true))
        {
            return;
        }
        m_WipeObj.SetActive(true);
        this.m_WipeTitle.text = m_MapInfo.name;

        // Each opening resets the run count to 1.
        this.m_WipeTimes = MInitWipeAmout;

        InitShowWipeWindow();
    }

    private void InitShowWipeWindow()
    {
        // Reads the juan and fuel stock and caches the mission config; the result coroutine calls
        // this again to refresh the stock after a wipe.
        this.m_WipeJuanAmount = Wars_Values.p_data.GetItemCount(MWipeJuanCfgId);
        this.m_WipeNowHaveJuan.text = this.m_WipeJuanAmount.ToString();
        this.m_WipeNowHaveOil.text = Wars_Values.p_data.p_fuel.ToString();

        this.m_MissionCfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, m_MapInfo.missionIdOrPvpBattleType);

        UpdateShowWipeWindow();
    }

    private void OnClickWipeCloseBtn(GameObject obj)
    {
        // Result rows from the last wipe are destroyed, and the config cache is cleared.
        if (this.m_CloneItemList.Count > 0)
        {
            for (int i = 0; i < m_CloneItemList.Count; i++)
            {
                DestroyImmediate(m_CloneItemList[i]);
            }
            m_CloneItemList.Clear();
        }

        m_WipeObj.SetActive(false);

        this.m_MissionCfg = null;
    }

    private void OnClickWipeMinusBtn(GameObject obj)
    {
        int afterChg = m_WipeTimes - 1;
        // For example, at 1 run minus stays at 1, and at 10 runs plus stays at 10.
        if (afterChg < MWipeAmountMin)
        {
            return;
        }
        m_WipeTimes = afterChg;

        UpdateShowWipeWindow();
    }

    private void OnClickWipePlusBtn(GameObject obj)
    {
        int afterChg = m_WipeTimes + 1;
        if (afterChg > MWipeAmountMax)
        {
            return;
        }

        m_WipeTimes = afterChg;

        UpdateShowWipeWindow();
    }

    private void UpdateShowWipeWindow()
    {
        m_WipeTimesText.text = this.m_WipeTimes.ToString();
        // Costs and wait time scale with the count. For example, TipSweepFare 1, TipFuel 6 and
        // WipeoutTime 30 at 3 runs show 3 juan, 18 oil and "01:30".
        this.m_WipeCostJuan.text = (this.m_MissionCfg.TipSweepFare * this.m_WipeTimes).ToString();
        this.m_WipeCostOil.text = (this.m_MissionCfg.TipFuel * this.m_WipeTimes).ToString();
        int totalWaitTime = this.m_MissionCfg.WipeoutTime * this.m_WipeTimes;
        UpdateShowWaitTime(totalWaitTime);
    }

    private void UpdateShowWaitTime(float waitTime)
    {
        this.m_WipeWaitTime.text = NeedWaitTimeStr(waitTime);
    }

    private string NeedWaitTimeStr(float waitTime)
    {
        string str = string.Empty;

        // Whole minutes and leftover seconds, each padded to two digits; for example, 125 seconds
        // gives "02:05".
        var nowMinutes = (int)(waitTime / 60);
        var nowSeconds = (int)(waitTime) % 60;
        str = nowMinutes.ToString("D2") + ":" + nowSeconds.ToString("D2");
        return str;
    }

    private void OnClickWipeBtn2(GameObject obj)
    {
        // The juan check uses the count cached when the window opened; the fuel check reads the
        // current fuel.
        if (this.m_WipeJuanAmount - this.m_MissionCfg.TipSweepFare * this.m_WipeTimes < 0)
        {
            //提示卷不够
            string str = Wars_Values.stringsDic[10219];
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(str);
            return;
        }

        if (Wars_Values.p_data.p_fuel - this.m_MissionCfg.TipFuel * this.m_WipeTimes < 0)
        {
            //提示油不够
            string str = Wars_Values.stringsDic[10220];
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(str);
            return;
        }
        int amount = Wars_Values.p_data.GetEmptySlotByType(GoodsType.ITEM);
        // The free-slot warning compares against the same drop entry count as a single mission
        // start.
        if (amount < m_MayGetPropAmount)
        {
            MessageBox.Show(new MessageBoxInfo
            {
                contentStr = Wars_Values.stringsDic[628],
                isShowCancel = true,
                okDelegate = _SendWipeRequest,
                cancelDelegate = _SendWipeRequestCancel,
            });
        }
        else
        {
            this._SendWipeRequest();
        }
    }

    private bool _SendWipeRequest()
    {
        // The nation and dock of the wipe are stored in CommonFunc before the request; the
        // existing note says the settlement panel reads the dock.
        Singleton<CommonFunc>.Instance.MissionNationID = CurSelectShipNationID;
        Singleton<CommonFunc>.Instance.MissionDockID = Wars_Values.p_data.GetDockSelected(); //保存出航船只的dockId用于结算面板获取取出使用

        Req_SweepMission req = new Req_SweepMission()
        {
            dockID = Wars_Values.p_data.GetDockSelected(),
            missionID = m_MapInfo.missionIdOrPvpBattleType,
            nationID = m_MapInfo.nationID,
            sweepCount = m_WipeTimes
        };
        NetManager.Send(req, CToSEventCode.SweepMission);
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.SweepMission);
        // m_WipeOtherObj stays visible while the wipe runs; the result coroutine or the error
        // handler hides it.
        this.m_WipeOtherObj.SetActive(true);
        DebugHandler.Log("已发送扫荡任务请求");
        return true;
    }

    private bool _SendWipeRequestCancel()
    {
        return true;
    }

    private void _receivePlayerWarsInfoChg(SessionData sd)
    {
        Ans_PlayerWarsInfoChg ans = sd.getData<Ans_PlayerWarsInfoChg>();
        DebugHandler.Log("BattleStartPanel._receivePlayerWarsInfoChg");
        // Fuel and silver texts are refreshed from p_data; the answer's own fields are not read.
        m_OilAmountText.text = Wars_Values.p_data.p_fuel.ToString();
        m_WipeNowHaveOil.text = Wars_Values.p_data.p_fuel.ToString();
        m_OilAmountText.text = Wars_Values.p_data.p_fuel.ToString();
        m_SilverAmountText.text = Wars_Values.p_data.p_moneyN.ToString();
    }

    private void _receiveSweepMission(SessionData sd)
    {
        DebugHandler.Log("2424 BattleStartPanel._receiveSweepMission");
        // Rows from an earlier wipe are cleared before the new results are revealed.
        if (this.m_CloneItemList.Count > 0)
        {
            for (int i = 0; i < m_CloneItemList.Count; i++)
            {
                DestroyImmediate(m_CloneItemList[i]);
            }
            m_CloneItemList.Clear();
        }
        Ans_SweepMission ans = Singleton<CommonFunc>.Instance.DeepClone<Ans_SweepMission>(sd.getData<Ans_SweepMission>());//深克隆数据
        List<PerSweepMissionInfo> infoList = ans.sweepInfos;
        // The countdown uses the cached mission's WipeoutTime times the run count, and each result
        // is revealed after one WipeoutTime.
        int totalWaitTime = this.m_MissionCfg.WipeoutTime * this.m_WipeTimes;
        float perWaitTime = this.m_MissionCfg.WipeoutTime;
        
        StartCoroutine(this.ShowWipeOutResult(infoList, totalWaitTime, perWaitTime));
    }

    private IEnumerator ShowWipeOutResult(List<PerSweepMissionInfo> infoList, float totalTime, float perTime)
    {
        float hasPassTime = 0;
        float surplusWaitTime = 0;
        int i = 0;
        while (i < infoList.Count)
        {
            // Frame time adds up, and row i appears once the elapsed time passes (i + 1) *
            // perTime. For example, with perTime 30 and 3 results, rows appear after 30, 60 and 90
            // seconds. At most one row appears per frame.
            hasPassTime += Time.deltaTime;
            if (hasPassTime > (i + 1) * perTime)
            {
                GameObject cloneObj = Instantiate(m_WipeOutGetItemPrefab);
                cloneObj.transform.SetParent(m_WipeGetListGrid);
                Singleton<CommonFunc>.Instance.NormalizeTrans(cloneObj.GetComponent<RectTransform>());
                cloneObj.SetActive(true);
                cloneObj.transform.SetAsLastSibling();
                UpdateShowWipeResult(infoList[i], cloneObj.transform, i);
                this.m_CloneItemList.Add(cloneObj);

                ++i;

                // After the last row the loop ends at once, without another frame of countdown.
                if (i >= infoList.Count)
                {
                    break;
                }
            }

            surplusWaitTime = totalTime - hasPassTime;
            this.UpdateShowWaitTime(surplusWaitTime);
            
            yield return null;
        }
        // With an empty result list the loop never runs and the window is finished at once.
        this.m_WipeOtherObj.SetActive(false);
        this.InitShowWipeWindow();
    }

    private void UpdateShowWipeResult(MsgClass.PerSweepMissionInfo info, Transform itemTrans, int i)
    {
        Text text_Num = itemTrans.Find("Temp/Order").GetComponent<Text>();
        // Rows are numbered from 1.
        text_Num.text = "<color=#6ac0e0>" + (i+1).ToString() + " : " + "</color>";
        string str_show = string.Empty;
        // Each positive reward is added as name, "X" and amount, with a separator before each part
        // after the experience part; then every dropped item is added by its config name.
        if (info.settleInfo.chgPlayerExp > 0)
        {
            str_show += Wars_Values.stringsDic[10214] + "X" + info.settleInfo.chgPlayerExp.ToString();
        }
        if (info.settleInfo.chgNationExp > 0)
        {
            str_show += "，" + Wars_Values.stringsDic[10215] + "X" + info.settleInfo.chgNationExp.ToString();
        }
        if (info.settleInfo.chgNormalMoney > 0)
        {
            str_show += "，" + Wars_Values.stringsDic[10217] + "X" + info.settleInfo.chgNormalMoney.ToString();
        }
        if (info.settleInfo.chgMedal > 0)
        {
            str_show += "，" + Wars_Values.stringsDic[10218] + "X" + info.settleInfo.chgMedal.ToString();
        }
        if (info.dropGoodsInfos != null && info.dropGoodsInfos.Count > 0)
        {
            for (int i2 = 0; i2 < info.dropGoodsInfos.Count; i2++)
            {
                MsgClass.DropGoodsInfo dropPackage = info.dropGoodsInfos[i2];
                string goodsName = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsItemCfg>(CfgType.WarsItem, dropPackage.goodsID).ItemData.ItemName;
                str_show += "，" + goodsName + "X" + dropPackage.goodsNum.ToString();
            }
        }

        Text text_GetStr = itemTrans.Find("Temp/GetStr").GetComponent<Text>();
        text_GetStr.text = str_show;
    }

    private void _receiveSweepMissionError(SessionData sd)
    {
        DebugHandler.Log("2424 BattleStartPanel._receiveSweepMissionError");
        // On a failed wipe the overlay is hidden so the window can be used again.
        this.m_WipeOtherObj.SetActive(false);
    }

    private void OnClickFastOilBtn(GameObject obj)
    {
		// The fuel quick-buy is left to CommonFunc.FastBuyEnergy.
		Singleton<CommonFunc>.Instance.FastBuyEnergy();
    }

    private void OnClickFastSilverBtn(GameObject obj)
    {
        //一期暂时屏蔽银币
    }

    private void _longPressMissionGetIcon(GameObject obj)
    {
        // Works out which of the three reward icons was pressed, then shows the tip for the
        // matching entry of the mission's drop package, anchored at that icon.
        for (int i = 0; i < 3; ++i)
        {
            string itemStr = "Item" + i.ToString();
            GameObject temp_itemObj = m_MissionGetParent.Find(itemStr).gameObject;
            Transform temp_iconTrans = temp_itemObj.transform.Find("Icon");
            if (temp_iconTrans.gameObject == obj)
            {
                int dropPackageID = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, m_MapInfo.missionIdOrPvpBattleType).DropPackageID;
                List<WarsPackageGoodsCfg> goodsCfgList = Singleton<CfgMgr>.Instance.GetFromMultipleDic<WarsPackageGoodsCfg>(CfgType.WarsPackageGoods, dropPackageID);
                if (i < goodsCfgList.Count)
                {
                    UIManager.ins.GetCompByName<TipPanel>("TipPanel").SetItemInfo(goodsCfgList[i].GoodsID, temp_iconTrans as RectTransform);
                }
                break;
            }
        }
    }

    private void _longPressMissionGetIconUp(GameObject obj)
    {
        // Releasing the long press hides the tip panel.
        UIManager.ins.SetUIVisible<TipPanel>("TipPanel", false);
    }
}
