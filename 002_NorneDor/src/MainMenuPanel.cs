/*
 * Drives the game's main menu: it shows the player's name, id, level, coins and energy, a
 * scrolling row of dock buttons with the selected ship's model, and buttons that open other
 * panels. Awake wires button clicks and server listeners. Start registers with MenuManager, sets
 * up the VIP clock and asks the server for ship, mail and tech data. The receive handlers write
 * server replies into Wars_Values.p_data and then refresh the UI from it. Dock selection flows
 * from SelectShip through p_data.SetDockSelected, and every refresh method reads the selection
 * back from there. Two TimeSystem alarm clocks, one for VIP time and one for a timed coating, are
 * tracked by id and removed on hide or destroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The panel is looked up under the name MainMenuPanel in UIManager, as this file itself does in
/// several places. It also registers with MenuManager as SystemType.MainMenu.
/// </summary>
public class MainMenuPanel : BaseUIClass
{
    #region 成员
    /// <summary>
    /// Numeric ids of text entries. Awake looks several of them up in Wars_Values.stringsDic, and
    /// the name-entry code passes others to ErrorMessage.SetErrorMsg or
    /// MessageBoxInfo.inputTipsStrId.
    /// </summary>
    public const int PVEMsg = 2006;
    public const int PVPMsg = 2006;
    public const int NameExistMsg = 1018;
    public const int ServerIllegalNameMsg = 1019;
    public const int CreateNameMsg = 1325;
    public const int NameIsEmptyMsg = 2130;
    public const int NotOpenMsg = 2156;
    public const int IllegalNameMsg = 2158;
    public const int ModifyNameFailMsg = 2159;
    public const int WebWrongMsg = 2160;
    public const int GoldCoinMsg = 2195;
    public const int SilverCoinMsg = 2196;
    public const int EventMsg = 2197;
    public const int MissionMsg = 2199;
    public const int RankMsg = 2200;
    public const int HelpMsg = 2201;
    public const int FleetMsg = 2202;
    public const int FriendMsg = 2203;
    public const int TeamMsg = 2204;
    public const int WeaponMsg = 2205;
    public const int ArmorMsg = 2206;
    public const int ScienceTreeMsg = 2207;
    public const int ReformMsg = 2208;
    public const int PartMsg = 2209;
    public const int InventoryMsg = 2210;

    /// <summary>
    /// Shown through ErrorMessage after a rename reply arrives while ChangeNamePanel is open.
    /// </summary>
    private const int ChangeNameSuccessMsg = 5620;

    //玩家名字
    public Text PlayerNameText;

    public Text PlayerIDText;

    public Text PlayerLevelText;

    public Text GoldCoinLabel;

    public Text SilverCoinLabel;
    //金币
    public Text GoldCoinText;
    //银币
    public Text SilverCoinText;

    /// <summary>
    /// 船厂选择框
    /// </summary>
    public GameObject SelectUI;

    /// <summary>
    /// 战斗按钮
    /// </summary>
    public GameObject BattleButtonObj;

    /// <summary>
    /// 船的相机
    /// </summary>
    public ShipViewCamera ShipViewCamera;

    /// <summary>
    /// 燃料组件
    /// </summary>
    public FuelSystem FuelSystemComp;

    /// <summary>
    /// 设置按钮
    /// </summary>
    public GameObject SettingBtn;

    /// <summary>
    /// 燃料
    /// </summary>
    public GameObject EnergyBtn;

    /// <summary>
    /// 金币
    /// </summary>
    public GameObject GoldBtn;

    /// <summary>
    /// 银币
    /// </summary>
    public GameObject SilverBtn;

    /// <summary>
    /// 商店
    /// </summary>
    public GameObject ShopBtn;

    /// <summary>
    /// 高级账户
    /// </summary>
    public GameObject PlayerVIP;

    /// <summary>
    /// 基本信息UI
    /// </summary>
    public BasicShipInfo _basicShipInfoUI;

    /// <summary>
    /// 船厂价格UI
    /// </summary>
    public ShipButton ShipButtonPrototype;

    /// <summary>
    /// 船厂列表
    /// </summary>
    public List<ShipButton> ShipButtons;

    /// <summary>
    /// 聊天按钮
    /// </summary>
    public GameObject ChatBtn;

    /// <summary>
    /// 武器按钮
    /// </summary>
    public GameObject WeaponBtn;

    /// <summary>
    /// 装甲按钮
    /// </summary>
    public GameObject ArmorBtn;

    /// <summary>
    /// 科技树按钮
    /// </summary>
    public GameObject SciencetreeBtn;

    /// <summary>
    /// 改装按钮
    /// </summary>
    public GameObject ReformBtn;

    /// <summary>
    /// 部件按钮
    /// </summary>
    public GameObject PartBtn;

    /// <summary>
    /// 仓库按钮
    /// </summary>
    public GameObject InventoryBtn;
    public GameObject OfficerBtn;

    public Text PVEText;

    public Text ServerTimeText;

    [SerializeField]
    private GameObject _bottomBar;

    /// <summary>
    /// Signature of ship-selection handlers; the int is the selected dock index.
    /// </summary>
    public delegate void OnShipSelectDel(int dockID);

    /// <summary>
    /// 当选择了一个船厂后的回调函数
    /// </summary>
    private OnShipSelectDel _onShipSelectHandler;

    /// <summary>
    /// 管理主界面上显示的舰船模型
    /// </summary>
    private ManageMenuShipModels _shipModelMgr = new ManageMenuShipModels();

    /// <summary>
    /// 舰船的局部值对象，代表主界面显示的舰船
    /// </summary>
    private Wars_ShipLocalValue _nowShipLocalValue;

    /// <summary>
    /// Id of the VIP expiry clock in TimeSystem, or -1 when none is registered. Every path that
    /// adds a new VIP clock removes the old one first.
    /// </summary>
    private int _vipClockID = -1;

    public int PlayerExpMax;

    public int ServerNum;

    public int Progress;

    /// <summary>
    /// 零星文字
    /// </summary>
    #region GetStringForKong 
    public Text WeaponText;

    public Text ArmorText;

    public Text ScienceTreeText;

    public Text ReformText;

    public Text PartText;

    public Text InventoryText;
	#endregion

	/// <summary>
	/// 用户信息
	/// </summary>
	public GameObject UserInfoClickObj;

    /// <summary>
    /// Camera transform and start pose saved by ShowFromLookWeapon for the return tween.
    /// </summary>
    private Transform m_CamTrans;

    private Vector3 m_CamInitPos = Vector3.zero;
    private Vector3 m_CamInitAngles = Vector3.zero;
	/// <summary>
	/// Scroll view holding the dock buttons and its RectTransform. Both are found in Awake and used
	/// to centre the selected button.
	/// </summary>
	private ScrollRect m_ScrollRect;
	private RectTransform viewPointTransform;
    private float m_MinFloat;
    #endregion
    #region 属性
    public Wars_ShipLocalValue NowShipLocalValue
    {
        get
        {
            // Last ship value returned by the model manager for the selected dock. It keeps its
            // previous value while no dock is selected.
            return this._nowShipLocalValue;
        }
    }
    #endregion

    #region 公有函数
    /// <summary>
    /// 向MenuMnager注册该Component
    /// </summary>
    public void RegistComp()
    {
        // Start calls this, and OnDestroy calls UnRegistComp to undo it.
        MenuManager.ComponentRegister(MenuManager.SystemType.MainMenu, this);
    }

    /// <summary>
    /// 从MenuManager移除该Component
    /// </summary>	
    public void UnRegistComp()
    {
        MenuManager.ComponentUnRegister(MenuManager.SystemType.MainMenu, this);
    }


    /// <summary>
    /// 控制当前界面的属性，比如透明度，鼠标能否穿透等
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        // Hiding drops the coating countdown so it cannot keep running while the panel is off. The
        // countdown is rebuilt when the panel is shown again, because _updateShipSettingAndFight
        // calls ShowOnMainPanelFlashCoating.
        if (!isVisible)
        {
            ClearClock();
        }

        //战斗结果队列非空时，需要显示战斗结果
        if (isVisible && ReceiveDataHandler.battleResultQueue.Count > 0)
        {
            // A pending battle result takes priority. The result panel is shown and the method
            // returns before SetActive, so this panel, SMSPanelForMenu and RightBarPanel keep
            // their current state.
            UIManager.ins.SetUIVisible<BattleResultPanel>("BattleResultPanel", true);
            return;
        }

        // Activation must come before the refreshes below, because _updateInfoUI, _updateSelectUI
        // and _updateShipSettingAndFight skip their work while the GameObject is inactive.
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            SetBattleBtnText();
            _updateInfoUI();
            _updateDocksUI();
            _updateShipSettingAndFight();
        }

       // The menu's SMS and right-bar panels follow this panel's visibility.
       UIManager.ins.SetUIVisible<SMSPanel>("SMSPanelForMenu", isVisible);
       UIManager.ins.SetUIVisible<RightBarPanel>("RightBarPanel", isVisible);
    }

    private void OnEnable()
    {
       // Refreshes the server clock immediately and then once per second. OnDisable cancels it, so
       // the text only updates while the panel is enabled.
       InvokeRepeating("ShowServerTime", 0, 1);
    }

    private void ShowServerTime()
    {
       // Server time comes from TimeSystem as a Unix timestamp, is converted by GamePlayUtility,
       // and is shown as year/month/day hours:minutes:seconds.
       double serverTimeStamp = MonoSingleton<TimeSystem>.Instance.GetServerTime();
       DateTime date = GamePlayUtility.UnixTimeStampToSpecificDateTime(serverTimeStamp);
       ServerTimeText.text = date.ToString("yyyy/MM/dd HH:mm:ss");
    }

    private void OnDisable()
    {
       CancelInvoke("ShowServerTime");
    }

    /// <summary>
    /// 注册舰船被选中的回调函数
    /// </summary>
    public void RegistSelectShipCallback(OnShipSelectDel func)
    {
        // Handlers are multicast. Each registered function receives the newly selected dock index
        // when a dock holding a ship is chosen.
        this._onShipSelectHandler += func;
    }
    /// <summary>
    /// 移除舰船被选中的回调函数
    /// </summary>
    public void RemoveSelectShipCallback(OnShipSelectDel func)
    {
        this._onShipSelectHandler -= func;
    }
    /// <summary>
    /// 点击了船坞按钮
    /// </summary>
    public void SelectShip(ShipButton button)
    {
        // IndexOf gives -1 for a button not in ShipButtons, and SelectShip(int) rejects that
        // value. Otherwise the list index is the dock id, including the buy slot at index
        // p_dockOwned.
        int dockID = ShipButtons.IndexOf(button);
        SelectShip(dockID);
    }

    /// <summary>
    /// 选择了舰船船坞
    /// 舰船船坞被选择的回调函数可以通过注册OnShipSelect事件来进行处理
    /// </summary>
    public void SelectShip(int nowDock)
    {

        //如果选择了一个非法的船坞，直接退出
        if (nowDock > Wars_Values.p_data.p_dockOwned || nowDock < 0)
        {
            // Valid indices run from 0 to p_dockOwned inclusive: 0 to p_dockOwned - 1 are owned
            // docks, and p_dockOwned is the buy button. With p_dockOwned = 3, dock 3 passes and
            // takes the store branch, while dock 4 is logged and ignored.
            Debug.LogError("try select the unavailable dock!!");
            return;
        }

        //设置选择的船坞
        Wars_Values.p_data.SetDockSelected(nowDock);
        // The selection is stored before branching, so even the buy slot becomes the selected
        // dock. _updateShipSettingAndFight then sees selected == p_dockOwned and disables the
        // battle button.
        if (nowDock == Wars_Values.p_data.p_dockOwned)     //如果点击的是最后一个船坞（查看舰船）
        {
            //跳转到商店页面->买船界面
            int groupId = 2;
            if (groupId != -1)
            {
                Debug.Log("findGroupID:" + groupId);
                // The store panel is initialised with group 2 and the main menu is hidden, so the
                // store replaces this screen instead of opening over it.
                GameStorePanel gsp = UIManager.ins.GetCompByName<GameStorePanel>("GameStorePanel");
                gsp.Init(groupId);
                UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", false);
            }
            else
            {
                DebugHandler.LogError("错误:没有从商店组配置表中查找到'港口'这项");
            }
        }
        else if (Wars_Values.p_data.p_ships[nowDock] == null || Wars_Values.p_data.p_ships[nowDock].shipClass < 0)    //点击的船坞没有船或者船为商店代表的类（跳转商店）
        {
            // A dock with no ship record or a negative shipClass opens the tech tree instead,
            // subject to the level check in ShowScienceTree. No select handler is notified in this
            // case.
            ShowScienceTree();
        }
        else if (Wars_Values.p_data.p_ships[nowDock] != null && Wars_Values.p_data.p_ships[nowDock].shipClass >= 0)      //选择的船坞是有内容的船坞
        {
            if (Wars_Values.p_data.progress >= (int)PlayerData.PROGRESS.SELECT_NATION)
            {
            }

            //通知观察者
            if (_onShipSelectHandler != null)
                _onShipSelectHandler(Wars_Values.p_data.GetDockSelected());

        }
        // Both refreshes run for every valid branch, moving the selection marker and redrawing the
        // ship model for the new selection.
        _updateInfoUI();
        _updateDocksUI();		//update the selected UI
    }

    /// <summary>
    /// 点击设置按钮
    /// </summary>
    public void OnMoreClick()
    {
        GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.Setting);
        UIManager.ins.SetUIVisible<SettingPanel>("SettingPanel",true);
    }

    /// <summary>
    /// 显示船只模型(船涂和船旗)
    /// </summary>
    public void ShowTheShipModel(int ShipCoatingID = 0, int ShipFlagID = 0)
    {
        // Coating 0 and flag 0 are the defaults used by the refresh paths.
        // ShowOnMainPanelFlashCoating passes -1 when the ship's camouflage is -1 or a previewed
        // coating has expired. Nothing is drawn while the selected dock id is negative.
        int dockID = Wars_Values.p_data.GetDockSelected();
        if (dockID >= 0)
            _nowShipLocalValue = _shipModelMgr.DisplayDockShip(dockID, Vector3.zero,ShipCoatingID, ShipFlagID);
    }

	/// <summary>
	/// Shows on main panel flash coating.
	/// </summary>
	/// <param name="ShipCoatingID">Ship coating I.</param>
	/// <param name="ShipFlagID">Ship flag I.</param>
    public void ShowOnMainPanelFlashCoating(int ShipCoatingID = 0, int ShipFlagID = 0)
    {
        //先更新UI
        _basicShipInfoUI.UpdateShipInfo();
        //再进行涂装的判断
        if (CoatingPanel.AllCoatingDateList != null && CoatingPanel.AllCoatingDateList.Count > 0)
        {
            // Only one coating countdown exists at a time, because any previous clock is removed
            // before the coating data is checked again. The whole block is skipped when
            // CoatingPanel.AllCoatingDateList is null or empty, and nothing is drawn when it has
            // no entry for the ship's class.
            ClearClock();
            int dockID = Wars_Values.p_data.GetDockSelected();
            // This guard rejects dockID values at or past Length, and negative ids.
            if (Wars_Values.p_data.p_ships.Length <= dockID || dockID < 0)
            {
                return;
            }
            // The coating table is keyed first by ship class, then by coating id. Each entry's
            // AppearenceInfoServer holds the expireTime checked below.
            int shipID = Wars_Values.p_data.p_ships[dockID].shipClass;
            if (CoatingPanel.AllCoatingDateList.ContainsKey(shipID))
            {
                Dictionary<int, CoatingPanel.CoatingorFlagDate> tmpDic = CoatingPanel.AllCoatingDateList[shipID];
                // ShipCoatingID 0 means use the coating stored on the ship (camouflage). Any other
                // value previews that coating id.
                if (ShipCoatingID == 0)
                {
                    if (Wars_Values.p_data.p_ships[dockID].camouflage != -1)
                    {
                        if (CoatingPanel.AllCoatingDateList[shipID].ContainsKey(Wars_Values.p_data.p_ships[dockID].camouflage))
                        {
                            MsgClass.PlayerAppearanceInfo coating = CoatingPanel.AllCoatingDateList[shipID][Wars_Values.p_data.p_ships[dockID].camouflage].AppearenceInfoServer;
                            if (coating != null)
                            {
                                if (coating.expireTime >= 0)
                                {
                                    // Adding 0.5 before truncating rounds the expiry to the
                                    // nearest second: 1000.6 becomes 1001 and 1000.4 becomes 1000.
                                    // leftTime is that value minus the current server time, so a
                                    // coating expiring exactly now still passes the 0 >= 0 test
                                    // and gets a clock.
                                    int ExpireTime = (int)(coating.expireTime + 0.5f);
                                    int leftTime = (int)(ExpireTime - MonoSingleton<TimeSystem>.Instance.GetServerTime());
                                    if (leftTime >= 0)
                                    {
                                        // A per-second clock is set to the expiry time. Each tick
                                        // goes to CacuLateLiftTime, and a reported removal of this
                                        // id goes to OnCoatingClockRemoved, which sends the expiry
                                        // check. The id is stored in m_Clockid so that ClearClock
                                        // can remove the clock later.
                                        var clock = new TimeSystem.AlarmClock();
                                        clock.TickType = TimeSystem.AlarmClock.AlarmTickType.BySec;
                                        clock.AlarmTime = ExpireTime;
                                        clock.TickCallback = CacuLateLiftTime;
                                        clock.TimeUpCallback = RemoveClock;
                                        clock.RemoveAlarmCallback = OnCoatingClockRemoved;
                                        m_Clockid = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref clock);
                                    }
                                    else 
                                    {
                                       // An already expired stored coating is reported to the
                                       // server straight away instead of being counted down.
                                       SendOverTime(0);
                                    }
                                }
                                else
                                { 

                                    ShowTheShipModel(0, 0);
                                }
                            }
                            else
                            {
                                // When the coating entry carries no server info, the ship is drawn
                                // with its stored camouflage and flag. The same happens when the
                                // stored camouflage id is missing from the ship's table.
                                ShowTheShipModel(Wars_Values.p_data.p_ships[dockID].camouflage, Wars_Values.p_data.p_ships[dockID].flagID);
                            }
                        }
                        else
                        {
                            ShowTheShipModel(Wars_Values.p_data.p_ships[dockID].camouflage, Wars_Values.p_data.p_ships[dockID].flagID);
                        }
                    }
                    else 
                    {
                        // A stored camouflage of -1 is passed through to the model as coating -1.
                        ShowTheShipModel(-1, 0);
                    }
                }
                else
                {
                    // Previewing an id that is not in the ship's table leaves the model as it is.
                    if (CoatingPanel.AllCoatingDateList[shipID].ContainsKey(ShipCoatingID))
                    {
                        MsgClass.PlayerAppearanceInfo coating = CoatingPanel.AllCoatingDateList[shipID][ShipCoatingID].AppearenceInfoServer;
                        if (coating != null)
                        {
                            if (coating.expireTime >= 0)
                            {
                                int ExpireTime = (int)(coating.expireTime + 0.5f);
                                int leftTime = (int)(ExpireTime - MonoSingleton<TimeSystem>.Instance.GetServerTime());
                                if (leftTime >= 0)
                                {
                                    var clock = new TimeSystem.AlarmClock();
                                    clock.TickType = TimeSystem.AlarmClock.AlarmTickType.BySec;
                                    clock.AlarmTime = ExpireTime;
                                    clock.TickCallback = CacuLateLiftTime;
                                    clock.TimeUpCallback = RemoveClock;
                                    clock.RemoveAlarmCallback = OnCoatingClockRemoved;
                                    m_Clockid = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref clock);
                                }
                                else 
                                {
                                    // An expired preview is not reported to the server; the ship
                                    // is drawn with coating -1 instead.
                                    coating = null;
                                    ShowTheShipModel(-1, 0);
                                }
                            }
                            else
                            {

                                ShowTheShipModel(ShipCoatingID, 0);
                            }
                        }
                        else
                        {
                            ShowTheShipModel(ShipCoatingID, 0);
                        }
                    }

                }

            }
        }
    }

	 
    /// <summary>
    /// The cast binds before the division, so timeleft (read as seconds) is truncated and then
    /// integer-divided. With 90000 s left the day count is 1, so the clock is cleared. With 30000 s
    /// it is 0 days and 8 hours, which is above 6, so the clock is also cleared. With 20000 s it is
    /// 5 hours and the clock keeps running. The countdown therefore survives only while less than 7
    /// hours remain.
    /// </summary>
    private void CacuLateLiftTime(double timeleft, object extraArg)
    {
        //计算出相差的时间是多少，用精准秒去换算，
        int day = (int)timeleft / (60 * 60 *24);
        if (day > 0)
        {
            ClearClock();
        }
        else
        {
            //相差小时的换算
            day = (int)timeleft / (60 * 60);
            if (day > 6)
            {
                ClearClock();
            }
        }
    }

    private void RemoveClock(double id, object extraArg)
    {
 
    }

    /// <summary>
    /// Only the clock this panel still tracks triggers the expiry check. ClearClock resets
    /// m_Clockid before removing its clock, so if that removal is reported back here, the id no
    /// longer matches and nothing is sent.
    /// </summary>
    private void OnCoatingClockRemoved(int id)
    {
        if (id == m_Clockid)
        {
            m_Clockid = -1;
            SendOverTime(id);
        }
    }

    /// <summary>
    /// Raises OverCoatingMainPanel with true for local listeners, then asks the server to check the
    /// selected ship's current camouflage for expiry. The selected dock must be a valid index into
    /// p_ships when this runs.
    /// </summary>
    private void SendOverTime(int timeleft)
    {
        try
        {
            MsgClass.Req_CheckAppearanceExpire noparm = new MsgClass.Req_CheckAppearanceExpire();
            noparm.appearanceID = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].camouflage;
            MesgerEvent.SendMessageEvt<bool>(MesgerEvent.EventEnum.OverCoatingMainPanel, true);
            NetManager.Send(noparm, (CToSEventCode)CToSEventCode.CheckAppearanceExpire);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
	 
    /// <summary>
    /// Repeated calls do nothing after the first, because the id is reset before removal. The
    /// removal itself is skipped when no TimeSystem instance exists.
    /// </summary>
    public void ClearClock()
    {
        if (m_Clockid != -1)
        {
            int id = m_Clockid;
            m_Clockid = -1;
            if (MonoSingleton<TimeSystem>.Instance != null)
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(id);
        }
    }
    /// <summary>
    /// Id of the coating countdown clock in TimeSystem, or -1 when none is registered. It is shared
    /// by ShowOnMainPanelFlashCoating, ClearClock and OnCoatingClockRemoved.
    /// </summary>
    private int m_Clockid = -1;

    /// <summary>
    /// 显示船只根据编号（船厂选择界面的船只展示）
    /// </summary>
    /// <param name="shipClass">船只ID</param>
    public void ShowTheShipModelByID(int shipClass,int ShipCoatingID)
    {
        // Draws a ship by class and coating instead of by dock. DestroyTechtreeShipClass removes
        // that model through the same manager.
        _shipModelMgr.DisplayShipClass(shipClass, ShipCoatingID);
    }
    /// <summary>
    /// 销毁科技树显示船只
    /// </summary>
    public void DestroyTechtreeShipClass()
    {
        _shipModelMgr.DestroyShipClass();
    }

    /// <summary>
    /// 显示舰船武器模型
    /// </summary>
    /// <param name="dockID">舰船</param>
    /// <param name="gunID">武器位置</param>
    /// <param name="setID">武器套筒</param>
    public void ShowWeaponModel(int dockID, int gunID, int setID)
    {
        // Loads the gun model for one mount on a dock's ship. _receivePlayerShipDetail calls this
        // once per gun in the server's detail reply.
        _shipModelMgr.LoadGunModelOnShip(dockID, gunID, setID);
    }

    public bool CheckShipModelDisplaying()
    {
        return _shipModelMgr.AnyShipDisplaying();
    }
    #endregion

    #region 生命周期函数与委托绑定
    private void Awake()
    {
		// The ScrollRect is the nearest one above the button prototype, so the prototype must sit
		// inside the dock scroll view. The ScrollRect's own RectTransform serves as the viewpoint
		// that SetSrollRectCenter centres buttons on.
		m_ScrollRect = ShipButtonPrototype.GetComponentInParent<ScrollRect>();
		viewPointTransform = m_ScrollRect.GetComponent<RectTransform> ();

        // Listeners are attached in Awake and detached in OnDestroy, so server replies still reach
        // this panel while it is hidden. The refresh methods themselves skip their work while it
        // is inactive.
        AddDelegate();
        AddNetworkEvent();


        string _text;
        // Each label takes its localised text from Wars_Values.stringsDic when the id is present.
        // A missing id leaves the text that was set in the scene.
        if (Wars_Values.stringsDic.TryGetValue(PVEMsg, out _text))
            PVEText.text = _text;

        if (Wars_Values.stringsDic.TryGetValue(GoldCoinMsg, out _text))
            GoldCoinLabel.text = _text;

        if (Wars_Values.stringsDic.TryGetValue(SilverCoinMsg, out _text))
            SilverCoinLabel.text = _text;

        if (Wars_Values.stringsDic.TryGetValue(WeaponMsg, out _text))
            WeaponText.text = _text;

        if (Wars_Values.stringsDic.TryGetValue(ArmorMsg, out _text))
            ArmorText.text = _text;

        if (Wars_Values.stringsDic.TryGetValue(ScienceTreeMsg, out _text))
            ScienceTreeText.text = _text;

        if (Wars_Values.stringsDic.TryGetValue(ReformMsg, out _text))
            ReformText.text = _text;

        if (Wars_Values.stringsDic.TryGetValue(PartMsg, out _text))
            PartText.text = _text;


        if (Wars_Values.stringsDic.TryGetValue(InventoryMsg, out _text))
            InventoryText.text = _text;
        // Asks Unity to recompute the environment lighting for the scene the menu is shown in.
        DynamicGI.UpdateEnvironment();
    }

    void AddDelegate()
    {
        // onClick is assigned rather than added, so this replaces any earlier UGUIListener handler
        // on each object. RemoveDelegate clears them by setting null.
        UGUIListener.Get(SettingBtn).onClick = _onOpenSetting;
        UGUIListener.Get(EnergyBtn).onClick = _onClickEnergy;
        UGUIListener.Get(GoldBtn).onClick = _onClickGold;
        UGUIListener.Get(SilverBtn).onClick = _onClickSilver;
        UGUIListener.Get(ShopBtn).onClick = _onOpenStore;
        UGUIListener.Get(BattleButtonObj).onClick = OnEnterMission;
        UGUIListener.Get(ChatBtn).onClick = _onOpenChatClick;
        UGUIListener.Get(WeaponBtn).onClick = _onOpenWeapon;
        UGUIListener.Get(ArmorBtn).onClick = _onOpenArmor;
        UGUIListener.Get(SciencetreeBtn).onClick = _onOpenSciencetree;
        UGUIListener.Get(ReformBtn).onClick = _onOpenReform;
        UGUIListener.Get(PartBtn).onClick = _onOpenPart;
        UGUIListener.Get(InventoryBtn).onClick = _onOpenInventory;
        UGUIListener.Get(OfficerBtn).onClick = _onOpenOfficerClick;
		UGUIListener.Get(UserInfoClickObj).onClick = OnUserInfoClickEvent;

        // Registered as the signal-recover callback. _requestBasicInfoFromServer sends nothing
        // once the ship list has arrived, so this only re-requests data that is still missing.
        NetManager.AddSignalRecoverCallback(_requestBasicInfoFromServer);
    }

    void RemoveDelegate()
    {
        UGUIListener.Get(SettingBtn).onClick = null;
        UGUIListener.Get(EnergyBtn).onClick = null;
        UGUIListener.Get(GoldBtn).onClick = null;
        UGUIListener.Get(SilverBtn).onClick = null;
        UGUIListener.Get(ShopBtn).onClick = null;
        UGUIListener.Get(BattleButtonObj).onClick = null;
        UGUIListener.Get(ChatBtn).onClick = null;
        UGUIListener.Get(WeaponBtn).onClick = null;
        UGUIListener.Get(ArmorBtn).onClick = null;
        UGUIListener.Get(SciencetreeBtn).onClick = null;
        UGUIListener.Get(ReformBtn).onClick = null;
        UGUIListener.Get(PartBtn).onClick = null;
        UGUIListener.Get(InventoryBtn).onClick = null;
        UGUIListener.Get(OfficerBtn).onClick = null;
        UGUIListener.Get(UserInfoClickObj).onClick = null;

        NetManager.RemoveSignalRecoverCallback(_requestBasicInfoFromServer);
    }
    private void OnUserInfoClickEvent(GameObject ob)
    {
        GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.PlayerInfo); 
        UIManager.ins.GetCompByName<UserInfoPanel>("UserInfoPanel").SetVisible(true);
    }
    /// <summary>
    /// 点击封装的设置接口
    /// </summary>
    private void _onOpenSetting(GameObject ob)
    {
        this.OnMoreClick();
    }
    /// <summary>
    /// 点击体力
    /// </summary>
    /// <param name="ob"></param>
    private void _onClickEnergy(GameObject ob)
    {
        // Fast energy purchase is blocked while p_data.IsShowingPvpWaitTime is set.
        if (!Wars_Values.p_data.IsShowingPvpWaitTime)
        {
            Singleton<CommonFunc>.Instance.FastBuyEnergy();
        }
    }
    /// <summary>
    /// 点击金币
    /// </summary>
    /// <param name="ob"></param>
    private void _onClickGold(GameObject ob)
    {
        UIManager.ins.GetCompByName<GameStorePanel>("GameStorePanel").FastBuyGold(this, false);
    }
    /// <summary>
    /// 点击银币
    /// </summary>
    /// <param name="ob"></param>
    private void _onClickSilver(GameObject ob)
    {
    }
    /// <summary>
    /// 打开商店
    /// </summary>
    /// <param name="ob"></param>
    private void _onOpenStore(GameObject ob)
    {
        ShowGameStore();
    }


	void OnEnterMission(GameObject ob)
    {
        // The analytics event is recorded on every click, even when the button is not
        // interactable.
        GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.Battle);
        if (BattleButtonObj.GetComponent<Button>().interactable)
        {
            // A click can only be diverted in a team of more than one member. The member with
            // memberID 0 is looked up; if that is another player whose status is 1, a status
            // change is sent instead of opening mode selection. A solo player, or the player who
            // is memberID 0, always gets the mode selection panel.
            bool openSelect = true;
            if(Wars_Values.p_data.teamInfo != null && Wars_Values.p_data.teamInfo.members.Count > 1)
            {
                int status = Wars_Values.p_data.teamInfo.members.Find(t => { return t.memberID == 0; }).status;
                if(Wars_Values.p_data.teamInfo.members.Find(t => { return t.memberID == 0; }).playerID != Wars_Values.p_data.id)
                {
                    openSelect = 1 == status ? false : true;
                }
                else
                {
                    openSelect = true;
                }
            }

            if (openSelect)
            {
                // The menu hides before BattleModeSelectPanel is shown.
                this.SetVisible(false);
                UIManager.ins.GetCompByName<BattleModeSelectPanel>("BattleModeSelectPanel").SetVisible(true);
            }
            else
            {
                // Sends a team member status change with bit 0 and option 1. This is the path
                // taken when another player is memberID 0 with status 1.
                MsgClass.Req_TeamMemberChangeStatus tmp = new MsgClass.Req_TeamMemberChangeStatus();
                tmp.bit = 0;
                tmp.option = 1;
                NetManager.Send(tmp, (CToSEventCode)CToSEventCode.TeamMemberChangeStatus);
            }
        }
    }

    void _receivePlayerWarsInfoChg(SessionData sd)
    {
        MsgClass.Ans_PlayerWarsInfoChg data = sd.getData<MsgClass.Ans_PlayerWarsInfoChg>();
        if (data == null)//数据为空
        {
            return;
        }

        // Only GoodsType.VIP changes local state here; every type, VIP or not, ends with an info
        // UI refresh.
        NorneDor.GoodsType gType = (NorneDor.GoodsType)data.goodsType;
        switch (gType)
        {
            case NorneDor.GoodsType.VIP:
                #region VIP时间的变化
                // data.num is compared with server time as the VIP expiry. Only a time more than
                // 0.0001 s ahead shows the badge and restarts the clock. An expiry in the past
                // leaves the badge as it was.
                if ((data.num - MonoSingleton<TimeSystem>.Instance.GetServerTime()) > 0.0001f)
                {
                    PlayerVIP.SetActive(true);

                    // The old VIP clock is removed first, so only one VIP countdown exists; its id
                    // is replaced just below.
                    if (_vipClockID >= 0 && MonoSingleton<TimeSystem>.Instance != null)
						{
							MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_vipClockID);
							_vipClockID = -1;
						}
                    TimeSystem.AlarmClock clock = new TimeSystem.AlarmClock();
                    // When this clock goes off, its time-up callback _vipTimeAlarmCallback hides
                    // the badge.
                    clock.TickType = TimeSystem.AlarmClock.AlarmTickType.ByEnd;
                    clock.AlarmTime = data.num;
                    clock.TimeUpCallback = _vipTimeAlarmCallback;
                    clock.RemoveAlarmCallback = _vipTimeRemoveAlarmCallback;
                    _vipClockID = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref clock);
                }
                #endregion
                break;
        }
        _updateInfoUI();
    }

    private void _receiveSellShipSuccess(SessionData sd)
    {
        // A sale only changes the selected dock, so only that button is redrawn, followed by the
        // battle button and the ship info.
        _updateDocksUI(Wars_Values.p_data.GetDockSelected());
        _updateShipSettingAndFight();
        _basicShipInfoUI.UpdateShipInfo();
    }
    private void _receiveBattleOver(SessionData sd)
    {
        _updateInfoUI();
    }
    private void OnEnterBattleError(SessionData sd)
    {
		Debug.Log ("OnEnterBattleError");
        MsgClass.ErrorMes data = sd.getData<MsgClass.ErrorMes>();
        return;

    }
    /// <summary>
    /// 检查服务器上舰船名和账户名相关信息是否需要弹出对话框
    /// </summary>
    void _checkNameAndShip()
    {
        //创建名字弹窗
        if (Wars_Values.p_data.progress <= 0)
        {
            // Progress of 0 or less means no name exists yet, so the name dialog opens.
            ShowCreateNameBox();
        }

        // Scans owned docks 0 to p_dockOwned - 1 for any shipClass other than -1, so each p_ships
        // entry in that range must be non-null. A player at CREATE_NAME progress with no ship is
        // sent to FirstNationPanel.
        bool hasShip = false;
        for (int i = 0; i < Wars_Values.p_data.p_dockOwned; i++)
        {
            if (Wars_Values.p_data.p_ships[i].shipClass != -1)
            {
                hasShip = true;
                break;
            }
        }
        if (Wars_Values.p_data.progress == (int)PlayerData.PROGRESS.CREATE_NAME && !hasShip)
        {
            UIManager.ins.SetUIVisible<FirstNationPanel>("FirstNationPanel", true);
        }
    }

    private bool ShowCreateNameBox()
    {
        // Builds an input-only dialog. It shows no body text, a tip from CreateNameMsg, a
        // 16-character limit and a random-name button; spaces are filtered and OnClickNewNameOK
        // runs on confirm. _receiveCreateNameError reopens this same dialog after a server
        // rejection.
        var msgInfo = new MessageBoxInfo();
        msgInfo.isShowContent = false;
        msgInfo.isShowInput = true;
        msgInfo.inputTipsStrId = CreateNameMsg;
        msgInfo.validateInputCallback = _createNameValidateCallback;
        msgInfo.okDelegate = OnClickNewNameOK;
        msgInfo.inputLengthLimit = 16;
        msgInfo.isShowRandomBtn = true;

        MessageBox.Show(msgInfo);//显示改名字弹窗
        return true;
    }
    #endregion

    #region 网络通讯
    private void AddNetworkEvent()
    {
        // Some codes arrive through NetManager listeners and others through EventClass.
        // RemoveNetworkEvent must unregister each one from the same source it was added to.
        NetManager.AddListener(SToCEventCode.UpdatePlayerName, _receiveCreateNameSuccess);
        EventClass.AddListener(SToCEventCode.GetPlayerWarsInfo, _receivePlayerWarsInfo);
        NetManager.AddListener(SToCEventCode.GetPlayerShipInfoList, _receivePlayerShipInfoList);
        EventClass.AddListener(SToCEventCode.GetPlayerShipInfo, _receivePlayerShipInfo);
        EventClass.AddListener(SToCEventCode.GetPlayerShipDetail, _receivePlayerShipDetail);
        NetManager.AddListener(SToCEventCode.UpdatePlayerProgress, _receivePlayerProgress);
        EventClass.AddListener(SToCEventCode.PlayerWarsInfoChg, _receivePlayerWarsInfoChg);
        EventClass.AddListener(SToCEventCode.SellShipSuccess, _receiveSellShipSuccess);
        EventClass.AddListener(SToCEventCode.BattleOver, _receiveBattleOver);

        // Server errors for UpdatePlayerName go to _receiveCreateNameError, which either reopens
        // the name dialog or keeps ChangeNamePanel shown.
        NetManager.AddErrorListener(SToCEventCode.UpdatePlayerName, _receiveCreateNameError);

        EventClass.OnTeamShipChanged += _receiveTeamShipChanged;
        EventClass.OnTeamChanged += _receiveTeamChanged;
    }
    private void RemoveNetworkEvent()
    {
        NetManager.RemoveListener(SToCEventCode.UpdatePlayerName, _receiveCreateNameSuccess);
        EventClass.RemoveListener(SToCEventCode.GetPlayerWarsInfo, _receivePlayerWarsInfo);
        NetManager.RemoveListener(SToCEventCode.GetPlayerShipInfoList, _receivePlayerShipInfoList);
        EventClass.RemoveListener(SToCEventCode.GetPlayerShipInfo, _receivePlayerShipInfo);
        EventClass.RemoveListener(SToCEventCode.GetPlayerShipDetail, _receivePlayerShipDetail);
        NetManager.RemoveListener(SToCEventCode.UpdatePlayerProgress, _receivePlayerProgress);
        EventClass.RemoveListener(SToCEventCode.PlayerWarsInfoChg, _receivePlayerWarsInfoChg);
        EventClass.RemoveListener(SToCEventCode.SellShipSuccess, _receiveSellShipSuccess);
        EventClass.RemoveListener(SToCEventCode.BattleOver, _receiveBattleOver);

        NetManager.RemoveErrorListener(SToCEventCode.UpdatePlayerName, _receiveCreateNameError);

        EventClass.OnTeamShipChanged -= _receiveTeamShipChanged;
        EventClass.OnTeamChanged -= _receiveTeamChanged;
    }
    #endregion

    #region 非协议函数
    void Start()
    {
        // Registration with MenuManager happens in Start, after Awake has already wired the
        // listeners.
        RegistComp();
        ShipButtonPrototype.Init();

        //Vip的时间
        if (Wars_Values.p_data.VipTime - MonoSingleton<TimeSystem>.Instance.GetServerTime() > 0.0001f)
        {
            // The VIP badge is seeded from p_data.VipTime using the same 0.0001 s rule as the
            // server handlers. Later GetPlayerWarsInfo and PlayerWarsInfoChg replies replace this
            // clock.
            PlayerVIP.SetActive(true);

            if (_vipClockID >= 0 && MonoSingleton<TimeSystem>.Instance != null)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_vipClockID);
                _vipClockID = -1;
            }
            TimeSystem.AlarmClock clock = new TimeSystem.AlarmClock();
            clock.TickType = TimeSystem.AlarmClock.AlarmTickType.ByEnd;
            clock.AlarmTime = Wars_Values.p_data.VipTime;
            clock.TimeUpCallback = _vipTimeAlarmCallback;
            clock.RemoveAlarmCallback = _vipTimeRemoveAlarmCallback;
            _vipClockID = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref clock);
        }
        _checkNameAndShip();

        // Popups are shown only when the panel is active. Queued battle results come first;
        // otherwise the notice panel opens once server data is loaded.
        if (this.gameObject.activeSelf)
        {
            //战斗结果队列非空时，需要显示战斗结果
            if (ReceiveDataHandler.battleResultQueue.Count > 0)
            {
                UIManager.ins.SetUIVisible<BattleResultPanel>("BattleResultPanel", true);
            }
            else if (Wars_Values.p_data.isGotDataFromServer)
                ShowPopNoticePanel();
        }
        //舰船Button初始化
        BattleButtonObj.GetComponent<Button>().interactable = false;
        // The battle button starts disabled and greyed. _updateShipSettingAndFight enables it, and
        // _updateSelectUI shows the selection marker, once a valid dock is selected.
        PVEText.color = GamePlayUtility.GetDisableColor(PVEText.color);
        SelectUI.SetActive(false);

        // Without server data the UI keeps its scene defaults. _receivePlayerWarsInfo and
        // _receivePlayerShipInfoList refresh it when their replies arrive.
        if (Wars_Values.p_data.isGotDataFromServer)
        {
            _updateInfoUI();
            _updateDocksUI();
        }
        // 跳转到主菜单后，如果服务器没有返回下层对象相关的数据，重新到服务器获取一次
        _requestBasicInfoFromServer();
    }

    /// <summary>
    /// 显示开局公告Panel
    /// </summary>
    private void ShowPopNoticePanel()
    {
        //未到公告开放节点时不显示
        if (Wars_Values.p_data.p_level < 4)
        {
            // No notice is shown below player level 4 or while LvLimitPanel reports a guide in
            // progress. A missing PopNoticePanel is skipped.
            return;
        }

        //自动解锁信息
        LvLimitPanel lp = UIManager.ins.GetCompByName<LvLimitPanel>("LvLimitPanel");
        //新手指引正在进行中不显示
        if (lp != null && lp.IsNowInGuide())
        {
            return;
        }

        //显示开局公告
        PopNoticePanel pnp = UIManager.ins.GetCompByName<PopNoticePanel>("PopNoticePanel");
        if (pnp != null)
        {
            pnp.ShowPopNotice(true);
        }
    }

    void HideChangeSceneTexture()
    {
        if (EventClass.OnChangeScene != null)
        {
            // The panel is made transparent before OnChangeScene runs, and so is the message box
            // when its first child is active. After 1.5 s DelayShowThisPanel fades both back in.
            // Nothing happens if OnChangeScene has no subscribers.
            GetComponent<CanvasGroup>().alpha = 0;
            if (MessageBox.ins.transform.GetChild(0).gameObject.activeSelf)
            {
                Debug.Log("MessageBox is Show");
                MessageBox.ins.GetComponent<CanvasGroup>().alpha = 0;
            }
            EventClass.OnChangeScene();

            Invoke("DelayShowThisPanel", 1.5f);
            Debug.Log("OnChangeScene");
        }
    }

    void DelayShowThisPanel()
    {
        // Both objects are faded back in, whether or not the message box was hidden.
        UITween.ins.ShowA(this.gameObject, 1.0f, 1.0f);
        UITween.ins.ShowA(MessageBox.ins.gameObject, 1.0f, 1.0f);
    }

    /// <summary>
    /// 显示科技树
    /// </summary>
    public void ShowScienceTree()
    {
        // The tech tree only opens when LvLimitPanel reports that the player's level meets the
        // TechTree limit.
        if (!LvLimitPanel.IsLevelEnough(NorneDor.WarsLvLimitType.TechTree))
            return;

        UIManager.ins.SetUIVisible<TechTreePanel>("TechTreePanel", true);
    }

    /// <summary>
    /// 显示商店
    /// </summary>
    public void ShowGameStore()
    {
        GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.Store);
        UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", false);
        UIManager.ins.SetUIVisible<GameStorePanel>("GameStorePanel", true);
    }
    #endregion

    #region 模拟战服务器匹配时隐藏一些按钮防止误操作
    /// <summary>
    /// 设置特定按钮的可交互性
    /// </summary>
    public void EnableWaitingBattleMode(bool enable)
    {
        // enable = true hides the detail button, the bottom bar, the right bar and every coating
        // entry object; false shows them again. A null detail UI or bottom bar is skipped.
        if (_basicShipInfoUI != null)
        {
            _basicShipInfoUI.EnableDetailButton(!enable);
        }
        if (_bottomBar != null)
        {
            _bottomBar.SetActive(!enable);
        }
        UIManager.ins.SetUIVisible<RightBarPanel>("RightBarPanel", !enable);
        for (int i = 0; i < ShipViewCamera.OnEnterCoating.Length; i++)
        {
            ShipViewCamera.OnEnterCoating[i].SetActive(!enable);
        }
    }
    #endregion

    /// <summary>
    /// 按照需要查看的本地存储的数据初始化UI
    /// </summary>
    private void _requestBasicInfoFromServer()
    {
        // All three requests go out while ship info has not arrived. _receivePlayerShipInfoList
        // sets isGotShipInfoFromServer, after which calls from Start or from signal recovery send
        // nothing.
        if (!Wars_Values.p_data.isGotShipInfoFromServer)
        {
            _requestShipInfo();
            _requestMailsCount();
            _requestTechInfo();
        }

    }


    /// <summary>
    /// 点击了确认按钮
    /// </summary>
    private bool OnClickNewNameOK()
    {
        //检测是否输入为空
        if (MessageBox.ins.m_InputField.text.Equals(string.Empty))
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(NameIsEmptyMsg);
            return false;
        }

        // For an empty name, or one the filter rejects, an error is shown and false is returned; a
        // rejected name also clears the input. When BadWorldsFilter accepts, the text is sent as
        // typed and true is returned. _receiveCreateNameSuccess later reads the same input field
        // to store the name.
        string _name = MessageBox.ins.m_InputField.text;
        string _replacedString;
        //进行屏蔽和字符串的替换
        if (GamePlayUtility.BadWorldsFilter(_name, out _replacedString))
        {
            _updatePlayerName(MessageBox.ins.m_InputField.text);
            return true;
        }
        else
        {
            MessageBox.ins.m_InputField.text = string.Empty;
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(IllegalNameMsg);
            return false;
        }
    }

    void _onOpenChatClick(GameObject obj)
    {
        // Toggles the chat panel based on its current active state.
        bool b = UIManager.ins.GetCompByName<ChatPanel>("ChatPanel").gameObject.activeSelf;
        GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.Chat);
        UIManager.ins.SetUIVisible<ChatPanel>("ChatPanel", !b);
    }

    void _onOpenWeapon(GameObject obj)
    {
        // Opening needs a selected ship and enough level. This handler checks the ship first,
        // while Armor and Part check the level first.
        if (Singleton<CommonFunc>.Instance.IsNotSelectAShip())
            return;

        if (!LvLimitPanel.IsLevelEnough(NorneDor.WarsLvLimitType.Weapon))
            return;

        GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.Weapon);

        UIManager.ins.SetUIVisible<LookWeaponPanel>("LookWeaponPanel", true);
    }

    void _onOpenArmor(GameObject obj)
    {
        if (!LvLimitPanel.IsLevelEnough(NorneDor.WarsLvLimitType.Armor))
            return;

        if (Singleton<CommonFunc>.Instance.IsNotSelectAShip())
            return;

        GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.Armor);
        UIManager.ins.SetUIVisible<ArmorPanel>("ArmorPanel", true);
    }

    void _onOpenSciencetree(GameObject obj)
    {
        GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.TechTree);
        ShowScienceTree();
    }

    void _onOpenReform(GameObject obj)
    {
        GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.coating);
        try
        {
            // Requests appearance data for the selected dock and shows a waiting box; this handler
            // opens no coating UI itself.
            MsgClass.Req_GetPlayerAppearanceInfo noparm = new MsgClass.Req_GetPlayerAppearanceInfo();
            noparm.dockID = Wars_Values.p_data.GetDockSelected();
            NetManager.Send(noparm, (CToSEventCode)CToSEventCode.GetPlayerAppearanceInfo);
            Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.RequestDetailWaiting);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    void _onOpenPart(GameObject obj)
    {
        if (!LvLimitPanel.IsLevelEnough(NorneDor.WarsLvLimitType.Part))
            return;

        if (Singleton<CommonFunc>.Instance.IsNotSelectAShip())
            return;

        GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.ShipPart);
        // The menu hides before ShipPartPanel is shown. That panel's SetVisible is called directly
        // rather than through UIManager.SetUIVisible.
        SetVisible(false);
        UIManager.ins.GetCompByName<ShipPartPanel>("ShipPartPanel").SetVisible(true);
    }

    void _onOpenInventory(GameObject obj)
    {
        bool b = UIManager.ins.GetCompByName<InventoryPanel>("InventoryPanel").gameObject.activeSelf;
        GameAnalysticsHandler._ins.SetEventMainUIClick(GameAnalysticsHandler.MainUIClickEnum.ShipBag);
        UIManager.ins.SetUIVisible<InventoryPanel>("InventoryPanel", !b);
    }

    void _onOpenOfficerClick(GameObject obj)
    {
        SetVisible(false);
        // The officer panel's mode is set to Normal before it becomes visible.
        UIManager.ins.GetCompByName<OfficerInventoryPanel>("OfficerInventoryPanel").SetType(OfficerInventoryPanel.OpenInventoryType.Normal);
        UIManager.ins.SetUIVisible<OfficerInventoryPanel>("OfficerInventoryPanel", true);
    }

    /// <summary>
    /// 请求服务器修改玩家名字
    /// </summary>
    /// <param name="name">玩家改的名字</param>
    void _updatePlayerName(string name)
    {
        MsgClass.Req_UpdatePlayerName noparm = new MsgClass.Req_UpdatePlayerName();
        noparm.playerName = name;

        try
        {
            NetManager.Send(noparm, (CToSEventCode)CToSEventCode.UpdatePlayerName);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    void _updateServerProgress()
    {
        MsgClass.Req_UpdatePlayerProgress noparm = new MsgClass.Req_UpdatePlayerProgress();
        //将目标的进度发给强服务器，服务器再验证一次目标进度是否有效，若有效更新后会发送更新好的数据给客户端
        noparm.targetProgress = Wars_Values.p_data.progress;

        try
        {
            NetManager.Send(noparm, (CToSEventCode)CToSEventCode.UpdatePlayerProgress);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    void _requestTechInfo()
    {
        try
        {
            MsgClass.Req_GetPlayerTechInfo noparm = new MsgClass.Req_GetPlayerTechInfo();
            NetManager.Send(noparm, (CToSEventCode)CToSEventCode.GetPlayerTechInfo);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    void _requestShipInfo()
    {
        try
        {
            MsgClass.Req_GetPlayerShipInfo noparm = new MsgClass.Req_GetPlayerShipInfo();
            NetManager.Send(noparm, (CToSEventCode)CToSEventCode.GetPlayerShipInfo);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    void _requestMailsCount()
    {
        try
        {
            MsgClass.Req_MailsCount noparm = new MsgClass.Req_MailsCount();
            NetManager.Send(noparm, (CToSEventCode)CToSEventCode.GetMailsCount);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// 创建名字成功
    /// </summary>
    /// <param name="sd"></param>
    void _receiveCreateNameSuccess(SessionData sd)
    {
        // The same UpdatePlayerName reply serves two flows. An active ChangeNamePanel means a
        // rename: the name comes from ChangeNamePanel.curPlayerName and the player returns to
        // UserInfoPanel with a success message. Otherwise it is first-time creation: the waiting
        // box advances, the name is read from the message box input and nation selection opens.
        if (UIManager.ins.GetCompByName<ChangeNamePanel>("ChangeNamePanel").gameObject.activeSelf)
        {
            Wars_Values.p_data.playerName = ChangeNamePanel.curPlayerName;
            UIManager.ins.GetCompByName<UserInfoPanel>("UserInfoPanel").SetVisible(true);
            UIManager.ins.GetCompByName<ChangeNamePanel>("ChangeNamePanel").SetVisible(false);

            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(ChangeNameSuccessMsg);
        }
        else
        {
            MessageBox.GotoNext(MessageBoxType.CreateNameWaiting);
            Wars_Values.p_data.playerName = MessageBox.ins.m_InputField.text;
            UIManager.ins.SetUIVisible<FirstNationPanel>("FirstNationPanel", true);
            _updateInfoUI();
        }
    }

    void _receivePlayerWarsInfo(SessionData sd)
    {
        MsgClass.Ans_GetPlayerWarsInfo data = sd.getData(typeof(MsgClass.Ans_GetPlayerWarsInfo)) as MsgClass.Ans_GetPlayerWarsInfo;
        if (data == null)
        {
            return;
        }
        #region VIP时间的变化
        // premium is the VIP expiry in the full wars-info reply, handled the same way as in the
        // change handler.
        if (data.premium - MonoSingleton<TimeSystem>.Instance.GetServerTime() > 0.0001f)
        {
            PlayerVIP.SetActive(true);

            if (_vipClockID >= 0 && MonoSingleton<TimeSystem>.Instance != null)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_vipClockID);
                _vipClockID = -1;
            }
            TimeSystem.AlarmClock clock = new TimeSystem.AlarmClock();
            clock.TickType = TimeSystem.AlarmClock.AlarmTickType.ByEnd;
            clock.AlarmTime = data.premium;
            clock.TimeUpCallback = _vipTimeAlarmCallback;
            clock.RemoveAlarmCallback = _vipTimeRemoveAlarmCallback;
            _vipClockID = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref clock);
        }
        #endregion
        _updateInfoUI();
        _updateDocksUI();
        //返回主界面弹出公告
        if (this.gameObject.activeSelf)
            ShowPopNoticePanel();
    }

    void _receivePlayerShipInfoList(SessionData sd)
    {
        MsgClass.Ans_GetPlayerShipInfo data = sd.getData(typeof(MsgClass.Ans_GetPlayerShipInfo)) as MsgClass.Ans_GetPlayerShipInfo;
        if (data == null)
        {
            return;
        }

        // Each entry is written into p_ships at its own dock index, creating the record if absent,
        // so p_ships must be sized for every dock the server sends. A dock missing from the list
        // keeps its previous data.
        for (int i = 0; i < data.playerShipInfos.Count; ++i)
        {
            MsgClass.PlayerShipInfo shipData = data.playerShipInfos[i];

            if (Wars_Values.p_data.p_ships[shipData.dock] == null)
            {
                Wars_Values.p_data.p_ships[shipData.dock] = new PlayerData.PLAYERSHIP();
            }

            Wars_Values.p_data.p_ships[shipData.dock].shipName = shipData.shipName;
            Wars_Values.p_data.p_ships[shipData.dock].shipClass = shipData.shipClass;

            Wars_Values.p_data.p_ships[shipData.dock].armor.beltArmorF = shipData.beltArmorF;
            Wars_Values.p_data.p_ships[shipData.dock].armor.beltArmorM = shipData.beltArmorM;
            Wars_Values.p_data.p_ships[shipData.dock].armor.beltArmorR = shipData.beltArmorR;

            Wars_Values.p_data.p_ships[shipData.dock].armor.deckArmorF = shipData.deckArmorF;
            Wars_Values.p_data.p_ships[shipData.dock].armor.deckArmorM = shipData.deckArmorM;
            Wars_Values.p_data.p_ships[shipData.dock].armor.deckArmorR = shipData.deckArmorR;

            Wars_Values.p_data.p_ships[shipData.dock].camouflage = shipData.camouflage;

            Wars_Values.p_data.p_ships[shipData.dock].repairTime = shipData.repairTime;
            Wars_Values.p_data.p_ships[shipData.dock].displacement = shipData.displacement;
            // A status above 0 marks the ship as under repair.
            Wars_Values.p_data.p_ships[shipData.dock].repair = (shipData.status > 0) ? true : false;

            // buildDate arrives as a Unix timestamp and is stored as a local yyyy/MM/dd string.
            DateTime dateTime = GamePlayUtility.UnixTimeStampToLocalDateTimeWithOffset(shipData.buildDate);
            Wars_Values.p_data.p_ships[shipData.dock].buildDate = dateTime.Date.ToString("yyyy/MM/dd");

            Wars_Values.p_data.p_ships[shipData.dock].shipInfo = Wars_Values.ShipInfo(shipData.shipClass);

            // New data for the selected dock re-evaluates its coating and battle button
            // immediately.
            if (shipData.dock == Wars_Values.p_data.GetDockSelected())
            {
                _updateShipSettingAndFight();
            }
        }
        _updateDocksUI();
        if (data.playerShipInfos.Count > 0)
        {
            //如果玩家选择了一个船只，则显示玩家选择的船只
            if (Wars_Values.p_data.GetDockSelected() >= 0 && Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass >= 0)
            {
                // The stored selection is kept when it points to a dock with a ship. Otherwise the
                // first owned dock with shipClass >= 0 is chosen: with selection -1 and docks
                // holding classes -1, 5 and 7, dock 1 is selected. If no dock has a ship, the
                // selection is left unchanged.
                SelectShip(Wars_Values.p_data.GetDockSelected());
            }
            //否则显示玩家的第一艘船
            else
            {
                for (int i = 0; i < Wars_Values.p_data.p_dockOwned; i++)
                {
                    if (Wars_Values.p_data.p_ships[i].shipClass >= 0)
                    {
                        Wars_Values.p_data.SetDockSelected(i);
                        SelectShip(i);
                        break;
                    }
                }
            }
        }
        // The flag is set before the appearance request, so later _requestBasicInfoFromServer
        // calls stop re-requesting. The appearance request uses dockID -1 instead of a specific
        // dock, and CoatingPanel.IsOpenFormMainUI and IsReceieve are set before it is sent.
        Wars_Values.p_data.isGotShipInfoFromServer = true;
		MsgClass.Req_GetPlayerAppearanceInfo noparm = new MsgClass.Req_GetPlayerAppearanceInfo();
        noparm.dockID = -1;
        CoatingPanel.IsOpenFormMainUI = true;
        CoatingPanel.IsReceieve = true;

        try
        {
            NetManager.Send(noparm, (CToSEventCode)CToSEventCode.GetPlayerAppearanceInfo);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        //只有滚动条可见的情况下，才需要重置滚动条重心的位置
        if (this.gameObject.activeSelf)
        {
			// Centring waits in WaitScrollRect until the layout has widened the content. It runs
			// only while the panel is active.
			this.StopCoroutine (this.WaitScrollRect());
			this.StartCoroutine (this.WaitScrollRect());
        }
    }

    void _receivePlayerShipInfo(SessionData sd)
    {
        MsgClass.PlayerShipInfo data = sd.getData(typeof(MsgClass.PlayerShipInfo)) as MsgClass.PlayerShipInfo;
        if (data == null)
        {
            return;
        }
        // A single-ship update redraws only that dock's button.
        _updateDocksUI(data.dock);
        _updateShipSettingAndFight();
    }

    void _receivePlayerShipDetail(SessionData sd)
    {
        MsgClass.Ans_GetPlayerShipDetail data = sd.getData(typeof(MsgClass.Ans_GetPlayerShipDetail)) as MsgClass.Ans_GetPlayerShipDetail;
        if (data != null)
        {
            // Details for any dock other than the selected one are ignored. For the selected dock,
            // each gun in the reply is loaded onto the model.
            if (data.dock == Wars_Values.p_data.GetDockSelected())
            {
                _updateDocksUI(data.dock);

                for (int i = 0; i < data.shipGunInfos.Count; ++i)
                {
                    ShowWeaponModel(data.dock, data.shipGunInfos[i].gunNum, data.shipGunInfos[i].setsID);
                }
                _updateShipSettingAndFight();
                _basicShipInfoUI.UpdateShipInfo();
            }
        }
    }

    /// <summary>
    /// 接收服务器发送的玩家进度修改成功的信息
    /// </summary>
    /// <param name="sd"></param>
    void _receivePlayerProgress(SessionData sd)
    {
        MsgClass.Ans_UpdatePlayerProgress data = sd.getData(typeof(MsgClass.Ans_UpdatePlayerProgress)) as MsgClass.Ans_UpdatePlayerProgress;
        // This check must run before p_data.progress is overwritten below. The guide starts only
        // on the step from CREATE_NAME to SELECT_NATION while the player is level 1; a repeated
        // SELECT_NATION reply finds progress already at SELECT_NATION and does not restart it.
        if (Wars_Values.p_data.p_level == 1
            && Wars_Values.p_data.progress == (int)PlayerData.PROGRESS.CREATE_NAME
            && data.progress == (int)PlayerData.PROGRESS.SELECT_NATION)
        {
            UIManager.ins.GetCompByName<LvLimitPanel>("LvLimitPanel").StartGuide();
        }
        switch (data.progress)
        {
            case (int)PlayerData.PROGRESS.CREATE_NAME:  //进度创建完名字时
                GameAnalysticsHandler._ins.SetEventGameProgress(GameAnalysticsHandler.GameProgressEnum.CreateName);
                break;
            case (int)PlayerData.PROGRESS.SELECT_NATION:    //进度选择完国家时
                GameAnalysticsHandler._ins.SetEventGameProgress(GameAnalysticsHandler.GameProgressEnum.SelectNation);
                break;
        }
        // Local progress takes the server value, then the info UI refresh shows the player name
        // once progress is above 0.
        Wars_Values.p_data.progress = data.progress;

        DebugHandler.Log("MainMenuPanel._receivePlayerProgress:" + Wars_Values.p_data.progress);
        _updateInfoUI();
    }

    void _receiveCreateNameError(SessionData sd)
    {
        // During a rename the change panel stays shown. The server error code is read and
        // displayed only for first-time creation, where the name dialog reopens with the error.
        if (UIManager.ins.GetCompByName<ChangeNamePanel>("ChangeNamePanel").gameObject.activeSelf)
        {
            UIManager.ins.GetCompByName<ChangeNamePanel>("ChangeNamePanel").SetVisible(true);
        }
        else
        {
            //解析发过来的错误编号
            MsgClass.ErrorMes data = sd.getData(typeof(MsgClass.ErrorMes)) as MsgClass.ErrorMes;
            if (data == null)
            {
                Debug.LogError("CreateNameError error data is null!!");
            }
            //重新显示创建名字对话框
            ShowCreateNameBox();
            //弹窗显示错误信息
            if (data != null)
                MonoSingleton<ErrorMessage>.Instance.SetErrorMsgByServerCode(data.errorCode);
            MessageBox.GotoNext(MessageBoxType.CreateNameWaiting);
        }
        

    }

    /// <summary>
    /// Per-character validator for the name input: a space (0x20) returns char 0, and any other
    /// character is returned unchanged. The signature matches
    /// UnityEngine.UI.InputField.OnValidateInput, where returning char 0 rejects the typed
    /// character.
    /// </summary>
    char _createNameValidateCallback(string text, int charIndex, char addedChar)
    {
        //判断不能输入的字符
        if (addedChar == 0x20)//空格
            return (char)0;
        return addedChar;
    }
    void _updateInfoUI()
    {
        // Does nothing while inactive; SetVisible(true) calls it again after activation.
        if (!this.gameObject.activeSelf)
            return;
        //金币和银币
        GoldCoinText.text = Wars_Values.p_data.p_moneyG + "";
        // p_moneyG and p_moneyN fill the gold and silver texts.
        SilverCoinText.text = Wars_Values.p_data.p_moneyN + "";
        FuelSystemComp.UpdateEnergyUI();

        //玩家名字
        if (Wars_Values.p_data.progress > 0)
        {
            PlayerNameText.text = Wars_Values.p_data.playerName;
        }
        else
        {
            PlayerNameText.text = string.Empty;
        }

        //玩家ID和玩家等级
        PlayerIDText.text = "ID:" + Wars_Values.p_data.id;
        PlayerLevelText.text = "Lv." + Wars_Values.p_data.p_level;

        // Get button prefab and instantiate a bunch of them inside the viewport
        for (int i = 0; i < Wars_Values.p_data.p_dockOwned; ++i)
        {
			// Creates any missing button for owned docks 0 to p_dockOwned - 1 by cloning the
			// prototype under the same parent with the same scale. ShipButtons therefore needs at
			// least p_dockOwned slots, null ones included. The buy slot is left to _updateDocksUI.
			if (ShipButtons [i] == null) 
			{
				ShipButtons[i] = Instantiate(ShipButtonPrototype).GetComponent<ShipButton>();	
				ShipButtons[i].gameObject.SetActive(true);		
				ShipButtons[i].gameObject.transform.SetParent(ShipButtonPrototype.transform.parent);
				ShipButtons[i].gameObject.transform.localScale = ShipButtonPrototype.transform.localScale;
			}
        }
        _basicShipInfoUI.UpdateShipInfo();
    }
	public void RefreshPlayerNameText()
	{
		// Unlike _updateInfoUI, this sets the name without the progress > 0 check or the active
		// check.
		PlayerNameText.text = Wars_Values.p_data.playerName;
	}
    /// <summary>
    /// Redraws every dock in order: the selection marker, then the selected ship's model once
    /// server data exists, then each owned dock's button and the buy button. It finishes with the
    /// battle button and coating state.
    /// </summary>
    void _updateDocksUI()
    {
        // ** Show ship info such as pic, name, level
        _updateSelectUI();

        //如果是从服务器获取到数据，那么就显示主界面的船只模型
        if (Wars_Values.p_data.isGotDataFromServer)
            ShowTheShipModel(0, 0);

        // Get button prefab and instantiate a bunch of them inside the viewport
        for (int i = 0; i < Wars_Values.p_data.p_dockOwned; ++i)
        {
			if (ShipButtons [i] == null) 
			{
				ShipButtons[i] = Instantiate(ShipButtonPrototype).GetComponent<ShipButton>();	
				ShipButtons[i].gameObject.SetActive(true);		
				ShipButtons[i].gameObject.transform.SetParent(ShipButtonPrototype.transform.parent);
				ShipButtons[i].gameObject.transform.localScale = ShipButtonPrototype.transform.localScale;

			}

            //存在有内容的船坞
            if (Wars_Values.p_data.p_ships[i].shipClass >= 0)
            {
				// A filled dock (shipClass >= 0) shows the class icon, a premium flag from its
				// shipInfo, the ship type, its name, and shipInfo.year as the level number. An
				// empty dock resets its button.
				Texture tex = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Ship, Wars_Values.ShipInfo(Wars_Values.p_data.p_ships[i].shipClass).objectIcon) as Texture;
                bool isPremium = Wars_Values.p_data.p_ships[i].shipInfo.commonType == Wars_ObjectData.CommonType.Premium;
                ShipButtons[i].SetShipPic(tex, isPremium, (int)Wars_Values.p_data.p_ships[i].shipInfo.type);
                ShipButtons[i].SetName(Wars_Values.p_data.p_ships[i].shipName);
                ShipButtons[i].SetLevelNum(Wars_Values.p_data.p_ships[i].shipInfo.year);
            }
            //船坞里还没有内容
            else
            {
                ShipButtons[i].Init();
            }
        }

        //如果有一个空船坞的话，最后一个舰船按钮设置为商店标识
        if (Wars_Values.p_data.p_dockOwned < ShipButtons.Count && Wars_Values.p_data.p_dockOwned >= 0)
        {
            // The slot right after the owned docks becomes the buy button when the list has room
            // for it. With p_dockOwned 3 and five list slots, index 3 is set to buy and index 4 is
            // left as it is; with exactly three slots no buy button is shown.
            if (ShipButtons[Wars_Values.p_data.p_dockOwned] == null)
            {
                ShipButtons[Wars_Values.p_data.p_dockOwned] = Instantiate(ShipButtonPrototype).GetComponent<ShipButton>();
                ShipButtons[Wars_Values.p_data.p_dockOwned].gameObject.SetActive(true);
                ShipButtons[Wars_Values.p_data.p_dockOwned].gameObject.transform.SetParent(ShipButtonPrototype.transform.parent);
                ShipButtons[Wars_Values.p_data.p_dockOwned].gameObject.transform.localScale = ShipButtonPrototype.transform.localScale;
            }
			ShipButtons[Wars_Values.p_data.p_dockOwned].InitBuy ();
        }

        _updateShipSettingAndFight();
    }

    void _updateDocksUI(int dockID)
    {
        _updateSelectUI();

        //如果是从服务器获取到数据，那么就显示主界面的船只模型
        if (Wars_Values.p_data.isGotDataFromServer)
            ShowTheShipModel(0, 0);
        
        // Redraws one dock's button only if it already exists. Unlike the full refresh, this never
        // creates buttons or sets up the buy slot.
        if (ShipButtons[dockID] != null)
        {
            //存在有内容的船坞
            if (Wars_Values.p_data.p_ships[dockID].shipClass >= 0)
            {
				Texture tex = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Ship, Wars_Values.ShipInfo(Wars_Values.p_data.p_ships[dockID].shipClass).objectIcon) as Texture;
                bool isPremium = Wars_Values.p_data.p_ships[dockID].shipInfo.commonType == Wars_ObjectData.CommonType.Premium;
                ShipButtons[dockID].SetShipPic(tex, isPremium, (int)Wars_Values.p_data.p_ships[dockID].shipInfo.type);
                ShipButtons[dockID].SetName(Wars_Values.p_data.p_ships[dockID].shipName);
                ShipButtons[dockID].SetLevelNum(Wars_Values.p_data.p_ships[dockID].shipInfo.year);
            }
            //船坞里还没有内容
            else
            {
                ShipButtons[dockID].Init();
            }
        }
    }

    void _updateSelectUI()
    {
        // The marker only appears after nation selection and while the panel is active.
        if (Wars_Values.p_data.progress < (int)PlayerData.PROGRESS.SELECT_NATION || !this.gameObject.activeSelf)
            return;
        if (Wars_Values.p_data.isGotDataFromServer &&
            Wars_Values.p_data.GetDockSelected() >= 0 &&
            Wars_Values.p_data.GetDockSelected() < ShipButtons.Count)
        {
            //temp solution: note that the index of the UI which indicate the player is selected是包括了查看舰船按钮
            ShipButton button = ShipButtons[(int)Wars_Values.p_data.GetDockSelected()];
            SelectUI.SetActive(true);
            // The marker is re-parented onto the selected button and moved to its origin. As first
            // sibling it is drawn before the button's other children, so it sits behind them. The
            // index counts the buy button too, so selecting that slot moves the marker there.
            SelectUI.transform.SetParent(button.gameObject.transform);
            SelectUI.transform.localPosition = Vector3.zero;
            SelectUI.transform.SetAsFirstSibling();
        }
    }

    void _updateShipSettingAndFight()
    {
		// The coating check runs first, even while the panel is inactive. The battle button
		// changes below only apply when the panel is active.
		ShowOnMainPanelFlashCoating();
        //fight button enable, and show wait time
        if (this.gameObject.activeSelf)
        {
            // No selection, or the buy slot, disables the battle button and greys the PVE text.
            if (Wars_Values.p_data.GetDockSelected() < 0 || Wars_Values.p_data.GetDockSelected() == Wars_Values.p_data.p_dockOwned)
            {
                BattleButtonObj.GetComponent<Button>().interactable = false;
                PVEText.color = GamePlayUtility.GetDisableColor(PVEText.color);
                return;
            }
        }
        if (this.gameObject.activeSelf && Wars_Values.p_data.GetDockSelected() >= 0
            && Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()] != null)
        {
            // Before SELECT_NATION progress the button's interactable state is left unchanged.
            // From then on, an empty dock disables the button and a ship enables it. The ship view
            // camera is restarted with the selected ship's info either way.
            if (Wars_Values.p_data.progress >= (int)PlayerData.PROGRESS.SELECT_NATION)
            {
                if (Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass < 0)
                {
                    BattleButtonObj.GetComponent<Button>().interactable = false;
                    PVEText.color = GamePlayUtility.GetDisableColor(PVEText.color);
                }
                else
                {
                    BattleButtonObj.GetComponent<Button>().interactable = true;
                    PVEText.color = GamePlayUtility.GetNormalColor(PVEText.color);
                }
            }
            // The camera is reached through the MainMenuPanel registered in UIManager rather than
            // through this instance's field.
            UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").ShipViewCamera.SetShipViewRestart(Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipInfo);
       }
    }
    public void ShowFromLookWeapon(Transform camTrans, Vector3 camInitPos, Vector3 camInitAngles, float minFloat, float changeTime)
    {
        // Input is masked while the camera tweens back to the saved position and angles over
        // changeTime. CamChangeOver then lifts the mask and re-enables ship viewing.
        UIMask.ins.SetEnable(true);
        UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", true);
        m_CamTrans = camTrans;
        m_CamInitPos = camInitPos;
        m_CamInitAngles = camInitAngles;
        m_MinFloat = minFloat;
        UITween.ins.MoveToTargetTrans(m_CamTrans, m_CamInitPos, m_CamInitAngles, 100, CamChangeOver,changeTime);
    }
    void CamChangeOver(int changeID)
    {
        UIMask.ins.SetEnable(false);
        ShipViewCamera.SetShipViewEnable(true);

        DebugHandler.Log("启用主界面浏览船只的功能");
    }
    void OnDestroy()
    {
        // Undoes what Awake and Start set up: server listeners, MenuManager registration, button
        // and signal-recover delegates, both alarm clocks and all ship-select handlers.
        RemoveNetworkEvent();
        UnRegistComp();
        RemoveDelegate();
        ClearClock();
        if (_vipClockID >= 0 && MonoSingleton<TimeSystem>.Instance != null)
        {
            MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_vipClockID);
            _vipClockID = -1;
        }

        _onShipSelectHandler = null;
    }

    void _receiveTeamShipChanged()
    {
    }

    void _receiveTeamChanged()
    {
        // The label refresh is skipped while hidden; SetVisible(true) calls SetBattleBtnText on
        // show.
        if (this.gameObject.activeSelf)
        {
            SetBattleBtnText();
        }
    }
    void SetBattleBtnText()
    {
        // Uses the same team rule as OnEnterMission. When another player is memberID 0 with status
        // 1, the label comes from string id 10080 instead of PVEMsg. Both keys are indexed
        // directly, so both must exist in stringsDic.
        bool openSelect = true;
        if (Wars_Values.p_data.teamInfo != null && Wars_Values.p_data.teamInfo.members.Count > 1)
        {
            int status = Wars_Values.p_data.teamInfo.members.Find(t => { return t.memberID == 0; }).status;
            if (Wars_Values.p_data.teamInfo.members.Find(t => { return t.memberID == 0; }).playerID != Wars_Values.p_data.id)
            {
                openSelect = 1 == status ? false : true;
            }
            else
            {
                openSelect = true;
            }
        }

        PVEText.text = openSelect ? Wars_Values.stringsDic[PVEMsg] : Wars_Values.stringsDic[10080];
    }
    #region 高级账户
    void _vipTimeAlarmCallback(double timeleft, object extraArg)
    {
        // Hides the premium badge when the VIP clock goes off.
        PlayerVIP.SetActive(false);
    }

    void _vipTimeRemoveAlarmCallback(int id)
    {
        // The stored id is cleared only for the current VIP clock, so a removal report for an
        // older clock cannot wipe a newer id.
        if (id == _vipClockID)
        {
            _vipClockID = -1;
        }
    }
    #endregion

#region 自动滑动
	/// <summary>
	/// Scrolls so the target's centre lines up with the viewpoint's centre. Both centres are mapped
	/// into the scroll rect's local space, and their offset divided by the scrollable span (content
	/// size minus view size) is the change in normalized position. With content width 1000, view
	/// width 400 and the target 150 units right of centre, dif.x is -150 / 600 = -0.25, so a
	/// normalized x of 0.5 becomes 0.75. Clamping stops items near either end at the edge.
	/// </summary>
	public void CenterOnItem(ScrollRect scrollRect, RectTransform ViewPoint,RectTransform target)
	{
		Vector3 targetPosition = GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(), GetWidgetWorldPoint(target));
		Vector3 viewposition = GetWorldPointInWidget (scrollRect.GetComponent<RectTransform>(), GetWidgetWorldPoint (ViewPoint));
		Vector3 SubstactVector = viewposition - targetPosition;
		SubstactVector.z = 0;
		Vector2 dif = new Vector2 (SubstactVector.x / (scrollRect.content.rect.width - ViewPoint.rect.width), SubstactVector.y / (scrollRect.content.rect.height - ViewPoint.rect.height));
		dif = scrollRect.normalizedPosition - dif;

		dif.x = Mathf.Clamp01(dif.x);
		dif.y = Mathf.Clamp01(dif.y);
		scrollRect.normalizedPosition = dif;
	}
	/// <summary>
	/// Returns the world position of the rect's centre, whatever its pivot. With pivot x 0 and
	/// width 200, the offset is (0.5 - 0) * 200 = 100, which moves from the left edge to the
	/// middle. localPosition is in parent space, so the parent's TransformPoint does the
	/// conversion.
	/// </summary>
	Vector3 GetWidgetWorldPoint(RectTransform target)
	{
		// Pivot position
		Vector3 pivotOffset = new Vector3(
			(0.5f - target.pivot.x) * target.rect.size.x,
			(0.5f - target.pivot.y) * target.rect.size.y,
			0f);
		Vector3 localPosition = target.localPosition + pivotOffset;
		return target.parent.TransformPoint(localPosition);
	}
	Vector3 GetWorldPointInWidget(RectTransform target,Vector3 worldPoint)
	{
		return target.InverseTransformPoint(worldPoint);
	}
	
	/// <summary>
	/// Waits frame by frame until the layout group has widened the content to fit every created
	/// dock button, then centres the selected one. The expected width is button width times count
	/// plus the spacing between buttons: four 200-wide buttons with spacing 10 need 4 * 200 + 3 *
	/// 10 = 830.
	/// </summary>
	IEnumerator WaitScrollRect()
	{
		HorizontalLayoutGroup m_hor = m_ScrollRect.content.GetComponent<HorizontalLayoutGroup> ();
		float sizex = ShipButtonPrototype.GetComponent<RectTransform>().sizeDelta.x;
		int count = 0;
		for (int i = 0; i < ShipButtons.Count; i++) 
		{
			if(ShipButtons[i] != null)
			{
				count++;
			}
		}
		float GridLength = sizex * count +  m_hor.spacing * (count -1); 
		while(m_ScrollRect.content.sizeDelta.x < GridLength)
		{
			yield return null;
		}
		SetSrollRectCenter ();
	}
	void SetSrollRectCenter()
	{
		// Centres the selected dock's button; the selection must be a valid index into
		// ShipButtons.
		int ID = (int)Wars_Values.p_data.GetDockSelected ();
		if(ShipButtons[ID] != null && m_ScrollRect != null)
		{
			CenterOnItem(m_ScrollRect,viewPointTransform,ShipButtons[ID].GetComponent<RectTransform>());
		}
	}
	#endregion
}
