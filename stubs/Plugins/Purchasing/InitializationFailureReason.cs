// Stand-in for UnityEngine.Purchasing.InitializationFailureReason (Unity IAP): this store never fails to start.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
    }
}
