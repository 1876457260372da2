// Stand-in for UnityEngine.Purchasing.ProductType (Unity IAP).
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable,
    }
}
