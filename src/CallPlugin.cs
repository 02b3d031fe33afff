/*
 * Bridge to the native web view plug-in: loadWebviewHandleLink opens url in a native web view
 * over the rectangle (x, y, w, h) of the screen, and each message the page sends arrives as a
 * call of callbackMethod on the GameObject named gameObjectName; removeWebview closes it.
 */
using Plugins.iOS;

public static class CallPlugin
{
    public static void loadWebviewHandleLink(string gameObjectName, string callbackMethod, string url, int x, int y, int w, int h)
    {
        NativeWebViewPlugin.Open(gameObjectName, callbackMethod, url, x, y, w, h);
    }

    public static void removeWebview()
    {
        NativeWebViewPlugin.Close();
    }
}
