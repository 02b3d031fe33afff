// Stand-in for the native (iOS) web view plug-in behind CallPlugin: a web view over a rectangle of the screen whose
// page messages go to a method of a named GameObject (UnitySendMessage). No native view and no page run here: opening
// and closing are logged, and no message is ever sent.
using UnityEngine;

namespace Plugins.iOS
{
    public static class NativeWebViewPlugin
    {
        public static void Open(string gameObjectName, string callbackMethod, string url, int x, int y, int width, int height)
        {
            Debug.Log("iOS: web view " + url + " at " + x + "," + y + " size " + width + "x" + height + " (messages to " + gameObjectName + "." + callbackMethod + ")");
        }

        public static void Close()
        {
            Debug.Log("iOS: web view closed");
        }
    }
}
