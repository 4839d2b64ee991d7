// Stand-in for Unity IAP's store interfaces, events and UnityPurchasing.Initialize; the stand-in store answers unpaid (the package is absent).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void InitiatePurchase(string productId);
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

    public abstract class UnityPurchasing
    {
        /// <summary>Builds the builder's products and reports them to <paramref name="listener"/> at once.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.Products);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The stand-in store. Every purchase is declined (unpaid) unless a test called <see cref="Pay"/>
    /// for that product first; only tests may call it.
    /// </summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public const decimal DefaultPrice = 0.99m;

        /// <summary>Prices by product id, read when the store initialises; other products cost <see cref="DefaultPrice"/>.</summary>
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();

        private static readonly HashSet<string> _paid = new HashSet<string>();
        private static int _transactions;

        private readonly IStoreListener _listener;
        private readonly ProductCollection _products;

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            _listener = listener;
            var products = new List<Product>();
            foreach (ProductDefinition definition in definitions)
            {
                decimal price;
                if (!Prices.TryGetValue(definition.id, out price))
                    price = DefaultPrice;
                string priceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
                products.Add(new Product(definition, new ProductMetadata(priceString, definition.id, definition.id, "USD", price)));
            }
            _products = new ProductCollection(products);
        }

        /// <summary>Test-only: the next purchase of <paramref name="productId"/> is paid.</summary>
        public static void Pay(string productId)
        {
            _paid.Add(productId);
        }

        public ProductCollection products
        {
            get { return _products; }
        }

        /// <summary>Declines the purchase, or, after <see cref="Pay"/>, hands it to ProcessPurchase.</summary>
        public void InitiatePurchase(Product product)
        {
            if (product == null)
                return;
            if (!_paid.Remove(product.definition.id))
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            _transactions++;
            product.transactionID = "StandIn." + _transactions;
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public void InitiatePurchase(string productId)
        {
            InitiatePurchase(_products.WithID(productId));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        /// <summary>Reports success: the stand-in store keeps no earlier purchases to restore.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }
    }
}
