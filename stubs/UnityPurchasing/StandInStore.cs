// Stand-in for the app store behind Unity IAP (UnityEngine.Purchasing): purchases are declined unless a test's own call sets ApprovePurchases.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Off by default; only a test sets it. Game code and the host never do.</summary>
        public static bool ApprovePurchases;

        static readonly HashSet<string> issuedReceipts = new HashSet<string>();
        readonly IStoreListener listener;

        internal StandInStore(IStoreListener listener, IEnumerable<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        /// <summary>Answers on a later frame: declined, or, when approved, a receipt that only this store's validator accepts.</summary>
        public void InitiatePurchase(Product product)
        {
            bool approve = ApprovePurchases;
            Firebase.StubFrames.Later(() =>
            {
                if (!approve)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                string transaction = Guid.NewGuid().ToString("N");
                product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + transaction + "\",\"ProductId\":\"" + product.Id + "\"}";
                lock (issuedReceipts) issuedReceipts.Add(product.receipt);
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        internal static string TransactionOf(string receipt)
        {
            lock (issuedReceipts)
            {
                if (receipt == null || !issuedReceipts.Contains(receipt)) return null;
            }
            return (string)Newtonsoft.Json.Linq.JObject.Parse(receipt)["TransactionID"];
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        /// <summary>Nothing was bought before, so the restore succeeds with nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Firebase.StubFrames.Later(() => callback?.Invoke(true));
        }
    }
}
