// Stand-in for Unity IAP's Product, ProductDefinition, ProductCollection and ProductType: the
// products the store knows, with the receipt of a purchase once one is paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        /// <summary>
        /// Unity IAP's ProductType also has NonConsumable and Subscription; only Consumable exists
        /// here.
        /// </summary>
        Consumable
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; }

        public string storeSpecificId { get; }

        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }

        public string transactionID { get; internal set; }

        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly List<Product> _all = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions) _all.Add(new Product(d));
        }

        public Product WithID(string id) { return _all.Find(p => p.definition.id == id); }
    }
}
