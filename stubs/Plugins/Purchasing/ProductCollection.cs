// Stand-in for UnityEngine.Purchasing.ProductCollection (Unity IAP): the store's products by id.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> Products;

        internal ProductCollection(List<Product> products)
        {
            Products = products;
        }

        public Product WithID(string id)
        {
            return Products.Find(product => product.definition.id == id);
        }
    }
}
