// Stand-in for DeltaDNA.Logger (DeltaDNA SDK): the SDK's log level and its lines in the Unity log.
using UnityEngine;

namespace DeltaDNA
{
    public static class Logger
    {
        public enum Level
        {
            DEBUG = 0,
            INFO = 1,
            WARNING = 2,
            ERROR = 3
        }

        private const string Prefix = "[DDSDK] ";

        private static Level current = Level.INFO;

        internal static void SetLogLevel(Level level)
        {
            current = level;
        }

        internal static void LogDebug(string message)
        {
            if (current <= Level.DEBUG)
            {
                Debug.Log(Prefix + message);
            }
        }

        internal static void LogInfo(string message)
        {
            if (current <= Level.INFO)
            {
                Debug.Log(Prefix + message);
            }
        }

        internal static void LogWarning(string message)
        {
            if (current <= Level.WARNING)
            {
                Debug.LogWarning(Prefix + message);
            }
        }
    }
}
