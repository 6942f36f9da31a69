// Stand-in for Unity IAP's UnityEngine.Purchasing.IStoreListener (what the game implements to hear
// from the store) and the answers it is handed.
namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable = 1
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        ExistingPurchasePending = 1,
        ProductUnavailable = 2,
        UserCancelled = 4,
        PaymentDeclined = 5
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
    }
}
