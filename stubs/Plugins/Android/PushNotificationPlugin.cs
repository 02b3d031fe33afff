// Stand-in for the Java plug-in behind PushNotification (Android: Google Cloud Messaging registration, and the
// notification the user opened the app from). No push service here: registration succeeds only when the setting
// PUSH_REGISTRATION_ID gives the registration id (unset = the device cannot register); the notification the app
// was opened from is the setting PUSH_NOTIFICATION (its JSON payload text), handed over once: taking it clears the
// setting, as opening the app from a notification consumes it (unset = none, an empty string). Registration answers
// at once, inside the call.
using System;
using UnityEngine;

namespace Plugins.Android
{
    public static class PushNotificationPlugin
    {
        /// <summary>Registers with the push service; answers the registration id, or an empty string on failure.</summary>
        public static void Register(Action<string> onRegistered)
        {
            string id = Environment.GetEnvironmentVariable("PUSH_REGISTRATION_ID") ?? string.Empty;
            Debug.Log(id.Length > 0 ? "Android: push registration done" : "Android: push registration failed (no push service)");
            if (onRegistered != null)
            {
                onRegistered(id);
            }
        }

        /// <summary>The payload of the notification the app was opened from, once (taking it clears the setting).</summary>
        public static string GetClickedNotification()
        {
            string payload = Environment.GetEnvironmentVariable("PUSH_NOTIFICATION") ?? string.Empty;
            Environment.SetEnvironmentVariable("PUSH_NOTIFICATION", null);
            return payload;
        }

        /// <summary>The Android API level of the device: 0, there is none.</summary>
        public static int GetApiLevel()
        {
            return 0;
        }
    }
}
