// Stand-in for Unity IAP (UnityEngine.Purchasing): only what the game calls. The store is StandInStore: it reports the configured products, with the prices that store_prices.json at the data folder's root sets by the Google Play product id (as a store console does), and declines every purchase unless a test has switched it to approve.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    /// <summary>The product id used in each store.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> storeIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) storeIds[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return storeIds.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> Products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            // The module argument is ignored and each call returns a new builder, unlike Unity,
            // whose builder is configured by the module it is given.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The product type is dropped, and only the Google Play id becomes the store id, with
            // the product id as the fallback; Unity keeps the type and each store's id.
            Products.Add(new Product(id, storeIDs.FirstOrDefault(s => s.Key == GooglePlay.Name).Value ?? id));
            return this;
        }
    }

    /// <summary>The price that store_prices.json sets for the product ({"shop_item_1": {"price": 1.99, "currency": "USD"}}); a product it
    /// does not list reports 0 EUR with no price text.</summary>
    public class ProductMetadata
    {
        public decimal localizedPrice { get; } = 0m;
        public string isoCurrencyCode { get; } = "EUR";
        public string localizedPriceString { get; } = string.Empty;

        internal ProductMetadata(JToken price)
        {
            if (price == null) return;
            localizedPrice = (decimal)price["price"];
            isoCurrencyCode = (string)price["currency"];
            // The currency's symbol, from a region that uses it, before the price.
            string symbol = CultureInfo.GetCultures(CultureTypes.SpecificCultures).Select(c => new RegionInfo(c.Name))
                .FirstOrDefault(r => r.ISOCurrencySymbol == isoCurrencyCode)?.CurrencySymbol ?? isoCurrencyCode + " ";
            localizedPriceString = symbol + localizedPrice.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }

    public class Product
    {
        internal readonly string Id;
        internal readonly string StoreId;

        internal Product(string id, string storeId)
        {
            Id = id;
            StoreId = storeId;
        }

        public bool availableToPurchase
        {
            // Always true in this stub, unlike Unity, where it is false for a product the store
            // did not return.
            get { return true; }
        }

        public ProductMetadata metadata { get; internal set; }

        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(IEnumerable<Product> products)
        {
            all = products.ToArray();
        }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.Id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            string file = Path.Combine(Application.dataFolder, "store_prices.json");
            JObject prices = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
            foreach (Product product in builder.Products) product.metadata = new ProductMetadata(prices[product.StoreId]);
            var store = new StandInStore(listener, builder.Products);
            // OnInitializeFailed is never called here: initialization always succeeds on a later
            // frame, while Unity reports a failure when the store is unavailable.
            Firebase.StubFrames.Later(() => listener.OnInitialized(store, store));
        }
    }
}
