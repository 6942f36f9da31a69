// Stand-in for Unity IAP's ConfigurationBuilder, StandardPurchasingModule, IDs and the store
// names: the list of products the game asks the store for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return _instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules are ignored here; Unity IAP's builder keeps the module it is given.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = id;
            // The GooglePlay id is used on every platform; Unity IAP picks the id of the store in
            // use.
            if (storeIDs != null && storeIDs.TryGet(GooglePlay.Name, out string forStore)) storeSpecificId = forStore;
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }
    }

    /// <summary>A product's id in each store, by store name.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

        internal bool TryGet(string store, out string id) { return _byStore.TryGetValue(store, out id); }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return _byStore.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return _byStore.GetEnumerator(); }
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }
}
