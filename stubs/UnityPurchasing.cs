// Stand-in for Unity IAP (UnityEngine.Purchasing), the app store's billing, with only the members that
// StoreManager calls. No store is reached: every purchase answers unpaid (OnPurchaseFailed), unless a
// test's own call sets TestPays; no host or setting does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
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

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // availableToPurchase is always true here, whereas Unity IAP sets it from what the
            // store reports.
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id }, availableToPurchase = true });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Set only by a test's own call: the store then charges the next purchases.
        public static bool TestPays;

        /// <summary>
        /// Answers within this call: OnInitializeFailed when no product was added, otherwise
        /// OnInitialized with one Store acting as both controller and extension provider. Unity IAP
        /// answers later, once the store has replied.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.all.Count == 0)
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else
            {
                Store store = new Store(listener, builder.products);
                listener.OnInitialized(store, store);
            }
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                // The listener hears the outcome before InitiatePurchase returns, whereas Unity
                // IAP reports it later, after the store's own purchase flow.
                if (TestPays)
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(IStoreExtension)this;
            }

            // Nothing was bought on this store, so nothing is restored.
            public void RestoreTransactions(Action<bool> callback)
            {
                callback(false);
            }
        }
    }
}
