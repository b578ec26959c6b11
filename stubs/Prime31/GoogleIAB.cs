// Stand-in for Prime31's Google Play billing plugin: billing is supported, and only products a test marked as paid can be consumed.
#pragma warning disable CS0067
using System;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public enum GooglePurchaseState
        {
            Purchased
        }

        public string productId { get; private set; }
        public GooglePurchaseState purchaseState { get; private set; }

        public GooglePurchase(string productId, GooglePurchaseState purchaseState)
        {
            this.productId = productId;
            this.purchaseState = purchaseState;
        }
    }

    public static class GoogleIAB
    {
        /// <summary>
        /// publicKey is ignored and billingSupportedEvent fires at once, so
        /// billingNotSupportedEvent is never raised.
        /// </summary>
        public static void init(string publicKey)
        {
            Debug.Log("GoogleIAB: init -> billing supported");
            GoogleIABManager.RaiseBillingSupported();
        }

        /// <summary>
        /// Events fire inside this call, and the product stays paid, though Google Play stops
        /// counting a consumed item as owned.
        /// </summary>
        public static void consumeProduct(string sku)
        {
            bool paid = IAP.IsPaid(sku);
            Debug.Log("GoogleIAB: consumeProduct " + sku + " -> " + (paid ? "consumed" : "not owned"));
            if (paid)
            {
                GoogleIABManager.RaiseConsumeSucceeded(IAP.androidPurchasedItems.Find(p => p.productId == sku));
            }
            else
            {
                GoogleIABManager.RaiseConsumeFailed("product not owned: " + sku);
            }
        }
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void RaiseBillingSupported()
        {
            if (billingSupportedEvent != null)
            {
                billingSupportedEvent();
            }
        }

        internal static void RaiseConsumeSucceeded(GooglePurchase purchase)
        {
            if (consumePurchaseSucceededEvent != null)
            {
                consumePurchaseSucceededEvent(purchase);
            }
        }

        internal static void RaiseConsumeFailed(string error)
        {
            if (consumePurchaseFailedEvent != null)
            {
                consumePurchaseFailedEvent(error);
            }
        }
    }
}
