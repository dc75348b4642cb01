// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in that answers unpaid; only tests can give a receipt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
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

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() => _instance;
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        /// <summary>
        /// This is true only after GiveReceipt for this id, from one static set shared by all
        /// products; in Unity IAP the receipt comes from the store.
        /// </summary>
        public bool hasReceipt => UnityPurchasing.HasReceipt(definition.id);

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> _products;

        internal ProductCollection(IEnumerable<Product> products)
        {
            _products = products.ToList();
        }

        public Product WithID(string id) => _products.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        /// <summary>
        /// Each call gives a new empty builder and ignores the modules passed in; in Unity IAP the
        /// module configures the builder.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.RemoveAll(p => p.id == id);
            Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly HashSet<string> Receipts = new HashSet<string>();

        internal static bool AppleRestoreAnswer { get; set; }

        internal static void GiveReceipt(string productId) => Receipts.Add(productId);

        internal static void ClearReceipts() => Receipts.Clear();

        internal static bool HasReceipt(string productId) => Receipts.Contains(productId);

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(new ProductCollection(builder.Products.Select(d => new Product(d))));
            // OnInitialized is called at once, inside Initialize, and OnInitializeFailed is never
            // called; Unity IAP answers later, once the store has replied.
            listener.OnInitialized(controller, new ExtensionProvider());
        }

        class StoreController : IStoreController
        {
            public ProductCollection products { get; }

            public StoreController(ProductCollection products)
            {
                this.products = products;
            }
        }

        class ExtensionProvider : IExtensionProvider
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                return typeof(T) == typeof(IAppleExtensions) ? (T)(object)new AppleExtensions() : default;
            }
        }

        class AppleExtensions : IAppleExtensions
        {
            /// <summary>
            /// This stub answers at once with AppleRestoreAnswer; Unity IAP answers after the store
            /// has replied.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback(AppleRestoreAnswer);
        }
    }
}
