/*
 * Who distributed this install. OnCreate reads the install referrer that the store handed the app
 * ("utm_source=...&utm_medium=...", URL-encoded pairs) and sets ClientHelper.SoftWare.CHANNEL from
 * utm_source and UTM_MEDIUM from utm_medium, which UDT0 and the account requests send. It runs
 * right after ClientHelper.InitHelper; without a referrer, or for a pair it lacks, the values are
 * left as they are.
 */
using System;
using Model.Helper;
using Plugins.Android;
using UnityEngine;

namespace Game.Model.Invoker.Function
{
    public static class Distributor
    {
        /// <summary>
        /// Tag for trace log.
        /// </summary>
        public static readonly string TAG = "Distributor";

        public static void OnCreate()
        {
            string referrer = InstallReferrerPlugin.GetReferrer();
            if (string.IsNullOrEmpty(referrer))
            {
                return;
            }
            foreach (string pair in referrer.Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals <= 0)
                {
                    continue;
                }
                string key = Uri.UnescapeDataString(pair.Substring(0, equals).Replace('+', ' '));
                string value = Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
                switch (key)
                {
                    case "utm_source":
                        ClientHelper.SoftWare.CHANNEL = value;
                        break;
                    case "utm_medium":
                        ClientHelper.SoftWare.UTM_MEDIUM = value;
                        break;
                }
            }
            Debug.Log(TAG + " channel " + ClientHelper.SoftWare.CHANNEL + ", medium " + ClientHelper.SoftWare.UTM_MEDIUM);
        }
    }
}
