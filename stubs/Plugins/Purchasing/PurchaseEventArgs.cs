// Stand-in for UnityEngine.Purchasing.PurchaseEventArgs (Unity IAP): a paid purchase, which this store never makes.
namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
    }
}
