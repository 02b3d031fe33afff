/*
 * Tagged trace output through Unity's Debug log: "TAG message".
 */
using System;
using UnityEngine;

namespace Utilities
{
    public static class Logger
    {
        public static void Log(string tag, string message)
        {
            Debug.Log(tag + " " + message);
        }

        public static void LogError(string tag, object message)
        {
            Debug.LogError(tag + " " + message);
        }

        public static void LogException(Exception exception)
        {
            Debug.LogError(exception.ToString());
        }
    }
}
