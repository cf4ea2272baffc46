// Stand-in of the Unity IAP service: the store initialises with the products it is given, and every purchase fails (unpaid, PaymentDeclined) unless a test's own call sets StandardPurchasingModule.testPurchasesSucceed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum FakeStoreUIMode { StandardUser }
    /// <summary>
    /// Unity's enum also has Pending, but here no purchase can stay pending, because the value that
    /// ProcessPurchase returns is never read.
    /// </summary>
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IStoreExtension { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
    public interface IAppleExtensions : IStoreExtension { void RegisterPurchaseDeferredListener(Action<Product> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;
        public static StandardPurchasingModule Instance() { return instance ??= new StandardPurchasingModule(); }
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
        // TEST-ONLY SWITCH: only a test's own code sets this. When false (always, outside tests) every purchase fails unpaid.
        public static bool testPurchasesSucceed = false;
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        /// <summary>
        /// Every T gets the one shared StoreExtensions, and a T it does not implement throws
        /// InvalidCastException, unlike Unity, which returns the store module's configuration of
        /// that type.
        /// </summary>
        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)StoreExtensions.Instance; }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = id;
            // The Google Play ID is taken on any platform, or the product id when there is none,
            // unlike Unity, which takes the ID for the store in use.
            if (storeIDs != null) foreach (var kv in storeIDs) if (kv.Key == GooglePlay.Name) storeId = kv.Value;
            products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }
    }

    // The store's configuration and extension objects in one: they record and do nothing.
    class StoreExtensions : IGooglePlayConfiguration, IAppleExtensions, IExtensionProvider
    {
        internal static readonly StoreExtensions Instance = new StoreExtensions();
        public void SetPublicKey(string key) { }
        /// <summary>
        /// The callback is dropped, so no deferred purchase is ever reported.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
    }

    class StoreController : IStoreController
    {
        readonly IStoreListener listener;
        int orders;
        internal StoreController(IStoreListener listener, Product[] all) { this.listener = listener; products = new ProductCollection(all); }
        public ProductCollection products { get; }
        public void InitiatePurchase(Product product)
        {
            if (!StandardPurchasingModule.testPurchasesSucceed) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
            // Test purchase: a made-up Google Play receipt, nested as the store nests it (receipt JSON > Payload JSON > json JSON).
            string order = "TEST." + (++orders);
            string json = Quote("{\"orderId\":" + Quote(order) + ",\"packageName\":\"local.test\",\"productId\":" + Quote(product.definition.storeSpecificId) + ",\"purchaseToken\":" + Quote("test-token-" + orders) + "}");
            string payload = Quote("{\"json\":" + json + ",\"signature\":\"\"}");
            product.transactionID = order;
            product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":" + Quote(order) + ",\"Payload\":" + payload + "}";
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
        static string Quote(string s) { return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Metadata is fixed here, with the title and description set to the id and every price
            // 0.99 USD, unlike Unity, which reads it from the store.
            Product[] all = builder.products.Select(d => new Product
            {
                definition = d,
                availableToPurchase = true,
                metadata = new ProductMetadata { localizedTitle = d.id, localizedDescription = d.id, isoCurrencyCode = "USD", localizedPrice = 0.99m, localizedPriceString = "$0.99" }
            }).ToArray();
            if (all.Length == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            listener.OnInitialized(new StoreController(listener, all), StoreExtensions.Instance);
        }
    }
}
