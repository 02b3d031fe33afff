/*
 * Functions of the app that need the device: picking a photo from the gallery or taking one with
 * the camera (for the avatar), the device's account name (the suggested name of a trial account)
 * and quitting. The photo functions hand the callback the path of the image file and true, or an
 * empty path and false when the user cancelled; the profile view then loads the file with WWW.
 */
using System;
using UnityEngine;
using Plugins.Android;

namespace Model.Helper
{
    public static class AppFunctionHelper
    {
        /// <summary>
        /// Tag for trace log.
        /// </summary>
        public static readonly string TAG = "AppFunctionHelper";

        #region Photos

        /// <summary>
        /// Opens the gallery; imageTaker gets the chosen image's path and true, or an empty path
        /// and false.
        /// </summary>
        public static void ActionPickPhotoANDROID(Action<string, bool> imageTaker)
        {
            AppFunctionPlugin.PickPhoto(imageTaker);
        }

        /// <summary>
        /// Opens the camera; imageTaker gets the photo's path and true, or an empty path and false.
        /// </summary>
        public static void ActionTakePhotoANDROID(Action<string, bool> imageTaker)
        {
            AppFunctionPlugin.TakePhoto(imageTaker);
        }

        #endregion

        #region Device

        /// <summary>
        /// Name of the account the device is signed in with (an e-mail address); empty when none.
        /// </summary>
        public static string GetDeviceAccount()
        {
            return AppFunctionPlugin.GetDeviceAccount();
        }

        /// <summary>
        /// Quits the app. killProcess also ends the process on the device, so that nothing of the
        /// app (the network thread above all) stays in memory; here the player is the process, and
        /// Application.Quit ends it either way.
        /// </summary>
        public static void QuitApplication(bool killProcess = false)
        {
            Debug.Log(TAG + " quit" + (killProcess ? " (kill process)" : string.Empty));
            Application.Quit();
        }

        #endregion
    }
}
