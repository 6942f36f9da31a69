/*
 * Shows one ship class's stats and lets the player either unlock that class with gold or silver
 * or, once it is unlocked, buy a ship of it into an empty dock. SetData stores the class, and
 * SetVisible(true) then runs Init, which loads the ship's info, shows either the unlock or the buy
 * button and fills the stat and currency labels. The unlock and buy windows write the remaining
 * balance into text labels, and their confirm handlers parse those labels back to refuse a
 * negative balance before sending a request through NetManager and opening a waiting box. Server
 * replies arrive through EventClass listeners, which are registered in Start and removed in
 * OnDestroy. These replies refresh the currency labels, close the open window and advance the
 * waiting box. m_UnLockType carries the chosen currency from the selection clicks to the confirm
 * handler and into the request.
 */
using System;
using NorneDor;
using UnityEngine;
using UnityEngine.UI;

public class ShipUnlockPanel:BaseUIClass
{
    public GameObject m_ReturnBtn; //返回按钮  

    public Text m_GoldValue; //金币数  
    public Text m_SilverValue; //银币数  
    public Text m_ShipClassName; //船种类名 
    /// <summary>
    /// InitShow writes entries 0 through 9 for a released ship, so the array needs at least ten
    /// labels; for a NotReleased ship every entry is set to "???".
    /// </summary>
    public Text[] m_ShipPropertyList;

    public GameObject m_UnlockBtn; //解锁按钮  
    public GameObject m_BuyBtn; //购买按钮  

    public GameObject m_BuyWinObj;
    public Text m_BuyWinTitle;
    public Text m_BuyWinNowHave;
    public Text m_BuyWinPrice;
    public Text m_BuyWinSurplus;
    public GameObject m_BuyWinCancel;
    public GameObject m_BuyWinClose;
    public GameObject m_BuyWinBuyBtn;

    public GameObject m_UnlockWinObj;
    public Text m_UnlockWinTitle;
    public RectTransform m_UnlockGoldTrans;
    public GameObject m_UnlockSilverObj;
    public GameObject m_UnlockSilverTips;
    public Text m_UnlockWinPriceG;
    public Text m_UnlockWinSurplusG;
    public GameObject m_UnlockWinPriceNYuanLineObj;
    public Text m_UnlockWinPriceNYuanText;
    public Text m_UnlockWinPriceNYuanValue;
    public GameObject m_UnlockWinPriceNNowObj;
    public Text m_UnlockWinPriceNNowText;
    public Text m_UnlockWinPriceNNowValue;
    public Text m_UnlockWinSurplusN;
    public GameObject m_UnlockWinClose;
    public GameObject m_UnlockWinConfirmBtn;
    public RectTransform m_UnlockWinClickBkG;
    public RectTransform m_UnlockWinClickBkN;
    public RectTransform m_UnlockSelectBkTrans;
    public GameObject m_UnlockBtn_Gray;

    public Text m_Prompt;
    /// <summary>
    /// Set by InitData from m_ShipClass; the unlock and buy handlers read it, so they depend on
    /// Init having run after the last SetData.
    /// </summary>
    private Wars_ObjectData shipInfo;

    /// <summary>
    /// Set to 1 whenever the unlock window opens with a price, then switched by the gold and silver
    /// background clicks; it picks which surplus label the confirm handler checks and is sent as
    /// the request's moneyType.
    /// </summary>
    private int m_UnLockType; //解锁类型(1:金币 2:银币)  

    /// <summary>
    /// Set by SetIsTutorialGuide and consumed by the next buy click, which then names the ship at
    /// random instead of asking for a name and clears the flag.
    /// </summary>
    private bool m_IsTutorialGuide;

    private float m_SelectBkLeftPosX = 204.5f;
    private float m_SelectBkRightPosX = 204.5f;

    public const int BuyNewShipMsg = 2009; //购买新船消耗金币数详情  

    /// <summary>
    /// Of these ids, ConfirmBuyShip and SendBuyShip pass NameIsEmptyMsg and IllegalNameMsg to
    /// ErrorMessage.SetErrorMsg.
    /// </summary>
    public const int NameIsEmptyMsg = 2130; //命名为空  

