// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP): Initialize answers OnInitialized at once with the builder's products.
namespace UnityEngine.Purchasing
{
    public class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener, new ProductCollection(builder.Products));
            listener.OnInitialized(store, store);
        }
    }
}
