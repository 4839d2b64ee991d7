// Stand-in for Unity IAP's configuration types: ConfigurationBuilder, IDs, store names, StandardPurchasingModule (the package is absent).
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    /// <summary>Store-specific product ids, keyed by store name.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                _byStore[store] = id;
        }

        internal string IdFor(string store, string fallback)
        {
            string id;
            return _byStore.TryGetValue(store, out id) ? id : fallback;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _byStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules are ignored here; unlike Unity IAP, where they supply the stores,
            // AddProduct picks the store from Application.platform.
            return new ConfigurationBuilder();
        }

        /// <summary>Adds a product; its store-specific id is the one given for this device's store.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // OSXPlayer takes the AppleAppStore id here, while Unity IAP keys Mac ids under
            // MacAppStore.Name.
            bool apple = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer;
            string storeId = storeIDs == null ? id : storeIDs.IdFor(apple ? AppleAppStore.Name : GooglePlay.Name, id);
            Products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }
    }
}
