/*
 * Shows a purchase dialog for one unit of a store entry, with its price, its currency icon and how
 * many of product 1301 the player has bought so far. Init stores the config and optional callback,
 * activates the object, resets the amount and calls InitShow, which loads the icon and then calls
 * UpdateShow. UpdateShow fills m_CurBuyCost, which the confirm handler reads to pick between an
 * SDK payment, the caller's callback and a buy request to the server. The panel hides on cancel or
 * close, or when an UnlockScreen answer for a buy request arrives while it is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using NorneDor;
using SimpleJson;

public class FastBuyEnergyPanel : MonoBehaviour
{
    public Image m_GoldIcon;
    public Image m_MedalIcon;
    public Text m_NameText;
    public Text m_DescText;
    public Text m_HasBuyCountText;
    public RawImage m_Icon;
    public Text m_NeedMoneyText;
    public GameObject m_ConfirmBtn;
    public GameObject m_CancelBtn;
    public GameObject m_CloseBtn;

    /// <summary>
    /// 所需货币的Icon
    /// </summary>
    public Image m_MoneyTypeImage;

    WarsStoreCfg m_PropCfg;

    /// <summary>
    /// No control changes this, so every purchase from this panel is for one unit; it is still
    /// multiplied into the price and sent as the count.
    /// </summary>
    int m_CurAmount = 1;

    public class BuyCost { public NorneDor.GoodsType type; public float value; }
    /// <summary>
    /// Currency and total from the last UpdateShow. It is kept between Init calls, so a config
    /// rejected by UpdateShow's checks leaves the previous values for confirm to use.
    /// </summary>
    BuyCost m_CurBuyCost = new BuyCost();

    /// <summary>
    /// Optional. When set, confirm hands it the amount instead of sending a buy request, and the
    /// panel does not hide itself.
    /// </summary>
    DelegateInt m_DelegateFunc;
    void Awake()
    {
        // Runs on first activation. The UnlockScreen listener stays attached while the panel is
        // hidden, so the handler filters on activeSelf.
        AddDelegate();
    }

    void AddDelegate()
    {
        UGUIListener.Get(m_ConfirmBtn).onClick = OnClickConfirmBtn;
        UGUIListener.Get(m_CancelBtn).onClick = OnClickCancelBtn;
        UGUIListener.Get(m_CloseBtn).onClick = OnClickCancelBtn;
        EventClass.AddListener(SToCEventCode.UnlockScreen, _receiveUnlockScreen);
    }

    void RemoveDelegate()
    {
        UGUIListener.Get(m_ConfirmBtn).onClick = null;
        UGUIListener.Get(m_CancelBtn).onClick = null;
        UGUIListener.Get(m_CloseBtn).onClick = null;
        EventClass.RemoveListener(SToCEventCode.UnlockScreen, _receiveUnlockScreen);
    }

    void OnDestroy()
    {
        // Detaches everything so EventClass keeps no callback to a destroyed panel.
        RemoveDelegate();
    }

    public void Init(WarsStoreCfg propCfg, DelegateInt func = null)
    {
        m_DelegateFunc = func;

        // Activation comes before filling in the panel, so on the first show Awake has already
        // registered the listeners.
        gameObject.SetActive(true);

        m_PropCfg = propCfg;

        InitData();
        InitShow();
    }

    void InitData()
    {
        m_CurAmount = 1;
    }

    void InitShow()
    {
        string iconId = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsItemCfg>(CfgType.WarsItem, m_PropCfg.ItemID).ItemData.IconID;
        m_Icon.texture = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, iconId) as Texture;
        UpdateShow();
    }

    void UpdateShow()
    {
        m_NameText.text = m_PropCfg.Name;
        m_DescText.text = m_PropCfg.Describe;
        // The purchase count always refers to product 1301, whatever entry was passed to Init;
        // with no record for it, 0 is shown.
        MsgClass.ProductBuyData curPropBuyData = Wars_Values.p_data.productBuyDataList.Find(delegate(MsgClass.ProductBuyData t) { return t.productID == 1301; /*体力丹ID*/ });
        int hasBuyCount = 0;
        if (null != curPropBuyData)
        {
            hasBuyCount = curPropBuyData.buyNum;
        }
        // Label text from string 734, followed by the count wrapped in a rich-text color tag.
        m_HasBuyCountText.text = Wars_Values.stringsDic[734] + ": <color=#ffe40d>" + hasBuyCount + "</color>"; 

        // GroupType 5 is priced in RMB: the amount times RmbPrice, shown with one decimal, so 1 ×
        // 6 gives "6.0". The currency icon is left unchanged on this path.
        if (m_PropCfg.GroupType == 5)
        {
            m_CurBuyCost.type = GoodsType.RMB;
            m_CurBuyCost.value = m_CurAmount * m_PropCfg.RmbPrice;
            m_NeedMoneyText.text = m_CurBuyCost.value.ToString("F1");
        }
        else
        {
            // -1 marks an unused currency, so an entry with both prices set is rejected and the
            // price display keeps its earlier state.
            if ((-1) != m_PropCfg.goldPrice && (-1) != m_PropCfg.MedalPrice)
            {
                DebugHandler.LogError("WarsStoreCfg配置中ID为" + m_PropCfg.ID + "的货币配置出错,可使用类型数量超过1");
                return;
            }
            // Negative values other than -1 are rejected; 0 passes.
            if ((m_PropCfg.goldPrice < 0 && (-1) != m_PropCfg.goldPrice) || (m_PropCfg.MedalPrice < 0 && (-1) != m_PropCfg.MedalPrice))
            {
                DebugHandler.LogError("WarsStoreCfg配置中ID为" + m_PropCfg.ID + "的货币配置出错,货币价格为负数且不为-1");
                return;
            }

            // m_PropCfg.goldPrice != -1 代表需要使用金币 / medal
            bool goldType = ((-1) == m_PropCfg.MedalPrice) ? true : false;

            // Medal applies only when MedalPrice is not -1; when both are -1, gold is used.
            m_MoneyTypeImage.sprite = goldType ? m_GoldIcon.sprite : m_MedalIcon.sprite;

            m_CurBuyCost.type = goldType ? GoodsType.GOLD_MONEY : GoodsType.MEDAL;
            // The unit price comes from CountStorePropPrice, not directly from the config fields,
            // and the total is shown without decimals.
            m_CurBuyCost.value = m_CurAmount * Singleton<CommonFunc>.Instance.CountStorePropPrice(m_PropCfg);
            m_NeedMoneyText.text = m_CurBuyCost.value.ToString("F0");
        }
    }

    void OnClickConfirmBtn(GameObject obj)
    {
        // RMB goes straight to the SDK as JSON and returns, skipping the balance check, the
        // callback and the server request.
        if (m_CurBuyCost.type == GoodsType.RMB)
        {
            JsonObject json = new JsonObject();

            //由第三方指定渠道商品类型
            json.Add("itemtype", 10000);

            //个性化
            json.Add("personalized", false);

            //优先支付方式
            json.Add("priorityMoney", 0);

            //币种
            json.Add("coin", 10000);

            //预定价格
            json.Add("preprice", 10000);

            //用户id
            json.Add("userid", Wars_Values.playerSDKInfo.userId);

            //来源
            json.Add("positive_scene", true);

            //GAME ID
            json.Add("gameid", LoginPanel.MGameId);

            //购买数量
            json.Add("goodscount", m_CurAmount);

            //商品名称
            json.Add("goodsname", m_PropCfg.Name);

            //商品类型
            json.Add("goodtype", 10000);

            //价格
            json.Add("price", m_PropCfg.RmbPrice);

            //标志
            json.Add("flag", 0);

            //场景ID
            json.Add("pay_scene_id", "10000");

            //商品ID
            json.Add("goodsid", m_PropCfg.ID);

            //描述
            json.Add("goodsdesc", m_PropCfg.Describe);

            json.Add("scene_detail", string.Empty);

            //额外的信息
            json.Add("goodsfile", string.Empty);
            json.Add("note", string.Empty);
            json.Add("goodsType", 0);


            string product = SimpleJson.SimpleJson.SerializeObject(json);

            SDKHandler.ins.Pay(product);
            return;
        }

        bool hasMoney = false;
        string warnString = string.Empty;
        // Any other currency keeps hasMoney false, so string 715 is shown and nothing is sent.
        switch (m_CurBuyCost.type)
        {
            case GoodsType.GOLD_MONEY:
                hasMoney = ((Wars_Values.p_data.p_moneyG - m_CurBuyCost.value) >= 0) ? true : false;
                warnString = Wars_Values.stringsDic[711];
                break;
            case GoodsType.MEDAL:
                hasMoney = ((Wars_Values.p_data.p_Medal - m_CurBuyCost.value) >= 0) ? true : false;
                warnString = Wars_Values.stringsDic[712];
                break;
            default:
                warnString = Wars_Values.stringsDic[715];
                DebugHandler.LogError("错误:商城暂未使用到该货币购买商品!");
                break;
        }

        if (!hasMoney)
        {
            Singleton<CommonFunc>.Instance.ShowMsgBox(warnString);
            return;
        }


        // On the server path, the request is sent with count 1 and a waiting box is shown until
        // the UnlockScreen answer hides the panel.
        if (m_DelegateFunc == null)
        {
            MsgClass.Req_BuyProduct bp = new MsgClass.Req_BuyProduct();
            bp.givePlayerID = -1;
            bp.moneyType = (int)m_CurBuyCost.type;
            bp.productID = m_PropCfg.ID;
            bp.count = m_CurAmount;
            NetManager.Send(bp, CToSEventCode.BuyProductReq);
            DebugHandler.Log("已发送购买商品请求");
            DebugHandler.Log("givePlayerID: " + bp.givePlayerID);
            DebugHandler.Log("moneyType: " + bp.moneyType);
            DebugHandler.Log("productID: " + bp.productID);
            DebugHandler.Log("count: " + bp.count);

            //显示等待消息框
            Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.BuyProduct);
        }
        else
        {
            m_DelegateFunc(m_CurAmount);
        }
    }

    void OnClickCancelBtn(GameObject obj)
    {
        // Only deactivates; the listeners remain for the next Init.
        gameObject.SetActive(false);
    }

    void _receiveUnlockScreen(SessionData sd)
    {
        // Ignores answers while hidden, because the listener is still registered.
        if (!gameObject.activeSelf)
            return;

        MsgClass.Ans_UnlockScreen ans = sd.getData<MsgClass.Ans_UnlockScreen>();
        // Only an answer to a buy request hides the panel.
        if (ans.srcCmd == (int)CToSEventCode.BuyProductReq)
        {
            DebugHandler.Log("2501 FastBuyEnergyPanel._receiveUnlockScreen");
            gameObject.SetActive(false);
        }
    }
}
