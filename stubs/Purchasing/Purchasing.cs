// Stands in for the in-app billing service (namespace UnityEngine.Purchasing), with the members that
// src/UnityInAppsIntegration.cs calls. Billing is not rebuilt: Initialize hands the listener, on the
// next frame, a store holding the products that the code configured; every purchase is answered
// unpaid (OnPurchaseFailed) on the next frame. Nothing here ever calls ProcessPurchase: only a
// test's own call can make a purchase succeed, with the public constructors below, e.g.
//   listener.ProcessPurchase(new PurchaseEventArgs(new Product("some.id", ProductType.Consumable)));
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIns;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Initialize hands the listener one Store, which serves as its controller, its extension
    /// provider and its Apple extensions at once; purchases and restores on it come back through
    /// the listener or callback a frame later.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary>A product's id in each store: { { id, storeName }, ... }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) byStore[store] = id;
        }

        internal string For(string store) => byStore.TryGetValue(store, out var id) ? id : null;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId ?? id;
            this.type = type;
        }

        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition, bool availableToPurchase = true)
        {
            this.definition = definition ?? throw new ArgumentNullException(nameof(definition));
            this.availableToPurchase = availableToPurchase;
        }

        public Product(string id, ProductType type) : this(new ProductDefinition(id, type)) { }

        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; }
    }

    public class ProductCollection
    {
        readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<Product> products)
        {
            foreach (var p in products) byId[p.definition.id] = p;
        }

        /// <summary>The product with that id (or store-specific id), or null.</summary>
        public Product WithID(string id)
        {
            if (id == null) return null;
            if (byId.TryGetValue(id, out var p)) return p;
            return byId.Values.FirstOrDefault(x => x.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct ?? throw new ArgumentNullException(nameof(purchasedProduct));
        }

        public Product purchasedProduct { get; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        /// <summary>
        /// The module argument is ignored here, whereas in Unity it decides which store the builder
        /// configures products for.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        /// <summary>Adds a product; the store stand-in plays the Android store, so its id there is kept.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeIDs?.For(GooglePlay.Name) ?? id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>On the next frame the listener gets the store with the configured products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var definitions = builder.products.ToList();
            UnityEngine.Device.Log("billing: initialize with " + definitions.Count + " products");
            ServiceLoop.Later(() =>
            {
                if (definitions.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                var store = new Store(listener, definitions.Select(d => new Product(d)));
                listener.OnInitialized(store, store);
            });
        }
    }

    /// <summary>The store that the listener holds: it knows the products and takes no payment.</summary>
    sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        internal Store(IStoreListener listener, IEnumerable<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (product == null) { UnityEngine.Device.Log("billing: purchase of no product ignored"); return; }
            var known = products.WithID(product.definition.id);
            UnityEngine.Device.Log("billing: purchase " + product.definition.id + " answered unpaid");
            // Unlike Unity, no purchase flow is shown: a product this store does not know or
            // cannot sell fails with ProductUnavailable, and any other product fails with
            // PaymentDeclined.
            var reason = known == null || !known.availableToPurchase
                ? PurchaseFailureReason.ProductUnavailable
                : PurchaseFailureReason.PaymentDeclined;
            ServiceLoop.Later(() => listener.OnPurchaseFailed(product, reason));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T extension) return extension;
            throw new ArgumentException("No extension " + typeof(T).Name + " in the billing stand-in");
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            UnityEngine.Device.Log("billing: restore transactions; nothing was bought");
            // In Unity, an Apple restore replays each earlier purchase through ProcessPurchase
            // before the callback; here the callback gets true and nothing is replayed.
            ServiceLoop.Later(() => callback?.Invoke(true));
        }
    }
}
