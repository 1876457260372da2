// Stand-in for UnityEngine.Purchasing.PurchaseProcessingResult (Unity IAP).
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete,
    }
}
