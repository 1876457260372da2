// Stand-in for UnityEngine.Purchasing.Product (Unity IAP): a product on sale, with no price known and a receipt
// only if a test gave one.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return StandardPurchasingModule.Receipts.Contains(definition.id); } }

        internal Product(string id)
        {
            definition = new ProductDefinition(id);
        }
    }
}