    public const int UseGoldMsg = 2147; //优先消耗金币  
    public const int UseSilverMsg = 2148; //优先消耗银币  
    public const int UseSilverBuyMsg = 2149; //从银币购买  
    public const int CurGoldMsg = 2150; //当前总金币数  
    public const int CurSilverMsg = 2151; //当前总银币数  
    public const int CostMsg = 2152; //消耗数  
    public const int SurplusMsg = 2153; //剩余数  
    public const int UnlockMsg = 2154; //解锁  
    public const int BuyMsg = 2155;

    public const int IllegalNameMsg = 2158; //存在非法命名  
    public const int ShipUnlockMsg = 2171;
    public const int ShipBuyMsg = 2172;
    public const int UnlockedMsg = 2173; //解锁完毕  

    public const int LockedMsg = 2174;
    public const int LowerLevelTipMsg = 2175;
    /// <summary>
    /// The white and gray colors tint the base-year silver price row: gray when a year surcharge
    /// replaces it, white when it is the price actually charged.
    /// </summary>
    private Color MWhiteColor = new Color(1f, 1f, 1f, 1f);
    private Color MGrayColor = new Color(0.3765f, 0.3608f, 0.3608f, 1f);

    private float MCenterPosX = 184.98f;
    private float MLeftPosX = -5.3f;
    /// <summary>
    /// Starts at -1 and is used as the key into the ship dictionaries, so SetData must be called
    /// before the panel is shown.
    /// </summary>
    private int m_ShipClass = -1;
    public int Get_m_ShipClass
    {
        get { return m_ShipClass; }
    }
    /// <summary>
    /// Handlers are wired in Start and stay until OnDestroy, so they remain attached while the
    /// panel is hidden; the server listeners check activeSelf for that reason.
    /// </summary>
    void Start()
    {
        AddDelegate();
    }

    void AddDelegate()
    {
        // The return button uses the no-sound callback because OnClickReturnBtn plays its own
        // click sound.
        UGUIListener.Get(m_ReturnBtn).onClickNoSound = OnClickReturnBtn;
        UGUIListener.Get(m_UnlockBtn).onClick = OnClickUnlockBtn;
        UGUIListener.Get(m_BuyBtn).onClick = OnClickBuyBtn;
        UGUIListener.Get(m_UnlockWinClose).onClick = OnClickUnlockWinClose;
        UGUIListener.Get(m_UnlockWinConfirmBtn).onClick = OnClickUnlockWinConfirmBtn;
        UGUIListener.Get(m_UnlockWinClickBkG.gameObject).onClick = OnClickUnlockWinClickBkG;
        UGUIListener.Get(m_UnlockWinClickBkN.gameObject).onClick = OnClickUnlockWinClickBkN;
        UGUIListener.Get(m_BuyWinCancel).onClick = OnClickBuyWinCancel;
        // The close button and the cancel button of the buy window share one handler.
        UGUIListener.Get(m_BuyWinClose).onClick = OnClickBuyWinCancel;
        UGUIListener.Get(m_BuyWinBuyBtn).onClick = OnClickBuyWinBuyBtn;

        EventClass.AddListener(SToCEventCode.PlayerWarsInfoChg, _receivePlayerWarsInfoChg);
        EventClass.AddListener(SToCEventCode.UnLockNewShip, _receiveUnLockNewShip);
        EventClass.AddListener(SToCEventCode.BuyNewShip, _receiveBuyNewShip);
    }

    void RemoveDelegate()
    {
        UGUIListener.Get(m_ReturnBtn).onClickNoSound = null;
        UGUIListener.Get(m_UnlockBtn).onClick = null;
        UGUIListener.Get(m_BuyBtn).onClick = null;
        UGUIListener.Get(m_UnlockWinClose).onClick = null;
        UGUIListener.Get(m_UnlockWinConfirmBtn).onClick = null;
        UGUIListener.Get(m_UnlockWinClickBkG.gameObject).onClick = null;
        UGUIListener.Get(m_UnlockWinClickBkN.gameObject).onClick = null;
        UGUIListener.Get(m_BuyWinCancel).onClick = null;
        UGUIListener.Get(m_BuyWinClose).onClick = null;
        UGUIListener.Get(m_BuyWinBuyBtn).onClick = null;

        // Each removal passes the same method as its AddListener call, so the listeners registered
        // in AddDelegate are the ones taken off.
        EventClass.RemoveListener(SToCEventCode.PlayerWarsInfoChg, _receivePlayerWarsInfoChg);
        EventClass.RemoveListener(SToCEventCode.UnLockNewShip, _receiveUnLockNewShip);
        EventClass.RemoveListener(SToCEventCode.BuyNewShip, _receiveBuyNewShip);
    }

