/*
 * Google Play in-app billing through the Android billing plug-in. The IAP panel starts it when it
 * opens, with the proxy that receives the plug-in's events (PanelIAPScript.BillingEventImpl:
 * OnPurchaseResult(signedData, signature) when a purchase went through, OnError(error) when not),
 * buys a product by its id and stops it when it closes. The signed purchase data goes to the
 * server (PAY6), which checks it.
 */
using UnityEngine;
using Plugins.Android;

namespace Game.Model.Invoker.Function
{
    public static class BillingAndroid
    {
        /// <summary>
        /// Starts billing; the plug-in reports to listener (a com.library.billingandroid
        /// BillingEventListener proxy).
        /// </summary>
        public static void OnCreate(AndroidJavaProxy listener)
        {
            BillingPlugin.Start(listener);
        }

        /// <summary>
        /// Opens the purchase of the product; the answer reaches the listener.
        /// </summary>
        public static void PurchaseItem(string productId)
        {
            BillingPlugin.Purchase(productId);
        }

        /// <summary>
        /// Stops billing; no more events reach the listener.
        /// </summary>
        public static void DestroyBilling()
        {
            BillingPlugin.Stop();
        }
    }
}
