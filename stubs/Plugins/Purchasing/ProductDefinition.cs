// Stand-in for UnityEngine.Purchasing.ProductDefinition (Unity IAP): a product's ids (the same id on every store).
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get { return id; } }

        internal ProductDefinition(string productId)
        {
            id = productId;
        }
    }
}
