// Stand-in for the Java plug-in behind Distributor (Android: the install referrer that Google Play hands the app,
// "utm_source=...&utm_medium=..." naming who distributed the install). No Play Store here: the referrer is the
// setting INSTALL_REFERRER (unset = none, an empty string).
using System;

namespace Plugins.Android
{
    public static class InstallReferrerPlugin
    {
        public static string GetReferrer()
        {
            return Environment.GetEnvironmentVariable("INSTALL_REFERRER") ?? string.Empty;
        }
    }
}
