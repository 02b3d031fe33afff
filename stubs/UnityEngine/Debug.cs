// Stand-in for UnityEngine's Debug: every line goes to the engine's output writer (standard output unless the
// player sets Engine.Output); warnings and errors carry a "Warning: "/"Error: " prefix.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        // Like Unity: "Type: message" and the stack, without the reflection frames that called the script.
        public static void LogException(Exception exception)
        {
            var lines = new System.Collections.Generic.List<string>();
            foreach (string line in exception.ToString().Split('\n'))
                if (!line.Contains("System.Reflection.") && !line.Contains("InvokeStub_")) lines.Add(line.TrimEnd('\r'));
            Write("Error: ", string.Join(Environment.NewLine, lines));
        }

        internal static void Write(string prefix, object message)
        {
            lock (Engine.outputLock)
            {
                Engine.Output.WriteLine(prefix + (message ?? "Null"));
                Engine.Output.Flush();
            }
        }
    }
}
