/*
 * Displays one store item row and routes its buy and give buttons. Show fills in the name, icon,
 * nation label and price. It shows the give button only when bit 0 of the item's BitFlag is set,
 * and moves the buy button when the give button is hidden. Buying opens ConfirmBuyPanel for
 * in-game currencies or starts a web order for RMB items. Giving opens the store's SendGoodsPanel
 * for the same config.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商城中的道具脚本,用于展示单个道具
/// </summary>
public class StoreProp : MonoBehaviour
{

    public Image m_GoldIcon;
    public Image m_MedalIcon;

    public Text m_NameText;//道具名称文本
    public RawImage m_IconImage;//道具图标
    public RectTransform m_BuyBtnTrans;//购买按钮
    public GameObject m_GiveBtn;//赠送按钮
    /// <summary>
    /// 这里不用RawImage只是因为想显示RMB,GOLD,MEDAL这种icon,这样面板上需要3个RawImage,面板布局过于复杂,这样方便一些
    /// </summary>
    public Image m_MoneyTypeImage;//货币类型图标
    public Text m_MoneyCostText;//货币价格
    public Text m_NationText;//国家
    /// <summary>
    /// Set by Show. The click handlers read it, so Show must run before any button is pressed.
    /// </summary>
    private NorneDor.WarsStoreCfg m_PropCfg;

    private void Awake()
    {
        UGUIListener.Get(m_BuyBtnTrans.gameObject).onClick = OnClickBuyBtn;
        UGUIListener.Get(m_GiveBtn).onClick = OnClickGiveBtn;
    }

    private void OnDestroy()
    {
        UGUIListener.Get(m_BuyBtnTrans.gameObject).onClick = null;
        UGUIListener.Get(m_GiveBtn).onClick = null;
    }

    /// <summary>
    /// 展示对应道具数据
    /// </summary>
    public void Show(NorneDor.WarsStoreCfg propCfg)
    {
        m_PropCfg = propCfg;
        m_NameText.text = propCfg.Name;
        m_IconImage.texture = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, propCfg.Icon) as Texture;

        //先国家
        if (m_PropCfg.Nation == -1)
        {
            m_NationText.gameObject.SetActive(false);
        }
        else if (m_PropCfg.Nation != -1)
        {
            int count = NorneDor.CfgMgr.Instance.GetUniqueDic<NorneDor.NationCfg>(NorneDor.CfgType.Nation).Count;
            if (m_PropCfg.Nation >= 0 && m_PropCfg.Nation < count)
            {
                m_NationText.gameObject.SetActive(true);
                m_NationText.text = NorneDor.CfgMgr.Instance.GetFromUniqueDic<NorneDor.NationCfg>(NorneDor.CfgType.Nation, m_PropCfg.Nation).Name;
            }
            else
            {
                m_NationText.gameObject.SetActive(false);
                DebugHandler.LogError("错误:国家的编号不在NationCfg的配置范围内!");
            }
        }

        // RMB items hide the currency icon, center the bold price text with a suffix string and
        // move the buy button.
        if (propCfg.GroupType == 5)
        {
            m_MoneyTypeImage.gameObject.SetActive(false);
            m_MoneyCostText.rectTransform.anchoredPosition = new Vector2(0, m_MoneyCostText.rectTransform.anchoredPosition.y);
            m_MoneyCostText.fontStyle = FontStyle.Bold;
            m_MoneyCostText.text = m_PropCfg.RmbPrice.ToString() + Wars_Values.stringsDic[730];
            m_BuyBtnTrans.anchoredPosition = new Vector2(-150, m_BuyBtnTrans.anchoredPosition.y); 
        }
        else
        {
            // Same one-currency rule as the send panel. On a config error the method returns here,
            // so the give button state below is not updated.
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
            m_MoneyCostText.fontStyle = FontStyle.Normal;
            m_BuyBtnTrans.anchoredPosition = new Vector2(-58, m_BuyBtnTrans.anchoredPosition.y); 

            // Medal is used unless MedalPrice is -1. The price text shows the result of
            // CountStorePropPrice.
            bool isGold = (-1 == m_PropCfg.MedalPrice);
            m_MoneyTypeImage.sprite = (isGold == true) ? m_GoldIcon.sprite : m_MedalIcon.sprite;
            m_MoneyTypeImage.gameObject.SetActive(true);
            m_MoneyCostText.rectTransform.anchoredPosition = new Vector2(29, m_MoneyCostText.rectTransform.anchoredPosition.y);
            m_MoneyCostText.text = Singleton<CommonFunc>.Instance.CountStorePropPrice(m_PropCfg).ToString();
        }


        //更新赠送按钮
        GamePlayUtility.BitFlagObject bitObj = new GamePlayUtility.BitFlagObject();
        bitObj.BitFlagValue = m_PropCfg.BitFlag;
        bool curIsGive = bitObj.GetBitStatus(0);/*0 bit 为赠送bit*/
        m_GiveBtn.gameObject.SetActive(curIsGive);
        if (curIsGive == false)
        {
            // Without the give button, the buy button moves to the same spot it takes for RMB
            // items.
            m_BuyBtnTrans.anchoredPosition = new Vector2(-150, m_BuyBtnTrans.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Refreshes only the price text and its position, recomputed through CountStorePropPrice. The
    /// currency icon and buy button stay as Show left them.
    /// </summary>
    public void UpdatePriceShow()
    {
        m_MoneyCostText.rectTransform.anchoredPosition = new Vector2(29, m_MoneyCostText.rectTransform.anchoredPosition.y);
        m_MoneyCostText.text = Singleton<CommonFunc>.Instance.CountStorePropPrice(m_PropCfg).ToString();
    }

    /// <summary>
    /// 点击购买道具按钮
    /// </summary>
    void OnClickBuyBtn(GameObject obj)
    {
        if (m_PropCfg.GroupType != 5)
        {
            UIManager.ins.GetCompByName<ConfirmBuyPanel>("ConfirmBuyPanel").Init(m_PropCfg);
        }
        else
        {
            // The coroutine runs on this component, so it stops if this row's GameObject is
            // disabled or destroyed.
            StartCoroutine(Purchaser.Instance.SendOrderToWeb(m_PropCfg.ID));
        }
    }

    /// <summary>
    /// 点击赠送道具按钮
    /// </summary>
    void OnClickGiveBtn(GameObject obj)
    {
        UIManager.ins.GetCompByName<GameStorePanel>("GameStorePanel").m_SendGoodsPanel.Init(m_PropCfg);
    }
}
