// Stand-in for the store behind Unity IAP (UnityEngine.Purchasing): it knows the builder's products and answers
// every purchase unpaid; a restore finds nothing new.
namespace UnityEngine.Purchasing
{
    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener Listener;

        public ProductCollection products { get; }

        public StandInStore(IStoreListener listener, ProductCollection productCollection)
        {
            Listener = listener;
            products = productCollection;
        }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("IAP: purchase " + product.definition.id + " declined");
            Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(System.Action<bool> callback)
        {
            callback(true);
        }
    }
}
