using System.Collections;
using UnityEngine;
using LitJson;
using NorneDor;

/// <summary>
/// Buys a real-money store good (WarsStoreCfg GroupType EnumProductGroup.GooglePlay). The order is
/// placed with the web service first: a form POST to GameSetting.LoginWebUrl + OrderPath with
/// gameId, serverId, playerId, productId (the WarsStoreCfg id) and channel, answered by JSON with
/// "ret" (ErrorCode.NoError when placed) and "orderId". A placed order starts the app store
/// purchase of that product through IAPManager (found in the scene, or made on first use), whose
/// handlers Purchaser sets: a paid purchase shows "purchase complete", a declined or cancelled one
/// "purchase failed". The placed order and the paid one are reported to analytics. A web service
/// that does not answer within GameSetting.ConnectWebMaxTime, answers with an error or refuses the
/// order ends with the "purchase failed" message and no store purchase.
/// </summary>
public class Purchaser : Singleton<Purchaser>
{
    public const string OrderPath = "/pay/createOrder";

    /// <summary>
    /// "Purchase failed." (Strings)
    /// </summary>
    private const int BuyFailedMsg = 732;

    /// <summary>
    /// "Purchase complete." (Strings)
    /// </summary>
    private const int BuySuccessMsg = 731;

    private IAPManager m_IAPManager;

    private string m_OrderId;

    public IEnumerator SendOrderToWeb(int productId)
    {
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.ConnectWeb);

        WWWForm orderForm = new WWWForm();
        orderForm.AddField("gameId", LoginPanel.MGameId);
        orderForm.AddField("serverId", Wars_Values.p_data.serverID);
        orderForm.AddField("playerId", Wars_Values.p_data.id);
        orderForm.AddField("productId", productId);
        orderForm.AddField("channel", Wars_Values.p_data.channelName);

        string orderUrl = GameSetting.ins.LoginWebUrl + OrderPath;
        using (WWW orderWWW = new WWW(orderUrl, orderForm))
        {
            float beginTime = Time.realtimeSinceStartup;
            while (!orderWWW.isDone)
            {
                if (Time.realtimeSinceStartup - beginTime > GameSetting.ins.ConnectWebMaxTime)
                {
                    DebugHandler.LogError("Purchaser: the order of product " + productId + " timed out: " + orderUrl);
                    OrderFailed();
                    yield break;
                }
                yield return null;
            }

            if (orderWWW.error != null)
            {
                DebugHandler.LogError("Purchaser: the order of product " + productId + " failed: " + orderWWW.error);
                OrderFailed();
                yield break;
            }

            JsonData returnData = JsonMapper.ToObject(orderWWW.text);
            int retValue = (int)ErrorCode.DataAnalysisError;
            string orderId = string.Empty;
            if (!GamePlayUtility.GetJsonInt(ref retValue, returnData, "ret")
                || retValue != (int)ErrorCode.NoError
                || !GamePlayUtility.GetJsonString(ref orderId, returnData, "orderId"))
            {
                DebugHandler.LogError("Purchaser: the order of product " + productId + " was refused, ret:" + retValue);
                OrderFailed();
                yield break;
            }

            DebugHandler.Log("Purchaser: order " + orderId + " placed for product " + productId);
            MessageBox.GotoNext(MessageBoxType.ConnectWeb);
            m_OrderId = orderId;
            // Real-money prices are shown in US dollars (Strings 730).
            WarsStoreCfg cfg = CfgMgr.Instance.GetFromUniqueDic<WarsStoreCfg>(CfgType.WarsStore, productId);
            GameAnalysticsHandler._ins.SetPlayerChargeRequest(orderId, productId.ToString(), cfg.RmbPrice, "USD", 0, EnumProductGroup.GooglePlay.ToString());
            GetIAPManager().BuyProduct(productId.ToString());
        }
    }

    private void OrderFailed()
    {
        MessageBox.GotoNext(MessageBoxType.ConnectWeb);
        MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(BuyFailedMsg);
    }

    private void PayFailed()
    {
        MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(BuyFailedMsg);
    }

    private void PaySuccess(int retCode, string receiptData, string receiptSignData)
    {
        GameAnalysticsHandler._ins.SetPlayerChargeSuccess(m_OrderId);
        MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(BuySuccessMsg);
    }

    private IAPManager GetIAPManager()
    {
        if (m_IAPManager == null)
        {
            m_IAPManager = Object.FindObjectOfType<IAPManager>();
            if (m_IAPManager == null)
            {
                GameObject obj = new GameObject("IAPManager");
                Object.DontDestroyOnLoad(obj);
                m_IAPManager = obj.AddComponent<IAPManager>();
            }
            m_IAPManager.SuccessHandler = PaySuccess;
            m_IAPManager.FailedHandler = PayFailed;
            m_IAPManager.CanceledHandler = PayFailed;
        }
        return m_IAPManager;
    }
}
