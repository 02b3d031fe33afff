// Stand-in for UnityEngine's Application, Time, Screen, Input (no device: no key is down, no acceleration),
// KeyCode, Handheld and SleepTimeout. Scenes load through the scene table the player registers (Engine).
// Application.platform is the desktop player of the operating system the stand-in runs on.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        // Loads at the end of the current frame.
        public static void LoadLevel(string name) => Engine.RequestLoad(name);

        // Progress reaches 0.9 at the end of the frame; the scene then loads once allowSceneActivation is true.
        public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoadAsync(name);

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static void Quit() => Engine.QuitRequested = true;

        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        // The data folder: $PLAYER_DATA, else "data" beside the player's binaries.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PLAYER_DATA");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode { None = 0, Backspace = 8, Escape = 27, RightShift = 303, LeftShift = 304 }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static string inputString => "";
        public static Vector3 acceleration => Vector3.zero;
        public static bool multiTouchEnabled { get; set; }
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Vibrate");
    }
}
