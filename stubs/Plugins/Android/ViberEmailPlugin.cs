// Stand-in for the Java plug-in behind ViberEmailAndroid (Android: SIM cell and operator codes, the MAC address, a
// Viber call, the e-mail composer, the Play Store page). No device here: no SIM and no network card to report (empty
// strings), no app is installed (so no e-mail app either), and what would be opened is logged.
using System;
using UnityEngine;

namespace Plugins.Android
{
    public static class ViberEmailPlugin
    {
        public static string GetCellID()
        {
            return string.Empty;
        }

        public static string GetLac()
        {
            return string.Empty;
        }

        public static string GetMCC()
        {
            return string.Empty;
        }

        public static string GetMNC()
        {
            return string.Empty;
        }

        public static string GetMacAddress()
        {
            return string.Empty;
        }

        public static bool CheckAppInstalled(string packageName)
        {
            return false;
        }

        public static void CallViber(string phoneNumber)
        {
            Debug.Log("Android: open viber://contact?number=" + phoneNumber);
        }

        /// <summary>Opens the e-mail composer; with no e-mail app the plug-in calls noEmailApp instead.</summary>
        public static void SendEmail(string address, Action noEmailApp)
        {
            Debug.Log("Android: open mailto:" + address + " (no e-mail app)");
            if (noEmailApp != null)
            {
                noEmailApp();
            }
        }

        public static void OpenMarket(string packageName)
        {
            Debug.Log("Android: open market://details?id=" + packageName);
        }
    }
}