    void OnDestroy()
    {
        RemoveDelegate();
    }

    public void SetData(int shipClass)
    {
        // Only stores the class; nothing on screen changes until SetVisible(true) or
        // SetVisibleForShipView runs.
        m_ShipClass = shipClass;
    }

    //设置面板是否显示
    public override void SetVisible(bool isVisible)
    {
        // Every show reruns Init, so the currency labels and the unlock/buy button state reflect
        // current player data; hiding does not close an open sub-window.
        if (isVisible)
        {
            gameObject.SetActive(true);
            Init();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void Init()
    {
        // InitData must come first because InitBtns and InitShow read shipInfo or the class it
        // loads.
        InitData();
        InitBtns();
        InitShow();        
    }

    void InitData()
    {
        shipInfo = Wars_Values.ShipInfo(m_ShipClass);
        // Also restarts the main menu's ship view camera on this ship.
        UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").ShipViewCamera.SetShipViewRestart(shipInfo);
    }

    void InitBtns()
    {
        // Exactly one of the two buttons is shown: an unlocked class (a key in UnLockTechDic) gets
        // the buy button, any other class gets the unlock button.
        m_UnlockBtn.SetActive(!Wars_Values.p_data.UnLockTechDic.ContainsKey(m_ShipClass));
        m_BuyBtn.SetActive(Wars_Values.p_data.UnLockTechDic.ContainsKey(m_ShipClass));
    }

    void InitShow()
    {
        m_GoldValue.text = Wars_Values.p_data.p_moneyG.ToString();
        m_SilverValue.text = Wars_Values.p_data.p_moneyN.ToString();
        m_ShipClassName.text = Wars_Values.typesShipNameDic[m_ShipClass];
        if (shipInfo.commonType == Wars_ObjectData.CommonType.NotReleased)
        {
            for (int i = 0; i < m_ShipPropertyList.Length; i++)
            {
                m_ShipPropertyList[i].text = "???";
            }
        }
        else
        {
            // Gun-based stats come from the level-0 default guns: entry 0 is the best damage of
            // type 0, entry 2 the best of types 1, 4 and 5, entry 3 type 3, and entries 8 and 9
            // the longest ranges of types 0 and 1/4/5 with a unit suffix.
            GetMaxPropertyText(m_ShipPropertyList[0], new int[] { 0 }, string.Empty, true);
            m_ShipPropertyList[1].text = shipInfo.maxHp.ToString();
            GetMaxPropertyText(m_ShipPropertyList[2], new int[] { 1, 4, 5 }, string.Empty, true);
            GetMaxPropertyText(m_ShipPropertyList[3], new int[] { 3 }, string.Empty, true);
            m_ShipPropertyList[4].text = shipInfo.expectSpeed.ToString();
            m_ShipPropertyList[5].text = shipInfo.shipData[0].maxDisplace.ToString() + Wars_Values.stringsDic[127];
            m_ShipPropertyList[6].text = shipInfo.sightRange.ToString() + Wars_Values.stringsDic[128];
            m_ShipPropertyList[7].text = shipInfo.shipData[0].maxturnAngle.ToString();
            GetMaxPropertyText(m_ShipPropertyList[8], new int[] { 0 }, Wars_Values.stringsDic[128], false);
            GetMaxPropertyText(m_ShipPropertyList[9], new int[] { 1, 4, 5 }, Wars_Values.stringsDic[128], false);
        }

        UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").ShowTheShipModelByID(m_ShipClass, -1);
    }

    /// <summary>
    /// If no mounted gun matches any listed type, the label shows stringsDic[509] instead of a
    /// number, so a missing weapon is not shown as 0.
    /// </summary>
    void GetMaxPropertyText(Text propertyText, int[] gunType, string unitName, bool isDamage = true)
    {
        bool hasType = false ;
        float value = GetMaxProperty(ref hasType, gunType, isDamage);
        propertyText.text = hasType ? value.ToString() + unitName : Wars_Values.stringsDic[509];
    }

    /// <summary>
    /// Scans the level-0 default mounts, skipping empty slots (-1) and ids that GunInfo returns
    /// null for, and keeps the highest damage or range among guns whose type is listed. Example:
    /// mounts with a type 1 gun of damage 30 and a type 4 gun of damage 45, gunType {1,4,5},
    /// isDamage true: the flag becomes true and 45 is returned. The maximum starts at 0, so values
    /// at or below 0 never replace it.
    /// </summary>
    float GetMaxProperty( ref bool isHasThisProperty , int[] gunType, bool isDamage)
    {
        isHasThisProperty = false;
        float maxProperty = 0;
        for (int i = 0; i < shipInfo.shipData[0].defaultGunMounted.Length; i++) //0为默认船等级  
        {
            if (shipInfo.shipData[0].defaultGunMounted[i] != -1 && Wars_Values.GunInfo(shipInfo.shipData[0].defaultGunMounted[i]) != null)
            {
                for (int j = 0; j < gunType.Length; j++)
                {
                    if (Wars_Values.GunInfo(shipInfo.shipData[0].defaultGunMounted[i]).gunType == gunType[j])
                    {
                        isHasThisProperty = true;
                        var property = isDamage ? Wars_Values.GunInfo(shipInfo.shipData[0].defaultGunMounted[i]).damage : Wars_Values.GunInfo(shipInfo.shipData[0].defaultGunMounted[i]).Range;
                        if (property >maxProperty)
                        {
                            maxProperty = property;
                        }
                    }
                }
            }
        }
        return maxProperty;
    }

    void OnClickReturnBtn(GameObject obj)
    {
        // Hides this panel, returns to the tech tree and resets the main-menu ship model before
        // playing the click sound that the no-sound callback leaves out.
        SetVisible(false);
        UIManager.ins.GetCompByName<TechTreePanel>("TechTreePanel").ShowFromUnlockPanel();
        UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").ShowTheShipModel(0, 0);
        SourceManager._instance.Play2DSound("Click2"); //播放点击音效  

    }

    void OnClickUnlockBtn(GameObject obj)
    {

        // Destroyers and battleships are level-gated; if LvLimitPanel.IsLevelEnough returns false,
        // the handler returns with no unlock window opened.
        if (Wars_Values.ShipInfo(m_ShipClass).type ==  HULLClASSIFICATION.DD)
        {  
            if (!LvLimitPanel.IsLevelEnough(WarsLvLimitType.Destroyer))
            {
                return;
            }
        }
        if (Wars_Values.ShipInfo(m_ShipClass).type == HULLClASSIFICATION.BB)
        {  
            if (!LvLimitPanel.IsLevelEnough(WarsLvLimitType.Battleship))
            {
                return;
            }
        }

        m_UnlockBtn.SetActive(false);
        m_UnlockWinObj.SetActive(true);
        m_UnlockSilverTips.SetActive(false);
        m_UnlockWinTitle.text = Wars_Values.typesShipNameDic[m_ShipClass];
        // NotReleased, ActGetted and Premium classes cannot be unlocked with currency: layout 1
        // hides both price blocks and the confirm button, shows the gray button, and the prompt
        // shows the class's typesShipPathDic text.
        if (shipInfo.commonType == Wars_ObjectData.CommonType.NotReleased||shipInfo.commonType== Wars_ObjectData.CommonType.ActGetted|| shipInfo.commonType == Wars_ObjectData.CommonType.Premium)
        {
            InitSecondUnLockPanel(1);
            m_Prompt.text = Wars_Values.typesShipPathDic[m_ShipClass];
        }
        else if (shipInfo.commonType == Wars_ObjectData.CommonType.TempGoldOnly)
        {
            // TempGoldOnly offers gold only: the silver block is hidden after the layout call, the
            // silver tips are shown, and the selection is forced to gold.
            InitSecondUnLockPanel(0);
            m_UnlockSilverTips.SetActive(true);
            m_UnLockType = 1;
            m_UnlockGoldTrans.gameObject.SetActive(true);
            m_UnlockGoldTrans.anchoredPosition = new Vector2(MLeftPosX, m_UnlockGoldTrans.anchoredPosition.y);
            m_UnlockSilverObj.SetActive(false);
            // The selection background is moved under the gold block, normalized, then aligned on
            // x to the gold click area, the same steps OnClickUnlockWinClickBkG takes.
            m_UnlockSelectBkTrans.SetParent(m_UnlockGoldTrans.transform);
            Singleton<CommonFunc>.Instance.NormalizeTrans(m_UnlockSelectBkTrans);
            m_UnlockSelectBkTrans.anchoredPosition = new Vector2(m_UnlockWinClickBkG.anchoredPosition.x, m_UnlockSelectBkTrans.anchoredPosition.y);
            m_UnlockSelectBkTrans.gameObject.SetActive(true);
            m_UnlockWinPriceG.text = shipInfo.unlockCostGold.ToString();
            // The surplus may be negative; it is kept as plain integer text because the confirm
            // handler parses it to refuse the unlock.
            m_UnlockWinSurplusG.text = (Wars_Values.p_data.p_moneyG - shipInfo.unlockCostGold).ToString();
        }
        else
        {
            InitSecondUnLockPanel(0);
            //查表取银币年代差修正系数  
            int yearDiff = shipInfo.year - (1900 + Wars_Values.p_data.p_nationData[shipInfo.nationID].nationLevel);
            float Extra = 0f;
            if (yearDiff > 0)
            {
                var cvsShipNationRank =
                    Singleton<CfgMgr>.Instance.GetFromUniqueDic<GlobalSettingCfg>(CfgType.GlobalSetting, 1);
                // The rate text is parsed with the invariant culture, so a decimal point reads the
                // same on every device locale.
                float rate = System.Convert.ToSingle(cvsShipNationRank.Value, System.Globalization.CultureInfo.InvariantCulture);
                Extra = yearDiff * rate;
            }

            m_UnLockType = 1;
            m_UnlockGoldTrans.gameObject.SetActive(true);
            m_UnlockGoldTrans.anchoredPosition = new Vector2(MLeftPosX, m_UnlockGoldTrans.anchoredPosition.y);
            m_UnlockSilverObj.SetActive(true);
            m_UnlockSelectBkTrans.SetParent(m_UnlockGoldTrans.transform);
            Singleton<CommonFunc>.Instance.NormalizeTrans(m_UnlockSelectBkTrans);
            m_UnlockSelectBkTrans.anchoredPosition = new Vector2(m_UnlockWinClickBkG.anchoredPosition.x, m_UnlockSelectBkTrans.anchoredPosition.y);
            m_UnlockSelectBkTrans.gameObject.SetActive(true);


            m_UnlockWinPriceG.text = shipInfo.unlockCostGold.ToString();
            m_UnlockWinSurplusG.text = (Wars_Values.p_data.p_moneyG - shipInfo.unlockCostGold).ToString();

            // Example: unlockCostSilver 1000 with Extra 0.5 gives 1500. The cast truncates, and
            // when yearDiff is 0 or less Extra stays 0, so the price never drops below the base.
            int actualUnlockCostSilver = (int)(shipInfo.unlockCostSilver * (1 + Extra));
            if (yearDiff > 0 )
            {
                // With a surcharge, the base year and price are shown in gray beside their line
                // object, and a second row shows the nation's current year (year minus yearDiff,
                // i.e. 1900 plus nation level) with the surcharged price.
                m_UnlockWinPriceNYuanLineObj.SetActive(true);
                m_UnlockWinPriceNYuanText.text = shipInfo.year.ToString() + Wars_Values.stringsDic[134];
                m_UnlockWinPriceNYuanValue.text = shipInfo.unlockCostSilver.ToString();
                m_UnlockWinPriceNYuanText.color = MGrayColor;
                m_UnlockWinPriceNYuanValue.color = MGrayColor;
                m_UnlockWinPriceNNowObj.SetActive(true);
                m_UnlockWinPriceNNowText.text = (shipInfo.year -yearDiff).ToString() + Wars_Values.stringsDic[134];
                m_UnlockWinPriceNNowValue.text = actualUnlockCostSilver.ToString();
            }
            else
            {
                m_UnlockWinPriceNYuanLineObj.SetActive(false);
                m_UnlockWinPriceNYuanText.text = shipInfo.year.ToString() + Wars_Values.stringsDic[134];
                // Without a surcharge, actualUnlockCostSilver equals the base price, so one white
                // row is enough and the second row is hidden.
                m_UnlockWinPriceNYuanValue.text = actualUnlockCostSilver.ToString();
                m_UnlockWinPriceNYuanText.color = MWhiteColor;
                m_UnlockWinPriceNYuanValue.color = MWhiteColor;
                m_UnlockWinPriceNNowObj.SetActive(false);
            }
            // The silver surplus uses the surcharged cost, so the confirm check refuses a silver
            // unlock the player cannot afford after the surcharge.
            m_UnlockWinSurplusN.text = (Wars_Values.p_data.p_moneyN - actualUnlockCostSilver).ToString();
        }
    }
    void OnClickBuyBtn(GameObject obj)
    {
        // The buy price is paid in silver: the window shows current silver, shipInfo.cost and the
        // difference, which OnClickBuyWinBuyBtn parses back.
        m_BuyBtn.SetActive(false);
        m_BuyWinObj.SetActive(true);
        m_BuyWinTitle.text = Wars_Values.typesShipNameDic[m_ShipClass];
        m_BuyWinNowHave.text = Wars_Values.p_data.p_moneyN.ToString();
        m_BuyWinPrice.text = shipInfo.cost.ToString();
        m_BuyWinSurplus.text = (Wars_Values.p_data.p_moneyN - shipInfo.cost).ToString();
    }

    /// <summary>
    /// Type 0 is the currency layout and type 1 the no-currency layout; any other value changes
    /// nothing. Callers adjust the result afterwards, e.g. TempGoldOnly hides the silver block
    /// again.
    /// </summary>
    void InitSecondUnLockPanel(int type)
    {
        /* 金币解锁 */
        if (type == 0)
        {
            m_UnlockBtn_Gray.SetActive(false);
            m_Prompt.gameObject.SetActive(false);
            m_UnlockGoldTrans.gameObject.SetActive(true);
            m_UnlockSilverObj.SetActive(true);
            m_UnlockWinConfirmBtn.SetActive(true);
        }
        /* 套装解锁 */
        else if (type == 1)
        {
            m_UnlockBtn_Gray.SetActive(true);
            m_Prompt.gameObject.SetActive(true);
            m_UnlockGoldTrans.gameObject.SetActive(false);
            m_UnlockSilverObj.SetActive(false);
            m_UnlockWinConfirmBtn.SetActive(false);
            m_UnlockSilverTips.SetActive(false);
            m_UnlockSelectBkTrans.gameObject.SetActive(false);
        }
    }

    void OnClickUnlockWinClose(GameObject obj)
    {
        m_UnlockWinObj.SetActive(false);
        // Restores the unlock button that was hidden when the window opened.
        m_UnlockBtn.SetActive(true);
    }

    void OnClickUnlockWinConfirmBtn(GameObject obj)
    {
        if (m_UnLockType == 1)
        {
            // The surplus labels hold integer text from ToString, which int.Parse reads back; only
            // the label for the selected currency is checked.
            if (int.Parse(m_UnlockWinSurplusG.text) < 0)
            {
                string msgStr = Wars_Values.stringsDic[711];
                Singleton<CommonFunc>.Instance.ShowMsgBox(msgStr);
                return;
            }
        }
        else if (m_UnLockType == 2)
        {
            if (int.Parse(m_UnlockWinSurplusN.text) < 0)
            {
                string msgStr = Wars_Values.stringsDic[107];
                Singleton<CommonFunc>.Instance.ShowMsgBox(msgStr);
                return;
            }
        }
        DebugHandler.Log("解锁类型:" + m_UnLockType + (m_UnLockType == 1 ? "金币解锁" : "银币解锁"));
        // The waiting box opened here is advanced by _receiveUnLockNewShip through
        // MessageBox.GotoNext.
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.UnLockClassType); //解锁船等级后开启消息接收框，直到服务器回应再关闭  

        MsgClass.Req_UnLockClassType req = new MsgClass.Req_UnLockClassType();
        req.targetClass = m_ShipClass;
        req.moneyType = m_UnLockType;
        // Only progress 5 sets req.progress to 6; for any other progress the field is sent unset.
        if (Wars_Values.p_data.progress == 5)
        {
            req.progress = 6;
        }

        NetManager.Send(req, CToSEventCode.UnLockClassType, null);
    }
    void OnClickUnlockWinClickBkG(GameObject obj)
    {
        // Selecting gold moves the highlight under the gold block and aligns it with the gold
        // click area; OnClickUnlockWinClickBkN does the same for silver with type 2.
        m_UnLockType = 1;
        m_UnlockSelectBkTrans.SetParent(m_UnlockGoldTrans.transform);
        Singleton<CommonFunc>.Instance.NormalizeTrans(m_UnlockSelectBkTrans);
        m_UnlockSelectBkTrans.anchoredPosition = new Vector2(m_UnlockWinClickBkG.anchoredPosition.x, m_UnlockSelectBkTrans.anchoredPosition.y);
    }

    void OnClickUnlockWinClickBkN(GameObject obj)
    {
        m_UnLockType = 2;
        m_UnlockSelectBkTrans.SetParent(m_UnlockSilverObj.transform);
        Singleton<CommonFunc>.Instance.NormalizeTrans(m_UnlockSelectBkTrans);
        m_UnlockSelectBkTrans.anchoredPosition = new Vector2(m_UnlockWinClickBkN.anchoredPosition.x, m_UnlockSelectBkTrans.anchoredPosition.y);
    }

    void OnClickBuyWinCancel(GameObject obj)
    {
        m_BuyWinObj.SetActive(false);
        m_BuyBtn.SetActive(true);
    }

    public void SetIsTutorialGuide()
    {
        m_IsTutorialGuide = true;
    }

    void OnClickBuyWinBuyBtn(GameObject obj)
    {
        // The silver check reads the surplus text written by OnClickBuyBtn, so the buy window must
        // have been opened first.
        if (int.Parse(m_BuyWinSurplus.text) < 0)
        {
            string msgStr = Wars_Values.stringsDic[107];
            Singleton<CommonFunc>.Instance.ShowMsgBox(msgStr);
            return;
        }
        bool culczz = false;
        // Only docks 0 to p_dockOwned-1 count; a dock is free when its ship's shipClass is -1.
        for (int i = 0; i < Wars_Values.p_data.p_dockOwned; i++)
        {
            if (Wars_Values.p_data.p_ships[i].shipClass == -1)
            {
                culczz = true;
                break;
            }
        }

        if (!culczz)
        {
            MessageBox.Show(new MessageBoxInfo {contentStr = Wars_Values.stringsDic[109]}); //购置失败，无可用的空船坞  
            return;
        }

        if (m_IsTutorialGuide)
        {
            //随机取名  
            var nameCfgDic = Singleton<CfgMgr>.Instance.GetUniqueDic<RandomShipNameCfg>(CfgType.RandomShipName);
            // Random.Range with ints excludes the upper bound, so keys 1 to Count can be picked;
            // this relies on the name config being keyed 1..Count.
            int nameBit = UnityEngine.Random.Range(1, nameCfgDic.Count + 1);
            var nameStr = nameCfgDic[nameBit].Name;
            SendBuyShip(nameStr);
            nameCfgDic = null;
            MessageBox.GotoNext(MessageBoxType.UnLockClassType);
            m_IsTutorialGuide = false;
        }
        else
        {
            // Outside the tutorial, the name comes from an input box limited to 16 characters with
            // a random-name button, and ConfirmBuyShip runs when it is confirmed.
            MessageBoxInfo info = new MessageBoxInfo();
            info.isShowInput = true;
            info.isShowContent = false;
            info.inputTipsStr = Wars_Values.stringsDic[101];
            info.okDelegate = ConfirmBuyShip;
            info.isShowCancel = true;
            info.inputLengthLimit = 16;
            info.randomNameType = CreateNameType.Ship;
            info.isShowRandomBtn = true;
            MessageBox.Show(info);
            MessageBox.GotoNext(MessageBoxType.UnLockClassType);
        }

    }

    bool ConfirmBuyShip()
    {
        // Returns false for an empty or rejected name, clearing the input in the rejected case; it
        // returns true after sending, and also after showing the no-free-dock message.
        string shipName = MessageBox.GetInputStr();
        if (shipName.Equals(string.Empty))
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(NameIsEmptyMsg);
            return false;
        }
        string badStr;
        if (!GamePlayUtility.BadWorldsFilter(shipName, out badStr))
        {
            MessageBox.ins.m_InputField.text = string.Empty;
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(IllegalNameMsg);
            return false;
        }
        MsgClass.Req_CreateNewShip req = new MsgClass.Req_CreateNewShip();
        int culczz = GetEmptyDock();
        if (culczz == -3)
        {
            MessageBox.Show(new MessageBoxInfo { contentStr = Wars_Values.stringsDic[109] }); //购置失败，无可用的空船坞  
            return true;
        }
        req.dockID = culczz;
        req.targetShipClass = m_ShipClass;
        // The name sent is the filter's output string badStr, not the raw input.
        req.shipName = badStr;
        NetManager.Send(req, CToSEventCode.CreateNewShip, null);

        DebugHandler.Log("已发送购买船请求到服务器->shipName:" + req.shipName + ",dockID:" + req.dockID + ",targetClass:" + req.targetShipClass);
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.CreateNewShip); //购买新船后开启消息接收框，直到服务器回应再关闭  
        return true;
    }

    void SendBuyShip(string shipName)
    {
        // Same checks and request as ConfirmBuyShip, used by the tutorial path where no input box
        // is open and no result is returned.
        if (shipName.Equals(string.Empty))
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(NameIsEmptyMsg);
            return;
        }
        string badStr;
        if (!GamePlayUtility.BadWorldsFilter(shipName, out badStr))
        {
            MessageBox.ins.m_InputField.text = string.Empty;
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(IllegalNameMsg);
            return;
        }
        MsgClass.Req_CreateNewShip req = new MsgClass.Req_CreateNewShip();
        int culczz = GetEmptyDock();
        if (culczz == -3)
        {
            MessageBox.Show(new MessageBoxInfo { contentStr = Wars_Values.stringsDic[109] }); //购置失败，无可用的空船坞  
            return;
        }
        req.dockID = culczz;
        req.targetShipClass = m_ShipClass;
        req.shipName = badStr;
        NetManager.Send(req, CToSEventCode.CreateNewShip, null);

        DebugHandler.Log("已发送购买船请求到服务器->shipName:" + req.shipName + ",dockID:" + req.dockID + ",targetClass:" + req.targetShipClass);
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.CreateNewShip); //购买新船后开启消息接收框，直到服务器回应再关闭  
    }

    int GetEmptyDock()
    {
        // The selected dock is used when it is set, within the owned range and empty; otherwise
        // the first empty owned dock is used, and -3 means none. Example: selected 2, 4 docks
        // owned, dock 2 holding class 5, dock 0 empty: returns 0.
        if (Wars_Values.p_data.GetDockSelected() != -1 && Wars_Values.p_data.GetDockSelected() < Wars_Values.p_data.p_dockOwned &&
            Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass == -1)
        {
            return Wars_Values.p_data.GetDockSelected();
        }
        //防止玩家偷删船坞数据  
        for (int i = 0; i < Wars_Values.p_data.p_dockOwned; i++)
        {
            if (Wars_Values.p_data.p_ships[i].shipClass == -1)
            {
                return i;
            }
        }
        return -3;
    }

    void _receivePlayerWarsInfoChg(SessionData sd)
    {
        // The listener stays registered while the panel is hidden, so it returns early to leave a
        // hidden panel untouched.
        if (!gameObject.activeSelf)
            return;
        DebugHandler.Log("2015 ShipUnlockPanel._receivePlayerWarsInfoChg");
        m_GoldValue.text = Wars_Values.p_data.p_moneyG.ToString();
        m_SilverValue.text = Wars_Values.p_data.p_moneyN.ToString();
    }

    //解锁  
    void _receiveUnLockNewShip(SessionData sd)
    {
        if (!gameObject.activeSelf)
            return;
        // Below progress 2 the reply is ignored here: the waiting box and unlock window are left
        // as they are.
        if (Wars_Values.p_data.progress >= 2)
        {
            MessageBox.GotoNext(MessageBoxType.UnLockClassType);
            MessageBox.Show(new MessageBoxInfo { contentStrId = 140 });
            m_UnlockWinObj.SetActive(false);
            // InitBtns now finds the class in UnLockTechDic and swaps the unlock button for the
            // buy button.
            InitBtns();
        }
    }

    //购买船  
    void _receiveBuyNewShip(SessionData sd)
    {
        if (!gameObject.activeSelf)
            return;
        // Shows the success message, advances the CreateNewShip waiting box, closes the buy window
        // and shows the main menu before DestroyTechtreeShipClass is called.
        MessageBox.Show(new MessageBoxInfo { contentStr = Wars_Values.stringsDic[110] });
        MessageBox.GotoNext(MessageBoxType.CreateNewShip);

        m_BuyWinObj.SetActive(false);
        m_BuyBtn.SetActive(true);
        UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", true);
        UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").DestroyTechtreeShipClass();
    }
    //设置面板是否显示
    public void SetVisibleForShipView(bool visible)
    {
        // Unlike SetVisible, this does not run Init: the labels keep the values from the last full
        // show, and only the ship model is refreshed for m_ShipClass.
        if (visible)
        {
            UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").ShowTheShipModelByID(m_ShipClass, -1);
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
