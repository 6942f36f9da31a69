/*
 * Displays the part layout of the ship in the selected dock and lets the player unlock parts
 * through a server request. SetVisible opens the panel, hooks up ReturnPanel and calls Init. Init
 * first fills m_PartsBool from the ship's unlock bit flags, then builds one slot per part config
 * and attaches a PartBoxInfo to each slot's ClickBK child. A click on a slot reads that
 * PartBoxInfo and opens either the info box or the install box. Confirming the install box sends
 * Req_UnLockParts, and the Res_UnlockParts reply reruns Init(false) and closes the install box.
 * While shown, both boxes are moved next to ReturnPanel; when hidden they go back to their saved
 * parent and sibling index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using NorneDor;

/// <summary>
/// 舰船的部件信息的界面
/// </summary>
public class ShipPartPanel : BaseUIClass {
    /// <summary>
    /// 需要显示的舰船部件属性(inspector)
    /// </summary>
    public List<int> m_PropertyList;
    public GameObject m_LeftObj;
    public Text m_ShipClassName;
    public GameObject m_TopShipIcon;
    public Text m_NationText;
    public Text m_YearText;
    /// <summary>
    /// Read in step with m_PropertyList by the same index i, so m_PropertyList needs at least this
    /// many entries.
    /// </summary>
    public Text[] m_PropertyNameList;
    /// <summary>
    /// Filled per property the same way, also indexed in step with m_PropertyList.
    /// </summary>
    public Text[] m_PropertyValueList;
    public GameObject m_RightObj;
    /// <summary>
    /// Entry i gets the name of the WarsPartType config whose key is i, so those keys are expected
    /// to run 0, 1, 2 and so on.
    /// </summary>
    public Text[] m_TypeNames;
    /// <summary>
    /// 舰船部件位置预设,共17个
    /// 16个: 标准型位置
    /// 另:1个整体额外加成处
    /// </summary>
    public Transform[] m_AllParts;
    /// <summary>
    /// Holds three lines per column: column i uses entries 3i to 3i+2, switched on by
    /// ShowPartLines.
    /// </summary>
    public GameObject[] m_PartLines;
    [SerializeField]
    public GameObject m_AShipPartObj;
    /// <summary>
    /// 安装部件
    /// </summary>
    public GameObject m_InstallPartBox;
    //需支付额外货币时,显示金币图标
    public Image m_InstallPartGoldIcon;
    //需支付额外货币时,显示银币图标
    public Image m_InstallPartSilverIcon;
    //需支付额外银币Tips
    public GameObject m_InstallPartTips;
    public Text m_InstallPartName;
    public Text m_InstallPartYear;
    public RawImage m_InstallPartIcon;
    public Text m_InstallPartPropertyName;
    public Text m_InstallPartDesc;
    /// <summary>
    /// Shows whichever sprite ShowInstallPartBox copies into it from the gold or the silver icon.
    /// </summary>
    public Image m_InstallPartMoneyIcon;
    public Text m_InstallPartMoneyValue;
    public GameObject m_InstallPartClose;
    /// <summary>
    /// Carries the encoded slot index (part type × 4 + part set) through UIContext, set by
    /// ShowInstallPartBox and read on click.
    /// </summary>
    public GameObject m_InstallPartConfirm;
    /// <summary>
    /// 部件信息
    /// </summary>
    public GameObject m_PartInfoBox;
    //除m_PartInfoBox以外的区域,点击时隐藏m_PartInfoBox
    public GameObject m_PartInfoOtherBK;
    public RawImage m_PartInfoIcon;
    public Text m_PartInfoName;
    public Text m_PartInfoDesc;
    public Text m_PartInfoNationLevel;
    public GameObject m_PartInfoBeforeTips;
    /// <summary>
    /// Shown when the player's nation level is too low for a part that has no gold unlock price.
    /// </summary>
    public GameObject m_PartInfoLevelTips;
    /// <summary>
    /// 当前选中的舰船的类型
    /// </summary>
    private int m_CurShipClass;
    /// <summary>
    /// 黑色
    /// </summary>
    private Color m_BlackColor = new Color(200.0f / 255.0f, 215.0f / 255.0f, 222.0f / 255.0f, 1.0f);
    /// <summary>
    /// 可点击(亮蓝色)
    /// </summary>
    private Color m_OtherColor = new Color(106.0f / 255.0f, 192.0f / 255.0f, 224.0f / 255.0f, 1.0f);
    /// <summary>
    /// 白色-不可点击
    /// </summary>
    private Color m_WhiteColor = new Color(1.0f, 1.0f, 1.0f, 1.0f); 
    /// <summary>
    /// 已安装部件
    /// </summary>
    private List<int> m_ShipPartsIndexList = new List<int>();
    /// <summary>
    /// <para>true:已安装,false:未安装</para>
    /// <para>m_PartsBool,当前选中舰船的主界面需显示的布局:m_AllParts,即总共有17个舰船部件位置,位于m_AllParts中</para>
    /// <para>等于m_AllParts,即16个标准位置(见m_AllParts注释)</para>
    /// </summary>
    private bool[] m_PartsBool = new bool[16];

    /// <summary>
    /// The parent and sibling index of the info box before ShowPartInfoBoxActive moved it;
    /// HidePartInfoBox puts the box back there.
    /// </summary>
    private Transform m_PartInfoBoxParentTrans;
    private int m_PartInfoBoxShowIndex;
    /// <summary>
    /// The same saved placement for the install box, written by ShowInstallPartBoxActive and
    /// restored by HideInstallPartBox.
    /// </summary>
    private Transform m_InstallPartBoxParentTrans;
    private int m_InstallPartBoxShowIndex;
    private void Awake()
    {
        // Hooks up the click handlers and the server reply once, then writes the static property
        // names, which never change for the panel's lifetime.
        AddDelegate();
        //显示各属性名
        for (int i = 0; i < m_PropertyNameList.Length; i++)
        {
            m_PropertyNameList[i].text = CfgMgr.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, m_PropertyList[i]).PropertyName;
        }

    }

    /// <summary>
    /// 添加code delegate 
    /// </summary>
    private void AddDelegate() {
        for (int i = 0; i < m_AllParts.Length;i++ )
        {
            // Each entry of m_AllParts needs a child named ClickBK. Clicks land on it, and it is
            // also where InitShow attaches the PartBoxInfo that the handler reads.
            UGUIListener.Get(m_AllParts[i].Find("ClickBK").gameObject).onClick = OnClickPartIcon;
        }
        UGUIListener.Get(m_InstallPartClose).onClick = OnClickInstallPartCancel;
        UGUIListener.Get(m_InstallPartConfirm).onClick = OnClickInstallPartConfirm;
        UGUIListener.Get(m_PartInfoOtherBK).onClick = OnClickPartInfoOtherBK;

        // Server reply to Req_UnLockParts. It redraws the panel with fresh unlock data.
        EventClass.AddListener(SToCEventCode.Res_UnlockParts,
            new DelegateSessionData(_receiveUnlockParts));
    }
    /// <summary>
    /// 移除code delegate 
    /// </summary>
    private void RemoveDelegate()
    {
        for (int i = 0; i < m_AllParts.Length; i++)
        {
            UGUIListener.Get(m_AllParts[i].Find("ClickBK").gameObject).onClick = null;
        }
        UGUIListener.Get(m_InstallPartConfirm).onClick = null;
        UGUIListener.Get(m_PartInfoOtherBK).onClick = null;

        EventClass.RemoveListener(SToCEventCode.Res_UnlockParts,
            new DelegateSessionData(_receiveUnlockParts));
    }
    private void OnDestroy()
    {
        RemoveDelegate();
    }
    /// <summary>
    /// 显示/收到主界面 的回调
    /// </summary>
    /// <param name="isVisible"></param>
    public override void SetVisible(bool isVisible)
    {
        // Opening activates the panel, binds the return button to it, and runs Init(true) so the
        // part lines are drawn as well.
        if (isVisible)
        {
            gameObject.SetActive(true);
            //挂载返回按钮,并打开
            UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").
                SetOpenTypeAndOpen(ReturnPanel.OpenPanelType.ShipPart, UIManager.ins.GetCompByName<ShipPartPanel>("ShipPartPanel"));

            Init(true);
        }
        else {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init(bool isFromPanelOpen) {
        InitData();
        InitShow(isFromPanelOpen);
    }

    /// <summary>
    /// 先初始化数据
    /// </summary>
    private void InitData() {
        //获取当前选中的舰船的类型
        m_CurShipClass = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass;

        // Has to come after m_CurShipClass is set, because the unlock flags are looked up by that
        // class.
        UpdatePartsBool();
    }
    /// <summary>
    /// 再初始化显示
    /// </summary>
    /// <param name="isFromPanelOpen">是否通过打开此面板时显示</param>
    private void InitShow(bool isFromPanelOpen) {
        //reset the display first
        ResetPartsShow();

        //左侧:战列舰的图片,显示在打开界面相应的显示处
        int curShipClass = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass;

        //左侧
        m_ShipClassName.text = Wars_Values.typesShipNameDic[curShipClass];
        // The nation comes from the ship class's info. Its level drives the year label, the lock
        // state of slots and install prices.
        int nationID = Wars_Values.ShipInfo(m_CurShipClass).nationID;
        m_NationText.text = CfgMgr.Instance.GetFromUniqueDic<NationCfg>(CfgType.Nation, nationID).Name;
        // Years are nation level + 1900, so level 12 shows as "1912".
        m_YearText.text = (Wars_Values.p_data.p_nationData[nationID].nationLevel + 1900).ToString();

        //右侧:各类型
        for (int i = 0; i < m_TypeNames.Length; i++)
		{
            m_TypeNames[i].text = CfgMgr.Instance.GetFromUniqueDic<WarsPartTypeCfg>(CfgType.WarsPartType,i).Name;
		}
        //显示舰船已解锁的部件
        m_ShipPartsIndexList.Clear();
        //标志位,判断是否有未解锁的部件,如没有即为顶格标准型
        bool isTop = true;
        //显示布局,0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17
        //0,1,2,3,4,5,6,7
        //8,9,10,11,12,13,14,15
        //每行布局的个数
        int everyLineNum = CfgMgr.Instance.GetUniqueDic<WarsPartTypeCfg>(CfgType.WarsPartType).Count;
        // All part configs of this ship class; each one becomes one visible slot.
        List<WarsPartCfg> partCfgs = CfgMgr.Instance.GetFromMultipleDic<WarsPartCfg>(CfgType.WarsPart, m_CurShipClass);
        for (int i = 0; i < partCfgs.Count; i++)
        {
            // With four part types everyLineNum is 4, so PartType 2 with PartSet 1 gives slot 9.
            // That is the same index UpdatePartsBool uses for the part's flag.
            int showIndex = (int)(partCfgs[i].PartType)* everyLineNum + (int)partCfgs[i].PartSet;
            m_ShipPartsIndexList.Add(showIndex);
            // Slots without a config stay hidden from ResetPartsShow; only indexed slots are
            // reactivated here.
            Transform curTrans = m_AllParts[showIndex];
            curTrans.gameObject.SetActive(true);
            //印记年份
            curTrans.Find("ClickBK/NationLevel").GetComponent<Text>().text = (1900 + partCfgs[i].RequiredNationLv).ToString();
            //部件图
            curTrans.Find("ClickBK/Icon").GetComponent<RawImage>().texture = Wars_Values.LoadObject(LoadAssetType.icons, partCfgs[i].Icon) as Texture;
            //当前部件是否已解锁
            bool isCurUnLocked =m_PartsBool[showIndex];
            //已安装
            curTrans.Find("ClickBK/Installed").gameObject.SetActive(isCurUnLocked);
            //部件名称:亮蓝色或黑色
            Text curName = curTrans.Find("ClickBK/Name").GetComponent<Text>();
            curName.text = partCfgs[i].PartName;
            // Installed parts get the bright blue name; every other part gets the pale colour.
            if (isCurUnLocked)//已解锁:亮蓝色
            {
                curName.color = m_OtherColor;
            }
            else {//未解锁:黑色
                curName.color = m_BlackColor;
            }

            //未安装时
            if (isCurUnLocked)//已安装
            { 
                // An installed part never shows the lock or the mask.
                curTrans.Find("ClickBK/Lock").gameObject.SetActive(false);
                curTrans.Find("ClickBK/Mask").gameObject.SetActive(false);
                
                
            }
            else {
                //标准型
                if (isTop) {
                    // The first part that is not installed clears the flag, so the top-ship icon
                    // is shown only when every part is installed.
                    isTop = false;
                }
                //目前仅用"海军所需等级"来判断是否可解锁
                //玩家海军等级
                int curNationLevel =Wars_Values.p_data.p_nationData[Wars_Values.ShipInfo(m_CurShipClass).nationID].nationLevel;
                // The comparison is inclusive: a nation level of 12 meets a requirement of 12,
                // which leaves the slot unmasked but not yet installed.
                bool isLevelUnlocked = curNationLevel>= partCfgs[i].RequiredNationLv;
                if (isLevelUnlocked)//海军所需等级 已解锁
                {
                    curTrans.Find("ClickBK/Lock").gameObject.SetActive(false);
                    curTrans.Find("ClickBK/Mask").gameObject.SetActive(false);
                    
                }
                else {//该部件未解锁
                    curTrans.Find("ClickBK/Lock").gameObject.SetActive(true);
                    curTrans.Find("ClickBK/Mask").gameObject.SetActive(true);
                    
                }
            
            }
            
            //显示各属性效果
            for (int j = 0; j < m_PropertyValueList.Length; j++)
            {
                //属性type
                int curPropertyType = CfgMgr.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, m_PropertyList[j]).ID;
                //如果此舰船,已解锁,有此属性效果,否则显示为赋值的0
                if (Wars_Values.p_data.shipsPartPropertyDic.ContainsKey(m_CurShipClass) && Wars_Values.p_data.shipsPartPropertyDic[m_CurShipClass].
                    ContainsKey(curPropertyType))
                {
                    // Values above 0.0001 get a leading plus, so 5 shows as "+5%". Zero shows as
                    // "0%" and negative values keep their own minus sign.
                    string curPlusString = Wars_Values.p_data.shipsPartPropertyDic[m_CurShipClass][curPropertyType] > 0.0001f ? "+" : string.Empty ;
                    m_PropertyValueList[j].text = curPlusString + Wars_Values.p_data.shipsPartPropertyDic[m_CurShipClass][curPropertyType].ToString() + "%";
                    m_PropertyValueList[j].color = m_OtherColor;
                }
                else {
                    // A property with no recorded bonus for this ship shows a bare "0" in white,
                    // with no percent sign.
                    m_PropertyValueList[j].text = "0";
                    m_PropertyValueList[j].color = m_WhiteColor;
                }
                
            }
            // Set again on every pass, so after the loop it reflects whether any part was left not
            // installed.
            m_TopShipIcon.SetActive(isTop);
            //添加点击时间
            PartBoxInfo partBoxInfo = new PartBoxInfo();
            partBoxInfo.isUnLocked = isCurUnLocked;
            partBoxInfo.partCfg = partCfgs[i];
            // OnClickPartIcon later reads this PartBoxInfo from the clicked ClickBK object to
            // decide which box to open.
            UIContext.Attach(curTrans.Find("ClickBK").gameObject, partBoxInfo);
        }

        // Only an opening of the panel redraws the column lines; the refresh after an unlock reply
        // leaves them as they were.
        if (isFromPanelOpen) {
            ShowPartLines();
        }
    }
    /// <summary>
    /// 显示每列的部件连接线
    /// </summary>
    private void ShowPartLines() {
        //隐藏所有线
        for (int i = 0; i < m_PartLines.Length; i++)
        {
            m_PartLines[i].SetActive(false);
        }

      

        //设定col_01,col_02,col_03,col_04列的线
        m_ShipPartsIndexList.Sort();
        // Slots are grouped into four columns of four, so column i covers slot indexes i*4 to
        // i*4+3.
        for (int i = 0; i < 4;i++ )
        {
            // For example, with slots 4, 5 and 7 present, column 1 gets {4, 5, 7}.
            List<int> col = m_ShipPartsIndexList.FindAll(t => t >= i * 4 && t < (i + 1) * 4);
            if (col != null && col.Count > 0)
            {
                col.Sort();
                if (col.Count > 1)
                {
                    int min = col[0];
                    int max = col[col.Count - 1];
                    min = min % 4;
                    max = max % 4;

                    for (int j = 3*i; j < 3*i + max; j++)
                    {
                        m_PartLines[j].SetActive(true);
                    }
                }
            }
            col.Clear();
            col = null;
        }
    }
    /// <summary>
    /// 先恢复
    /// </summary>
    private void ResetPartsShow() {
        //隐藏所有
        for (int i = 0; i < m_AllParts.Length; i++)
        {
            // Every slot is hidden first; InitShow then reactivates only the slots that have a
            // config for the current ship.
            m_AllParts[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 读取已解锁的类型,填充m_PartsBool
    /// </summary>
    private void UpdatePartsBool() {
        // Without a record for this class, an error is logged and m_PartsBool keeps its earlier
        // contents.
        if (Wars_Values.p_data.UnLockTechDic.ContainsKey(m_CurShipClass))
        {
            //当前舰船已解锁的部件
            PlayerData.TechInfo curTechInfo = Wars_Values.p_data.UnLockTechDic[m_CurShipClass];

            //balance backet flag
            GamePlayUtility.BitFlagObject bBitFlagObject = new GamePlayUtility.BitFlagObject(curTechInfo.Weapon);
            // Only the lowest four bits of each flag are read. Weapon fills slots 0–3, Search 4–7,
            // Performance 8–11 and Protect 12–15.
            for (int i = 0; i < 4; i++)
            {
                m_PartsBool[i] = bBitFlagObject.GetBitStatus(i);
            }
            
            //scout backet flag
            bBitFlagObject = new GamePlayUtility.BitFlagObject(curTechInfo.Search);
            for (int i = 0; i < 4; i++)
            {
                m_PartsBool[4 +i] = bBitFlagObject.GetBitStatus(i);
            }

            //Barbette flag
            bBitFlagObject = new GamePlayUtility.BitFlagObject(curTechInfo.Performance);
            for (int i = 0; i < 4; i++)
            {
                m_PartsBool[8 + i] = bBitFlagObject.GetBitStatus(i);
            }

            //enmity flag
            bBitFlagObject = new GamePlayUtility.BitFlagObject(curTechInfo.Protect);
            for (int i = 0; i < 4; i++)
            {
                m_PartsBool[12 + i] = bBitFlagObject.GetBitStatus(i);
            }
        }
        else {
            DebugHandler.LogError("错误:Wars_Values.p_data.UnLockTechDic中无" + m_CurShipClass.ToString() + "这项");
        }
    }

    #region 按钮的code

    /// <summary>
    /// 返回按钮
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickReturn(GameObject obj) {
        SetVisible(false);
        UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").SetVisible(true);
        SourceManager._instance.Play2DSound("Click2");
    }
    /// <summary>
    /// 部件点击时
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickPartIcon(GameObject obj)
    {
        //OnClickPartIcon, show package according to the cfg and user data
        PartBoxInfo partBoxInfo= UIContext.Get<PartBoxInfo>(obj);
        // Installed parts only show their info, with both tip lines hidden.
        bool isUnLocked= partBoxInfo.isUnLocked;
        if (isUnLocked)
        {//已解锁,显示该部件面板
            ShowPartInfoBox(partBoxInfo.partCfg, true,true);
        }
        else { 
            //porperty type
            int proType = (int)(partBoxInfo.partCfg.PartType); 
            //set up and check whether the former part is unlocked
            bool isChainCanUnLock = true;
            // Checks the earlier sets of the same type. PartType 1 with PartSet 2 checks slots 4
            // and 5; a part with PartSet 0 always passes.
            for (int i = proType * 4, shipSetMax = proType * 4 + (int)(partBoxInfo.partCfg.PartSet); i < shipSetMax; i++)
            {
                // Slots that have no config for this ship are skipped, so gaps in a column do not
                // block later parts.
                if (m_ShipPartsIndexList.Contains(i))
                {
                   if (!m_PartsBool[i])
                   {
                       isChainCanUnLock = false;
                       break;
                   }
                }
            }

            //处理前置需求,如果前置未解
            if (isChainCanUnLock)
            {
                // A gold price of -1 means the part has no gold unlock route. Any other value
                // opens the install box at once, whatever the nation level.
                if (partBoxInfo.partCfg.UnlockGoldPrice != -1)
                {//前置已解,有金币解锁路线
                    //显示解锁面板
                    if (partBoxInfo.partCfg.UnlockGoldPrice != -1)
                    {//解锁需金额,显示安装面板
                        ShowInstallPartBox(partBoxInfo.partCfg);
                    }
                }
                else {
                    //某些上级已解锁下级无解锁记录的情况，尽量避免，通过nationLv来解锁
                    int needNationLv = partBoxInfo.partCfg.RequiredNationLv;
                    int curNationLevel = Wars_Values.p_data.p_nationData[Wars_Values.ShipInfo(m_CurShipClass).nationID].nationLevel;
                    // Without a gold route, the part can only be installed once the nation level
                    // reaches the requirement; until then the info box shows the level tip.
                    if (curNationLevel < needNationLv)//nation level不够
                    {
                        ShowPartInfoBox(partBoxInfo.partCfg, false, false);
                    }
                    else {//nation level够了
                        ShowInstallPartBox(partBoxInfo.partCfg);
                    }
                }
            }
            else { //前置未解,显示部件面板
                // A missing earlier part opens the info box with the prerequisite tip.
                ShowPartInfoBox(partBoxInfo.partCfg, true,false);
            }
            
        }
    }
    /// <summary>
    /// 显示部件面板
    /// 别的面板应该参考m_PartInfoBox的show/hide来实现显示面板
    /// </summary>
    private void ShowPartInfoBox(WarsPartCfg partCfg, bool isShowBeforeTips, bool isBeforeUnLock) {
        ShowPartInfoBoxActive();
        m_PartInfoName.text = partCfg.PartName;
        m_PartInfoIcon.texture = Wars_Values.LoadObject(LoadAssetType.icons, partCfg.Icon) as Texture;
        m_PartInfoDesc.text = partCfg.Desc;
        m_PartInfoNationLevel.text = (1900+ partCfg.RequiredNationLv).ToString();
        // (true, true) hides both tips, (true, false) shows the prerequisite tip, and
        // isShowBeforeTips false shows only the level tip.
        if (isShowBeforeTips)
        {
            m_PartInfoBeforeTips.SetActive(!isBeforeUnLock);
            m_PartInfoLevelTips.SetActive(false);
        }
        else {
            m_PartInfoBeforeTips.SetActive(false);
            m_PartInfoLevelTips.SetActive(true);
        }
        
        
    }
    /// <summary>
    /// 带部件信息的面板被显示后,点击其他区域,此面板消失
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickPartInfoOtherBK(GameObject obj) {
        HidePartInfoBox();
    }

    /// <summary>
    /// 显示部件安装界面
    /// </summary>
    private void ShowInstallPartBox(WarsPartCfg partCfg) {
        // Moves the box above ReturnPanel before filling it; HideInstallPartBox must run before it
        // is shown again so the saved placement stays the original one.
        ShowInstallPartBoxActive();

        m_InstallPartName.text = partCfg.PartName;
        int nation = partCfg.RequiredNationLv + 1900;
        m_InstallPartYear.text = nation.ToString();
        m_InstallPartIcon.texture = Wars_Values.LoadObject(LoadAssetType.icons, partCfg.Icon) as Texture;
        WarsPropertyCfg propertyCfg = CfgMgr.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, partCfg.PropertyType);
        m_InstallPartPropertyName.text = propertyCfg.PropertyName;
        m_InstallPartDesc.text = partCfg.Desc;
        //显示安装所需货币类型和额度
        if (partCfg.UnlockGoldPrice != -1)
        {//出现需要额外货币时,金币显示,银币也显示
            m_InstallPartTips.SetActive(true);
            //玩家海军等级
            int curNationLevel = Wars_Values.p_data.p_nationData[Wars_Values.ShipInfo(m_CurShipClass).nationID].nationLevel;
            // The number of nation levels still missing for this part; zero or less means the
            // requirement is met.
            int moreNationLevel = partCfg.RequiredNationLv - curNationLevel;
            if (moreNationLevel > 0)
            {
                //提示
                m_InstallPartMoneyIcon.sprite = m_InstallPartGoldIcon.sprite;
                // Each missing level adds ExtraRate to the multiplier. Price 100, three missing
                // levels and rate 0.5 give 100 × 2.5 = 250; fractions are cut off by the int cast.
                int moneyValue = (int)(partCfg.UnlockGoldPrice * (1f + moreNationLevel * partCfg.ExtraRate));
                m_InstallPartMoneyValue.text = moneyValue.ToString();
            }
            else {
                // Once the level is reached, a part with a gold price is also sold at its normal
                // silver price, and the extra-cost tip is hidden.
                m_InstallPartTips.SetActive(false); 
                m_InstallPartMoneyIcon.sprite = m_InstallPartSilverIcon.sprite;
                m_InstallPartMoneyValue.text = partCfg.InstallNormalPrice.ToString();
            }
        }
        else {
            m_InstallPartTips.SetActive(false); 
            //只有银币,银币显示
            m_InstallPartMoneyIcon.sprite = m_InstallPartSilverIcon.sprite;
            m_InstallPartMoneyValue.text = partCfg.InstallNormalPrice.ToString();
        }

        // Stores the slot as type × 4 + set, so type 2 set 1 is stored as 9.
        UIContext.Attach(m_InstallPartConfirm, partCfg.PartType * 4 + (int)partCfg.PartSet);
    }
    /// <summary>
    /// 点击部件安装取消时
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickInstallPartCancel(GameObject obj) {
        HideInstallPartBox();
    }
    /// <summary>
    /// 点击部件安装时
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickInstallPartConfirm(GameObject obj) {
        // Decodes the stored slot: 9 becomes partType 9 / 4 = 2 and partSet 9 % 4 = 1.
        int partType = UIContext.Get<int>(obj);
        NetManager.Send(new MsgClass.Req_UnLockParts() { 
            partType = partType / 4,
            partSet = partType % 4,
            classType = m_CurShipClass}, CToSEventCode.Req_UnLockParts);
        // Shows a waiting box while the request is pending.
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.UnLockParts);
    }
    /// <summary>
    /// 部件安装返回,2202
    /// </summary>
    /// <param name="sd"></param>
    private void _receiveUnlockParts( SessionData sd) {
        // Redraws with Init(false), so ReturnPanel is not rebound and the column lines are not
        // redrawn.
        DebugHandler.Log("2202 ShipPartPanel._receiveUnlockParts");
        //返回按钮中,点击返回时,直接进行初始化显示,无需重连调用
        Init(false);

        //特殊处理
        if (m_InstallPartBox.activeSelf) {
            // Hides only an open box, because HideInstallPartBox restores the placement that
            // ShowInstallPartBoxActive saved.
            HideInstallPartBox();
        }
    }
    #endregion

    public GameObject GetAShipPartObj() {
        return m_AShipPartObj;
    }

    /// <summary>
    /// 为部件信息面板打开时,附加到最上层父对象的子对象
    /// </summary>
    private void ShowPartInfoBoxActive()
    {
        m_PartInfoBox.SetActive(true);
        // The current parent and index are saved before reparenting so HidePartInfoBox can restore
        // them exactly.
        m_PartInfoBoxParentTrans = m_PartInfoBox.transform.parent;
        m_PartInfoBoxShowIndex = m_PartInfoBox.transform.GetSiblingIndex();
        Transform returnTrans = UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").transform;
        // Putting the box under ReturnPanel's parent, right after ReturnPanel, makes it draw above
        // the return panel.
        m_PartInfoBox.transform.parent = returnTrans.parent;
        m_PartInfoBox.transform.SetSiblingIndex(returnTrans.GetSiblingIndex() + 1);
        // Assigning transform.parent keeps world rotation and scale, so the local values are reset
        // to keep the box upright and at normal size under the new parent.
        m_PartInfoBox.transform.localEulerAngles = Vector3.zero;
        m_PartInfoBox.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// 隐藏部件面板
    /// </summary>
    private void HidePartInfoBox()
    {
        // Goes back to the saved parent and index. A second show without a hide in between would
        // have saved ReturnPanel's parent instead.
        m_PartInfoBox.transform.parent = m_PartInfoBoxParentTrans;
        m_PartInfoBox.transform.SetSiblingIndex(m_PartInfoBoxShowIndex);
        m_PartInfoBox.transform.localEulerAngles = Vector3.zero;
        m_PartInfoBox.transform.localScale = Vector3.one;

        // Deactivated only after the move back, so the box is hidden in its original place.
        m_PartInfoBox.SetActive(false);
    }
    /// <summary>
    /// 为安装面板打开时,附加到最上层父对象的子对象
    /// </summary>
    private void ShowInstallPartBoxActive()
    {
        m_InstallPartBox.SetActive(true);
        // Saves the original placement the same way as ShowPartInfoBoxActive, for
        // HideInstallPartBox.
        m_InstallPartBoxParentTrans = m_InstallPartBox.transform.parent;
        m_InstallPartBoxShowIndex = m_InstallPartBox.transform.GetSiblingIndex();
        Transform returnTrans = UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").transform;       
        m_InstallPartBox.transform.parent = returnTrans.parent;
        m_InstallPartBox.transform.SetSiblingIndex(returnTrans.GetSiblingIndex() + 1);
        m_InstallPartBox.transform.localEulerAngles = Vector3.zero;
        m_InstallPartBox.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// 隐藏部件安装面板
    /// </summary>
    private void HideInstallPartBox()
    {
        // Restores the parent and index saved when the install box was shown, and resets rotation
        // and scale again after the move.
        m_InstallPartBox.transform.parent = m_InstallPartBoxParentTrans;
        m_InstallPartBox.transform.SetSiblingIndex(m_InstallPartBoxShowIndex);
        m_InstallPartBox.transform.localEulerAngles = Vector3.zero;
        m_InstallPartBox.transform.localScale = Vector3.one;

        m_InstallPartBox.SetActive(false);
    }

    /// <summary>
    /// The per-slot data attached to each ClickBK object; isUnLocked copies m_PartsBool for that
    /// slot at the time InitShow ran.
    /// </summary>
    public class PartBoxInfo
    {
        /// <summary>
        /// 是否已解锁
        /// </summary>
        public bool isUnLocked;
        public WarsPartCfg partCfg;
    }

}
