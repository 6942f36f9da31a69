/*
 * Gift window for buying a store item and sending it to another player. Init opens it for one
 * WarsStoreCfg, resets the quantity to 1 and clears the inputs. The plus and minus buttons change
 * the quantity, and UpdateShow recomputes m_CurBuyCost. The send button checks that cost against
 * the player's balance, then sends a BuyProduct request with the target ID, title and message. The
 * window stays open until the server's UnlockScreen answer for that request arrives, which hides
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using NorneDor;

/// <summary>
/// 赠送界面窗口
/// </summary>
public class SendGoodsPanel : MonoBehaviour
{
    public Image m_GoldIcon;//金货币icon
    public Image m_MedalIcon;//银货币的icon
    public GameObject m_LeftObj;//路由引导
    public GameObject m_RightObj;//展示界面
    public GameObject m_RightClose;//叉叉按钮

    public GameObject m_CancelBtn;//取消按钮
    public Text m_NameText;//道具名称
    public Text m_DescText;//描述
    public RawImage m_Icon;//图标
    public GameObject m_MinusBtn;//减
    public GameObject m_AddBtn;//加
    public Text m_AmountText;//数量
    public Text m_NeedMontyText;//需要的货币
    public GameObject m_SentBtn;//赠送按钮
    public InputField m_ToIDInput;//赠送对象ID的输入
    public InputField m_TitleInput;//消息标题输入
    public InputField m_ContentInput;//留言输入
    public Image m_MoneyTypeImage;//货币类型图标

    private WarsStoreCfg m_PropCfg;//道具配置
    /// <summary>
    /// Quantity to give. The minus button keeps it at least 1, and the add button caps it at the
    /// purchase limit.
    /// </summary>
    int m_CurAmount = 1;

    /// <summary>
    /// Currency type and total price for the current quantity. UpdateShow rewrites it, and
    /// OnClickSendBtn reads it for the balance check and for the request's moneyType.
    /// </summary>
    public class BuyCost
    {
        public GoodsType type;
        public float value;
    }
    BuyCost m_CurBuyCost = new BuyCost();

    void Awake()
    {
        AddDelegate();
    }


    void AddDelegate()
    {
        UGUIListener.Get(m_MinusBtn).onClick = OnClickMinusBtn;
        UGUIListener.Get(m_AddBtn).onClick = OnClickAddBtn;
        UGUIListener.Get(m_RightClose).onClick = OnClickCloseBtn;
        UGUIListener.Get(m_CancelBtn).onClick = OnClickCloseBtn;
        UGUIListener.Get(m_SentBtn).onClick = OnClickSendBtn;
        // This listener stays registered while the window is hidden, so _receiveUnlockScreen
        // checks activeSelf itself. It is removed only in OnDestroy.
        EventClass.AddListener(SToCEventCode.UnlockScreen, _receiveUnlockScreen);
    }

    void RemoveDelegate()
    {
        UGUIListener.Get(m_MinusBtn).onClick = null;
        UGUIListener.Get(m_AddBtn).onClick = null;
        UGUIListener.Get(m_RightClose).onClick = null;
        UGUIListener.Get(m_CancelBtn).onClick = null;
        UGUIListener.Get(m_SentBtn).onClick = null;
        EventClass.RemoveListener(SToCEventCode.UnlockScreen, _receiveUnlockScreen);
    }

    void OnDestroy()
    {
        RemoveDelegate();
    }


    /// <summary>
    /// Entry point from the store item's give button. It must run before any button handler, since
    /// they all read m_PropCfg.
    /// </summary>
    public void Init(WarsStoreCfg propCfg)
    {
        gameObject.SetActive(true);
        m_PropCfg = propCfg;
        InitData();
        InitShow();
    }

    void ResetInputTexts()
    {
        m_ToIDInput.text = string.Empty;
        m_TitleInput.text = string.Empty;
        m_ContentInput.text = string.Empty;
    }

    //初始化数据
    void InitData()
    {
        m_CurAmount = 1;
    }

    //初始化显示
    void InitShow()
    {
        ResetInputTexts();
        // The icon shown comes from the item config found through ItemID, not from the store
        // entry's own icon.
        string iconID = NorneDor.CfgMgr.Instance.GetFromUniqueDic<WarsItemCfg>(CfgType.WarsItem, m_PropCfg.ItemID).ItemData.IconID;
        m_Icon.texture = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, iconID) as Texture;
        UpdateShow();
    }

    //更新显示
    void UpdateShow()
    {
        m_NameText.text = m_PropCfg.Name;
        m_DescText.text = m_PropCfg.Describe;
        m_AmountText.text = m_CurAmount.ToString();
        // RMB pricing skips the currency icon update. Example: with RmbPrice 6 and quantity 3, the
        // value is 18 and the text reads 18.0.
        if (m_PropCfg.GroupType == 5)
        {//RMB
            m_CurBuyCost.type = GoodsType.RMB;
            m_CurBuyCost.value = m_CurAmount * m_PropCfg.RmbPrice;
            m_NeedMontyText.text = m_CurBuyCost.value.ToString("F1");
        }
        else
        {
            // A price of -1 means the item isn't sold for that currency, so exactly one of
            // goldPrice and MedalPrice must be -1. On a config error the method returns early,
            // leaving m_CurBuyCost and the price text as the previous call set them.
            if (m_PropCfg.goldPrice != -1 && m_PropCfg.MedalPrice != -1)
            {
                DebugHandler.LogError("WarsStoreCfg配置中ID为" + m_PropCfg.ID + "的货币配置出错,可使用类型数量超过1");
                return;
            }
            if ((m_PropCfg.goldPrice < 0 && m_PropCfg.goldPrice != -1) ||
                (m_PropCfg.MedalPrice < 0 && m_PropCfg.MedalPrice != -1))
            {
                DebugHandler.LogError("WarsStoreCfg配置中ID为" + m_PropCfg.ID + "的货币配置出错,货币价格为负数且不为-1");
                return;
            }
            // Gold is chosen when MedalPrice is -1, otherwise medal. Example: a per-item price of
            // 120 and quantity 2 give 240, shown without decimals.
            bool isGold = (-1 == m_PropCfg.MedalPrice);
            m_MoneyTypeImage.sprite = (isGold == true) ? m_GoldIcon.sprite : m_MedalIcon.sprite;
            m_CurBuyCost.type = isGold == true ? GoodsType.GOLD_MONEY : GoodsType.MEDAL;
            m_CurBuyCost.value = m_CurAmount * Singleton<CommonFunc>.Instance.CountStorePropPrice(m_PropCfg);
            m_NeedMontyText.text = m_CurBuyCost.value.ToString("F0");
        }

    }

    //点击减少赠送数量按钮
    void OnClickMinusBtn(GameObject obj)
    {
        // The quantity never drops below 1; at 1 the press does nothing.
        if ((m_CurAmount - 1) >= 1)
        {
            m_CurAmount--;
            UpdateShow();
        }
    }
    //点击增加赠送数量按钮
    void OnClickAddBtn(GameObject obj)
    {
        // Count already bought, taken from the player's purchase record for this product. It stays
        // 0 when there is no BuyLimitParam, when both limits are -1, or when no record exists.
        int buyNumed = 0;
        if (m_PropCfg.BuyLimitParam != null)
        {
            MsgClass.ProductBuyData productBuyInfo = Wars_Values.p_data.productBuyDataList.Find(t => { return t.productID == m_PropCfg.ID; });
            if (m_PropCfg.BuyLimitParam.buyCountOfDay != -1)//每天限制
            {
                // Find returns null when no buy record exists yet for this product; that counts
                // as none bought.
                buyNumed = productBuyInfo != null ? productBuyInfo.buyNum : 0;
            }
            else if (m_PropCfg.BuyLimitParam.buyCountOfSum != -1)//购买总数限制
            {
                buyNumed = productBuyInfo != null ? productBuyInfo.buyNum : 0;
            }
        }
        // Example: MaxBuyNum 10 with 7 already bought gives 3, so the quantity can rise to 3 but
        // not to 4.
        int curMaxPropNumCanBuy = m_PropCfg.MaxBuyNum - buyNumed;//可以购买的最大数量

        if ((m_CurAmount + 1) <= curMaxPropNumCanBuy)
        {
            m_CurAmount++;
            UpdateShow();
        }
    }

    //点击赠送按钮
    void OnClickSendBtn(GameObject obj)
    {//检查发送信息的无效性,合法性
        // Checks run in order: banned words, balance, then target ID. Any failure shows a message
        // and returns before the request is built.
        string titleStr = string.Empty;
        string contentStr = string.Empty;

        if (CheckSensitivityWords(out titleStr, out contentStr) == true)
        {
            string tips = Wars_Values.stringsDic[728];
            ErrorMessage.Instance.SetErrorMsg(tips);
            // Writes the filtered text back into the inputs so the player sees what was replaced
            // and can send again.
            m_TitleInput.text = titleStr;
            m_ContentInput.text = contentStr;
            return;
        }

        //检查货币数额是否足够
        bool moneyNotEnough = true;
        string warningText = string.Empty;
        // For RMB or any other type the flag stays true, so string 715 is shown and nothing is
        // sent. Example: 500 gold against a cost of 600 gives -100, which counts as not enough.
        switch (m_CurBuyCost.type)
        {
            case GoodsType.GOLD_MONEY:
                moneyNotEnough = (Wars_Values.p_data.p_moneyG - m_CurBuyCost.value) >= 0 ? false : true; warningText = Wars_Values.stringsDic[711]; break;
            case GoodsType.MEDAL:
                moneyNotEnough = (Wars_Values.p_data.p_Medal - m_CurBuyCost.value) >= 0 ? false : true; warningText = Wars_Values.stringsDic[712]; break;
            default:
                warningText = Wars_Values.stringsDic[715]; DebugHandler.LogError("错误:商城里暂未使用到该货币购买商品!"); break;
        }
        if (moneyNotEnough == true)
        {
            Singleton<CommonFunc>.Instance.ShowMsgBox(warningText);
            return;
        }

        MsgClass.Req_BuyProduct req_data = new MsgClass.Req_BuyProduct();
        try
        {
            // Convert.ToInt32 throws on text that isn't an integer or is out of Int32 range,
            // including an empty field. The catch turns that into an error tip and stops the send.
            req_data.givePlayerID = System.Convert.ToInt32(m_ToIDInput.text);
        }
        catch
        {
            DebugHandler.Log("错误:ID输入错误!");
            string tips = Wars_Values.stringsDic[713];
            ErrorMessage.Instance.SetErrorMsg(tips);
            return;
        }

        req_data.title = m_TitleInput.text;
        req_data.content = m_ContentInput.text;
        req_data.count = m_CurAmount;
        req_data.moneyType = (int)(m_CurBuyCost.type);//货币类型
        req_data.productID = m_PropCfg.ID;
        NetManager.Send(req_data, CToSEventCode.BuyProduct);
        // Shows the waiting box. The window is closed later by _receiveUnlockScreen, not here.
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.BuyProduct);
    }

    bool CheckSensitivityWords(out string titleStr, out string contentStr)
    {
        // Both filters always run, so both out strings receive their filtered text. The method
        // returns true when either call reports its text as not legal.
        bool titleWordsLegal = GamePlayUtility.BadWorldsFilter(m_TitleInput.text, out titleStr);
        bool contentWordsLegal = GamePlayUtility.BadWorldsFilter(m_ContentInput.text, out contentStr);
        if (false == titleWordsLegal || false == contentWordsLegal)
        {
            return true;
        }
        return false;
    }

    //点击关闭界面按钮
    void OnClickCloseBtn(GameObject obj)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Ignores UnlockScreen answers while hidden. It closes only for answers to BuyProduct and
    /// leaves other unlocks alone.
    /// </summary>
    void _receiveUnlockScreen(SessionData sd)
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }
        MsgClass.Ans_UnlockScreen ansData = sd.getData<MsgClass.Ans_UnlockScreen>();
        if (ansData.srcCmd == (short)CToSEventCode.BuyProduct)
        {
            DebugHandler.Log("2501 SendGoodsPanel._receiveUnlockScreen");
            gameObject.SetActive(false);
        }
    }
}
