/*
 * Push notifications (Google Cloud Messaging) through the Android push plug-in. OnCreate, after a
 * login, registers the device with the push service and sends the registration id to the game
 * server (PRX115, with the user name, the platform and the device's API level), so that the server
 * can push to this device. CheckNotificationClicked gives the payload of the notification the app
 * was opened from, once (an empty string when there is none); the lobby acts on it (join a table,
 * a friend request, a promotion page).
 */
using System.Collections.Generic;
using GameProtocol.PRX;
using Model.Helper;
using Model.Listener;
using Network;
using Plugins.Android;
using UnityEngine;

namespace Game.Model.Invoker.Function
{
    public static class PushNotification
    {
        /// <summary>
        /// Tag for trace log.
        /// </summary>
        public static readonly string TAG = "PushNotification";

        /// <summary>
        /// The web service of PRX115 that keeps the devices' registration ids (see LinkFixHelper).
        /// </summary>
        private const string PATH_PRX115 = "http://localhost/services/ingame/gcm_register.php";

        /// <summary>
        /// Registers for pushes and sends the registration id to the server.
        /// </summary>
        public static void OnCreate()
        {
            PushNotificationPlugin.Register(OnRegistered);
        }

        /// <summary>
        /// The JSON payload of the notification the app was opened from; empty when none, and
        /// after the first call.
        /// </summary>
        public static string CheckNotificationClicked()
        {
            return PushNotificationPlugin.GetClickedNotification();
        }

        private static void OnRegistered(string registrationId)
        {
            if (string.IsNullOrEmpty(registrationId))
            {
                Debug.Log(TAG + " no registration id, no pushes");
                return;
            }
            DataListener listener = new DataListener(PRX115HandleResponse);
            PRX_GCMSendId_Request request = new PRX_GCMSendId_Request()
            {
                Path = PATH_PRX115,
                Username = ClientHelper.UserInfo.UNAME,
                GCMRegId = registrationId,
                OS = ClientHelper.HardWare.PLATFORM,
                APIVersion = PushNotificationPlugin.GetApiLevel(),
                SenderId = listener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, listener);
        }

        private static void PRX115HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            PRX_GCMSendId_Response response = new PRX_GCMSendId_Response(data);
            if (response.ErrorCode != 0)
            {
                Debug.Log(TAG + " " + coderun + " failed: " + response.ErrorMsg);
            }
        }
    }
}
