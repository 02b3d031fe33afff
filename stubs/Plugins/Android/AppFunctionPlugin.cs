// Stand-in for the Java plug-in behind AppFunctionHelper (Android: the gallery photo picker, the camera and the
// device's Google account). No device here: both the picker and the camera hand over the image file named by the
// setting PICK_IMAGE (a file path; unset, or no such file, = the user cancelled); the device account is the setting
// DEVICE_ACCOUNT (unset = none, an empty string). The picker answers at once, inside the call.
using System;
using System.IO;
using UnityEngine;

namespace Plugins.Android
{
    public static class AppFunctionPlugin
    {
        /// <summary>Opens the gallery; answers (path of the chosen image, true), or (empty, false) when cancelled.</summary>
        public static void PickPhoto(Action<string, bool> onResult)
        {
            Debug.Log("Android: open the photo gallery");
            Answer(onResult);
        }

        /// <summary>Opens the camera; answers (path of the photo taken, true), or (empty, false) when cancelled.</summary>
        public static void TakePhoto(Action<string, bool> onResult)
        {
            Debug.Log("Android: open the camera");
            Answer(onResult);
        }

        public static string GetDeviceAccount()
        {
            return Environment.GetEnvironmentVariable("DEVICE_ACCOUNT") ?? string.Empty;
        }

        private static void Answer(Action<string, bool> onResult)
        {
            string path = Environment.GetEnvironmentVariable("PICK_IMAGE");
            bool picked = !string.IsNullOrEmpty(path) && File.Exists(path);
            if (!string.IsNullOrEmpty(path) && !picked)
            {
                Debug.LogWarning("Android: PICK_IMAGE names no file: " + path);
            }
            if (onResult != null)
            {
                onResult(picked ? Path.GetFullPath(path) : string.Empty, picked);
            }
        }
    }
}
