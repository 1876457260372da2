// Stand-in for UnityEngine.Purchasing.PurchaseFailureReason (Unity IAP): this store declines every payment.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }
}
