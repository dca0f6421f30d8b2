// Stand-in for UnityEngine.Application (Unity engine): data folder, version, URL opening and quit, for a console host.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public const string PersistentDataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        /// <summary>Set by Quit; the host reads it and ends the run (the process is not exited here).</summary>
        public static bool quitRequested { get; set; }

        /// <summary>Raised once when Quit is first called.</summary>
        public static event Action quitting;

        public static string version { get { return "1.0.0"; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }

        /// <summary>The folder named by UNITY_PERSISTENT_DATA_PATH, else "&lt;current dir&gt;/run/persistent"; created when asked for.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "run", "persistent");
                path = Path.GetFullPath(path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Only logs the URL: nothing is opened here.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Debug.Log("Application.Quit requested");
            Action handler = quitting;
            if (handler != null) handler();
        }

        /// <summary>There is no advertising id here: the callback answers at once with none, and the request counts as handled.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            if (delegateMethod != null) delegateMethod("", false, "no advertising id");
            return true;
        }
    }
}
