// Stand-in for the Java plug-in behind BillingAndroid (Android: Google Play in-app billing, reporting to a
// com.library.billingandroid.BillingEventListener proxy: OnPurchaseResult(signedData, signature), OnError(error)).
// No Play Store here: a purchase never goes through, and the listener's OnError is called at once, inside the call.
// AnswerPurchase is the one replaceable answer: a test may set it to answer paid with its own code; the stand-in's
// own answer is always unpaid.
using System;
using UnityEngine;

namespace Plugins.Android
{
    public static class BillingPlugin
    {
        /// <summary>Answers a purchase of productId to the listener (through listener.Invoke). Default: unpaid.</summary>
        public static Action<string, AndroidJavaProxy> AnswerPurchase = AnswerUnpaid;

        private static AndroidJavaProxy listener;

        /// <summary>Binds the billing service; its events go to the listener.</summary>
        public static void Start(AndroidJavaProxy eventListener)
        {
            listener = eventListener;
        }

        /// <summary>Unbinds the billing service; no more events.</summary>
        public static void Stop()
        {
            listener = null;
        }

        public static void Purchase(string productId)
        {
            Debug.Log("Android: Google Play purchase of " + productId);
            if (listener == null)
            {
                Debug.LogWarning("Android: billing is not started, the purchase of " + productId + " is dropped");
                return;
            }
            try
            {
                AnswerPurchase(productId, listener);
            }
            catch (Exception e)
            {
                // A proxy method that throws does not reach the caller, as on a device (it runs on the Java side).
                Debug.LogException(e);
            }
        }

        private static void AnswerUnpaid(string productId, AndroidJavaProxy eventListener)
        {
            eventListener.Invoke("OnError", new object[] { "Purchase of " + productId + " not completed: no Google Play billing on this machine" });
        }
    }
}
