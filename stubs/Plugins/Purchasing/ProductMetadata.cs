// Stand-in for UnityEngine.Purchasing.ProductMetadata (Unity IAP): the store knows no prices, so the price is empty.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString { get { return string.Empty; } }
    }
}
