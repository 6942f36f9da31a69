/*
 * Drives the ship menu button. SetShipType sets the main button's label and behaviour: Buying
 * opens the science tree, and Enhance toggles a fan of sub-buttons. Opening the sub-buttons starts
 * staggered rotate tweens and a countdown in Update; when it ends, InvisBlockBtn is shown so a
 * click outside closes the menu. Each sub-button carries its list position through UIContext, and
 * OnShipCtrl maps that position to the ship state, weapon refit, armor or sell action. Selling
 * shows a price dialog and sends Req_SellShip for the selected dock. The success reply and the
 * error reply both move the waiting message box on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using NorneDor;

public class ShipSetting : BaseUIClass
{
    /// <summary>
    /// Decides what the main button does. Unknow, the starting value, makes it do nothing and
    /// leaves its label unchanged.
    /// </summary>
    public enum ShipSettingType
    {
        Unknow = -1,
        Buying = 0,
        Enhance = 1
    }

    public Text ShipSettingBtn;
    //响应玩家点击主按钮事件
    public GameObject m_MainBtn;
    /// <summary>
    /// 子按钮父对象
    /// </summary>
    public GameObject ShipSubBnParent;
    public GameObject InvisBlockBtn;
    public List<GameObject> ShipSubBns;


    /// <summary>
    /// Set when the menu opens, and cleared when it closes, so closing before the countdown ends
    /// keeps the blocker hidden.
    /// </summary>
    private bool _needInvisBlock = false;
    //旋转并显示按键,运动持续时间
    public float MoveTime = 0.3f;
    //两个动作之间的间隔时间
    public float RotateAndShowIntervalTime = 0.1f;
    /// <summary>
    /// Seconds left until the blocker appears; zero means no countdown is running.
    /// </summary>
    private float _moveTimeCounter = 0;

    private ShipSettingType settingsType = ShipSettingType.Unknow;

    /// <summary>
    /// Keys into stringsDic used to build the sell dialog text around the price.
    /// </summary>
    public const int SilverCoinMsg = 1231; //silverCoin
    public const int SellPrice = 2020;//Price
    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            // Each reopening shows the main button with the sub-menu and blocker closed.
            gameObject.SetActive(true);

            //重新显示时,将按钮进行处理
            InitSettingBn();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void Awake()
    {
        AddDelegate();
        AddNetworkEvent();
    }

    /// <summary>
    /// Hides the main button at start, so it stays hidden until SetVisible(true) runs.
    /// </summary>
    void Start()
    {
        InitShow();
    }
    void Update()
    {
        if (_moveTimeCounter > 0)
        {
            _moveTimeCounter -= Time.deltaTime;
            // The small threshold absorbs float error from subtracting deltaTime.
            if (_moveTimeCounter <= 0.0001)
            {
                _moveTimeCounter = 0;
                if (_needInvisBlock)
                {
                    InvisBlockBtn.SetActive(_needInvisBlock);
                    _needInvisBlock = false;
                }
            }
        }
    }

    /// <summary>
    /// 初始化显示
    /// </summary>
    private void InitShow()
    {
        m_MainBtn.SetActive(false);
        ShipSubBnParent.SetActive(false);
    }

    void OnDestroy()
    {
        RemoveDelegate();
        RemoveNetworkEvent();
    }

    public void SetShipType(ShipSettingType type)
    {
        settingsType = type;
        ChangeSettingBtnWord();
    }

    public void ChangeSettingBtnWord()
    {
        // Only the two known types change the label; any other value leaves the current text.
        switch (settingsType)
        {
            case ShipSettingType.Buying:
                ChangeWord(3551);
                break;
            case ShipSettingType.Enhance:
                ChangeWord(3560);
                break;
        }
    }
    void ChangeWord(int index)
    {
        ShipSettingBtn.GetComponent<Text>().text = Wars_Values.stringsDic[index];
    }

    #region bnstate
    private void InitSettingBn()
    {
        m_MainBtn.SetActive(true);
        InvisBlockBtn.SetActive(false);
        _needInvisBlock = false;
        ShipSubBnParent.SetActive(false);
    }
    #endregion

    #region SellShip
    void AddNetworkEvent()
    {
        // The same handler body is registered for success and for error, so the waiting box is
        // moved on either way.
        EventClass.AddListener(SToCEventCode.Res_SellShip, _receiveSellShipSuccess);
        EventClass.AddErrorListener(SToCEventCode.Res_SellShip, _receiveSellShipError);
    }
    void RemoveNetworkEvent()
    {
        EventClass.RemoveListener(SToCEventCode.Res_SellShip, _receiveSellShipSuccess);
        EventClass.RemoveErrorListener(SToCEventCode.Res_SellShip, _receiveSellShipError);
    }

    void _requestSellShip()
    {
        try
        {
            MsgClass.Req_SellShip requestData = new MsgClass.Req_SellShip();
            // The request names only the dock; the server works out which ship and price from it.
            requestData.dockID = Wars_Values.p_data.GetDockSelected();
            NetManager.Send(requestData, CToSEventCode.Req_SellShip);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    void _receiveSellShipSuccess(SessionData sd)
    {
        MessageBox.GotoNext(MessageBoxType.SellShipWaiting);
    }
    void _receiveSellShipError(SessionData sd)
    {
        MessageBox.GotoNext(MessageBoxType.SellShipWaiting);
    }

    #endregion

    #region 对按钮添加CODE
    /// <summary>
    /// 添加code delegate 
    /// </summary>
    void AddDelegate()
    {
        // The main button handler is added with +=, so AddDelegate must run only once per instance
        // to avoid duplicate calls.
        UGUIListener.Get(m_MainBtn).onClick += OnClickMainBtn;
        for (int i = 0; i < ShipSubBns.Count; i++)
        {
            UGUIListener.Get(ShipSubBns[i]).onClick += OnShipCtrl;

            // Each sub-button stores its list position, which OnShipCtrl reads back. The order of
            // ShipSubBns therefore fixes which action each button runs.
            UIContext.Attach(ShipSubBns[i], i);
        }
        // Clicking the transparent blocker closes the sub-menu.
        UGUIListener.Get(InvisBlockBtn).onClick = _clickInvisBtn;
    }
    /// <summary>
    /// 移除code delegate 
    /// </summary>
    void RemoveDelegate()
    {
        UGUIListener.Get(m_MainBtn).onClick -= OnClickMainBtn;
        for (int i = 0; i < ShipSubBns.Count; i++)
        {
            UGUIListener.Get(ShipSubBns[i]).onClick -= OnShipCtrl;

            UIContext.Dettach(ShipSubBns[i]);
        }
        UGUIListener.Get(InvisBlockBtn).onClick = null;
    }

    void OnShipCtrl(GameObject ob)
    {
        int index = UIContext.Get<int>(ob);
        // 0 shows ship state, 1 refits weapons, 2 opens armor, 4 sells; index 3 does nothing.
        switch (index)
        {
            case 0:
                ShowShipStatePanel();//除了商店状态,其他情况显示舰船状态
                break;
            case 1:
                Debug.Log("ShowRefitWeaponPanel");
                ShowRefitWeaponPanel();
                break;
            case 2:
                MessageBoxPanzerShip();
                break;
            case 3:
                break;
            case 4:
                MessageBoxSell();
                Debug.Log("出售");
                break;
        }
    }

    void _clickInvisBtn(GameObject ob)
    {
        _processBtnAnimation(false);
    }
    #endregion

    #region 后续操作实现
    void ShowShipStatePanel()
    {
        UIManager.ins.SetUIVisible<ShipStatePanel>("ShipStatePanel", true);
    }
    void ShowRefitWeaponPanel()
    {
        // Stops here when the player's level is below the weapon limit; only then is the weapon
        // panel opened.
        if (!LvLimitPanel.IsLevelEnough(WarsLvLimitType.Weapon))
        {
            return;
        }

        UIManager.ins.SetUIVisible<LookWeaponPanel>("LookWeaponPanel", true);
    }


    void OnClickMainBtn(GameObject obj)
    {
        switch (settingsType)
        {
            case ShipSettingType.Buying:
                print("买船");
                // Buying closes any open sub-menu before switching to the science tree.
                ShipSubBnParent.SetActive(false);
                UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").ShowScienceTree();
                break;
            case ShipSettingType.Enhance:
                print("战舰改装 科技树");
                // Enhance toggles the menu by the sub-buttons' current active state.
                _processBtnAnimation(!ShipSubBnParent.activeSelf);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 处理舰船菜单的旋转和显示动画
    /// </summary>
    /// <param name="isOpen"></param>
    void _processBtnAnimation(bool isOpen)
    {
        if (isOpen)
        {
            ShipSubBnParent.SetActive(true);
            RectTransform rtf;
            Vector3 fromVector = new Vector3(90, 0, 0);
            Vector3 toVector = new Vector3(0, 0, 0);
            for (int i = 0; i < ShipSubBns.Count; i++)
            {

                rtf = ShipSubBns[i].gameObject.GetComponent<RectTransform>();
                // Every button starts turned 90° on X and rotates flat. Its start is
                // RotateAndShowIntervalTime × i, so with an interval of 0.1 the buttons start at
                // 0, 0.1, 0.2 and so on.
                UITween.ins.TweenRotate(rtf, fromVector, toVector, RotateAndShowIntervalTime, RotateAndShowIntervalTime * i);
            }


            _needInvisBlock = true;
            // With 5 buttons and an interval of 0.1, the blocker appears after 0.5 seconds.
            _moveTimeCounter = RotateAndShowIntervalTime * (ShipSubBns.Count);//最后一个动画开始时,需处理计时
        }
        else
        {
            // Closing hides the buttons and the blocker at once and cancels any pending blocker
            // from a running countdown.
            ShipSubBnParent.SetActive(false);
            _needInvisBlock = false;
            InvisBlockBtn.SetActive(false);
        }
    }

    /// <summary>
    /// 出售弹窗
    /// </summary>
    void MessageBoxSell()
    {
        int curShipClass = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass;
        int shipSell = Wars_Values.ShipInfo(curShipClass).sell;
        // Adds the front, middle and rear belt armor values of the selected ship.
        int beltArmorSum = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.beltArmorF +
            Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.beltArmorM +
            Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.beltArmorR;
        int deckArmorSum = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.deckArmorF +
            Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.deckArmorM +
            Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.deckArmorR;
        // The price is the class's base sell value plus per-point armor rates. Base 1000, belt sum
        // 6 at rate 50 and deck sum 4 at rate 20 give 1000 + 300 + 80 = 1380.
        shipSell += Wars_Values.ShipInfo(curShipClass).shipData[0].armorSellBelt * beltArmorSum;
        shipSell += Wars_Values.ShipInfo(curShipClass).shipData[0].armorSellDeck * deckArmorSum;
        // The dialog has a cancel button; only OK calls OnSendSellRequest.
        MessageBox.Show(new MessageBoxInfo()
        {
            titleStrId = 3558, contentStr = Wars_Values.stringsDic[SellPrice] + shipSell + Wars_Values.stringsDic[SilverCoinMsg]
            + "\n" + Wars_Values.stringsDic[3559], isShowCancel = true, okDelegate = OnSendSellRequest
        });
    }
    /// <summary>
    /// Sends the sale and then shows the SellShipWaiting box, which the sell replies move on.
    /// </summary>
    bool OnSendSellRequest()
    {
        _requestSellShip();
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.SellShipWaiting);
        return true;
    }


    int GetShipCoin()
    {
        int curShipIndex = Wars_Values.p_data.GetDockSelected();
        PlayerData.PLAYERSHIP curSelectedShipInfo = Wars_Values.p_data.p_ships[curShipIndex];
        Wars_ObjectData p_ShipInfo = Wars_Values.ShipInfo(curSelectedShipInfo.shipClass);
        int ShipSell = p_ShipInfo.shipData[0].sell;
        return ShipSell;
    }
    /// <summary>
    /// 装甲弹窗
    /// </summary>
    void MessageBoxPanzerShip()
    {
        // Stops here when the player's level is below the armor limit; only then is the armor
        // panel opened.
        if (!LvLimitPanel.IsLevelEnough(WarsLvLimitType.Armor))
        {
            return;
        }
        UIManager.ins.SetUIVisible<ArmorPanel>("ArmorPanel", true);
    }
    #endregion
}
