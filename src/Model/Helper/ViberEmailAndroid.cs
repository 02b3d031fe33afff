/*
 * The component through which a scene reaches the device's Android plug-in for contact and SIM
 * data: the SIM's cell id, location area code, country and network codes and the MAC address
 * (SplashScript stores them in ClientHelper.HardWare for UDT0), whether an app is installed, a
 * Viber call, the e-mail composer and an app's Play Store page. The help views keep it on their
 * own GameObject and fetch it with GetComponent. Each method hands the call to the plug-in;
 * SendEmail calls its callback when the device has no e-mail app to open.
 */
using System;
using UnityEngine;
using Plugins.Android;

namespace Model.Helper
{
    public class ViberEmailAndroid : MonoBehaviour
    {
        #region SIM and network card

        /// <summary>
        /// Cell id of the SIM's current cell; empty when unknown.
        /// </summary>
        public string GetCellID()
        {
            return ViberEmailPlugin.GetCellID();
        }

        /// <summary>
        /// Location area code of the current cell; empty when unknown.
        /// </summary>
        public string GetLac()
        {
            return ViberEmailPlugin.GetLac();
        }

        /// <summary>
        /// Mobile country code of the network; empty when unknown.
        /// </summary>
        public string GetMCC()
        {
            return ViberEmailPlugin.GetMCC();
        }

        /// <summary>
        /// Mobile network code of the network; empty when unknown.
        /// </summary>
        public string GetMNC()
        {
            return ViberEmailPlugin.GetMNC();
        }

        /// <summary>
        /// MAC address of the device's network card; empty when unknown.
        /// </summary>
        public string GetMacAddress()
        {
            return ViberEmailPlugin.GetMacAddress();
        }

        #endregion

        #region Apps

        /// <summary>
        /// Whether the app with that package name (e.g. "com.viber.voip") is installed.
        /// </summary>
        public bool CheckAppInstalled(string packageName)
        {
            return ViberEmailPlugin.CheckAppInstalled(packageName);
        }

        /// <summary>
        /// Opens Viber on a call to the phone number.
        /// </summary>
        public void CallViber(string phoneNumber)
        {
            ViberEmailPlugin.CallViber(phoneNumber);
        }

        /// <summary>
        /// Opens the e-mail composer addressed to address; noEmailApp is called when no app can
        /// send e-mail.
        /// </summary>
        public void SendEmail(string address, Action noEmailApp)
        {
            ViberEmailPlugin.SendEmail(address, noEmailApp);
        }

        /// <summary>
        /// Opens the Play Store page of the app with that package name.
        /// </summary>
        public void OpenMarket(string packageName)
        {
            ViberEmailPlugin.OpenMarket(packageName);
        }

        #endregion
    }
}
