// Stand-in for Unity's in-app purchasing (no store here): it initializes at once with the added
// products, none of them bought; a purchase is refused as unpaid. Only a test's own call to
// ApprovePurchases (internal, seen by the tests alone) lets a purchase through.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum InitializationFailureReason { }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
        public bool hasReceipt;
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Only tests set this: the stand-in never takes a payment by itself.</summary>
        internal static bool ApprovePurchases;

        /// <summary>
        /// OnInitializeFailed is never called here, while Unity calls it when purchasing is
        /// unavailable or no products are available.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new Store(listener, builder.products), new Store(listener, builder.products));

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public Store(IStoreListener listener, List<Product> all)
            {
                this.listener = listener;
                products.all = all;
            }

            public void InitiatePurchase(Product product)
            {
                if (!ApprovePurchases)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.hasReceipt = true;
                // The result of ProcessPurchase is ignored here, while Unity holds a purchase
                // returned as Pending and delivers it again.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }

            /// <summary>
            /// This is always null here, while Unity returns the store's extension, such as
            /// IAppleExtensions on Apple platforms.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => default;
        }
    }
}
