// Stand-in for Prime31's cross-platform IAP: every purchase answers unpaid and restore finds nothing, unless a test marked the product as paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class IAPProduct
    {
        public string productId;
        public string price = "";
        public string currencyCode = "";

        public IAPProduct(string productId)
        {
            this.productId = productId;
        }
    }

    public static class IAP
    {
        private const string UnpaidError = "payment not made (billing stand-in)";

        private static readonly List<GooglePurchase> paidProducts = new List<GooglePurchase>();

        public static List<GooglePurchase> androidPurchasedItems
        {
            get { return paidProducts; }
        }

        // For tests only: marks a product id as owned (or, with paid false, as not owned again), so a later purchase or restore of it succeeds.
        public static void SetPaidForTest(string productId, bool paid = true)
        {
            paidProducts.RemoveAll(p => p.productId == productId);
            if (paid)
            {
                paidProducts.Add(new GooglePurchase(productId, GooglePurchase.GooglePurchaseState.Purchased));
            }
        }

        internal static bool IsPaid(string productId)
        {
            return paidProducts.Exists(p => p.productId == productId);
        }

        /// <summary>
        /// iosProductIdentifiers is ignored, and each Android sku comes back at once with empty
        /// price and currency, with no store lookup.
        /// </summary>
        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
        {
            Debug.Log("IAP: requestProductData for " + androidSkus.Length + " products (no prices)");
            List<IAPProduct> products = new List<IAPProduct>();
            foreach (string sku in androidSkus)
            {
                products.Add(new IAPProduct(sku));
            }
            completionHandler(products);
        }

        public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
        {
            Purchase("purchaseConsumableProduct", productId, completionHandler);
        }

        public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
        {
            Purchase("purchaseNonconsumableProduct", productId, completionHandler);
        }

        /// <summary>
        /// Nothing is bought: the handler runs at once and succeeds only for ids already marked
        /// paid, and a success is not recorded.
        /// </summary>
        private static void Purchase(string call, string productId, Action<bool, string> completionHandler)
        {
            bool paid = IsPaid(productId);
            Debug.Log("IAP: " + call + " " + productId + " -> " + (paid ? "paid" : "unpaid"));
            completionHandler(paid, paid ? "" : UnpaidError);
        }

        public static void restoreCompletedTransactions(Action<string> completionHandler)
        {
            Debug.Log("IAP: restoreCompletedTransactions -> " + paidProducts.Count + " products");
            foreach (GooglePurchase purchase in paidProducts.ToArray())
            {
                completionHandler(purchase.productId);
            }
        }
    }
}
