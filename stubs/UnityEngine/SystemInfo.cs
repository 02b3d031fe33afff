// Stand-in for UnityEngine's SystemInfo and RuntimePlatform. There is no handset: deviceUniqueIdentifier is the
// setting DEVICE_ID, else a stable id made from the machine name (the MD5 of it in 32 lowercase hex digits, the
// form Unity gives on Android); deviceModel is the operating system's description. RuntimePlatform has the
// desktop players Application.platform can give, with Unity's numbers.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13 }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("DEVICE_ID");
                if (!string.IsNullOrEmpty(id)) return id;
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string deviceModel => RuntimeInformation.OSDescription;
    }
}
