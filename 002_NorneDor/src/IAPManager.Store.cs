using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using LitJson;
using NorneDor;

/// <summary>
/// The store half of IAPManager (IStoreListener). The store is set up on the first purchase with
/// the real-money goods of WarsStoreCfg (GroupType EnumProductGroup.GooglePlay), each a consumable
/// whose product id is its WarsStoreCfg id; a purchase asked for while the store is setting up is
/// made once it is ready. A paid purchase calls SuccessHandler with RetCode.RET_SUCCESS and the
/// receipt (its Payload in Unity IAP's envelope, as it comes, and no signature); a purchase the
/// player cancelled calls CanceledHandler; any other failure, or a store that cannot be set up,
/// calls FailedHandler.
/// </summary>
public partial class IAPManager
{
    private IStoreController m_StoreController;
    private bool m_IsInitializing = false;
    private string m_WaitingProductId = null;

    public void BuyProduct(string productId)
    {
        if (m_StoreController != null)
        {
            m_StoreController.InitiatePurchase(productId);
            return;
        }
        m_WaitingProductId = productId;
        if (!m_IsInitializing)
        {
            InitStore();
        }
    }

    private void InitStore()
    {
        m_IsInitializing = true;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        Dictionary<int, WarsStoreCfg> storeCfgs = CfgMgr.Instance.GetUniqueDic<WarsStoreCfg>(CfgType.WarsStore);
        if (storeCfgs != null)
        {
            foreach (WarsStoreCfg cfg in storeCfgs.Values)
            {
                if (cfg.GroupType == (int)EnumProductGroup.GooglePlay)
                {
                    builder.AddProduct(cfg.ID.ToString(), ProductType.Consumable);
                }
            }
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_IsInitializing = false;
        m_StoreController = controller;
        if (m_WaitingProductId != null)
        {
            string productId = m_WaitingProductId;
            m_WaitingProductId = null;
            m_StoreController.InitiatePurchase(productId);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("IAPManager: the store could not be set up: " + error);
        m_IsInitializing = false;
        m_WaitingProductId = null;
        if (FailedHandler != null)
        {
            FailedHandler();
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string receiptData = string.Empty;
        string receiptSignData = string.Empty;
        JsonData receipt = JsonMapper.ToObject(e.purchasedProduct.receipt);
        if (receipt.ContainsKey("Payload"))
        {
            receiptData = (string)receipt["Payload"];
        }
        DebugHandler.Log("IAPManager: product " + e.purchasedProduct.definition.id + " paid, transaction " + e.purchasedProduct.transactionID);
        if (SuccessHandler != null)
        {
            SuccessHandler((int)RetCode.RET_SUCCESS, receiptData, receiptSignData);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        DebugHandler.Log("IAPManager: the purchase of product " + (i != null ? i.definition.id : "?") + " failed: " + p);
        if (p == PurchaseFailureReason.UserCancelled)
        {
            if (CanceledHandler != null)
            {
                CanceledHandler();
            }
        }
        else if (FailedHandler != null)
        {
            FailedHandler();
        }
    }
}
