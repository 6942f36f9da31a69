// Stand-in for Unity IAP's UnityPurchasing, IStoreController and IExtensionProvider: a store on
// this machine that takes no money. Initialize answers the listener at the end of the frame with
// the products it was given. A purchase is answered at the end of the frame: it fails with
// PaymentDeclined (not paid) unless a test has set UnityPurchasing.payNextPurchase, in which case
// that one purchase is paid and ProcessPurchase gets it with a receipt in Unity IAP's own envelope
// ({"Store":"fake","TransactionID":..,"Payload":..}, as Unity's fake store writes it).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public static class UnityPurchasing
    {
        // Set by a test's own call: the next purchase is paid (then it falls back to unpaid).
        internal static bool payNextPurchase;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<ProductDefinition>(builder.products);
            FramePump.endOfFrameActions.Add(() =>
            {
                if (products.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                var store = new StandInStore(listener, new ProductCollection(products));
                listener.OnInitialized(store, store);
            });
        }

        sealed class StandInStore : IStoreController, IExtensionProvider
        {
            readonly IStoreListener _listener;
            readonly HashSet<Product> _pending = new HashSet<Product>();
            Product _inProgress;

            internal StandInStore(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (product == null)
                {
                    _listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                InitiatePurchase(product);
            }

            public void InitiatePurchase(Product product)
            {
                if (product == null || products.WithID(product.definition.id) != product)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (_inProgress != null || _pending.Contains(product))
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                    return;
                }
                _inProgress = product;
                bool paid = payNextPurchase;
                payNextPurchase = false;
                FramePump.endOfFrameActions.Add(() =>
                {
                    _inProgress = null;
                    if (!paid)
                    {
                        _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    product.transactionID = Guid.NewGuid().ToString("N");
                    product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"ThisIsFakeReceiptData\"}";
                    if (_listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending) _pending.Add(product);
                });
            }
        }
    }
}
