// Stand-in for Unity IAP's Product, ProductDefinition, ProductMetadata, ProductCollection and
// ProductType: the products the store knows, with the receipt of a purchase once one is paid.
// The stand-in store has no prices to tell, so the metadata is empty.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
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

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = string.Empty;

        public string localizedTitle { get; internal set; } = string.Empty;

        public string localizedDescription { get; internal set; } = string.Empty;

        public string isoCurrencyCode { get; internal set; } = string.Empty;

        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; }

        public bool availableToPurchase { get { return true; } }

        public string transactionID { get; internal set; }

        public string receipt { get; internal set; }

        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public class ProductCollection
    {
        readonly List<Product> _all = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions) _all.Add(new Product(d));
        }

        public Product[] all { get { return _all.ToArray(); } }

        public Product WithID(string id) { return _all.Find(p => p.definition.id == id); }

        public Product WithStoreSpecificID(string id) { return _all.Find(p => p.definition.storeSpecificId == id); }
    }
}
