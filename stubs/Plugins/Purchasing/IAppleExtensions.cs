// Stand-in for UnityEngine.Purchasing.IAppleExtensions (Unity IAP): the Apple store's restore call.
namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions
    {
        void RestoreTransactions(System.Action<bool> callback);
    }
}
