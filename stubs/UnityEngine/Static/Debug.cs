// Stand-in for UnityEngine.Debug and UnityEngine.LogType (Unity engine): log lines to the console, with a hook for watchers.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        static readonly object writeLock = new object();

        /// <summary>Raised for every line logged, after it is written; tests watch the log through it.</summary>
        public static event Action<LogType, string> logged;

        /// <summary>
        /// This is always false in this stub, whereas Unity reports true in the Editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message)
        {
            Write(LogType.Log, ToText(message));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, ToText(message));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, ToText(message));
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception == null ? "Null" : exception.ToString());
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        static string ToText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        static void Write(LogType type, string text)
        {
            lock (writeLock)
            {
                switch (type)
                {
                    case LogType.Log:
                        Console.Out.WriteLine(text);
                        break;
                    case LogType.Warning:
                        Console.Error.WriteLine("[Warning] " + text);
                        break;
                    case LogType.Exception:
                        Console.Error.WriteLine("[Exception] " + text);
                        break;
                    default:
                        Console.Error.WriteLine("[Error] " + text);
                        break;
                }
            }
            Action<LogType, string> handler = logged;
            if (handler != null) handler(type, text);
        }
    }
}
