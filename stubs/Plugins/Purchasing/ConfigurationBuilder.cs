// Stand-in for UnityEngine.Purchasing.ConfigurationBuilder (Unity IAP): collects the products to sell.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Products are listed only by id; the module and the ProductType are ignored.
    /// </summary>
    public class ConfigurationBuilder
    {
        internal readonly List<Product> Products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new Product(id));
            return this;
        }
    }
}
