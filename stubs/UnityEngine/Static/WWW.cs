// Stand-in for UnityEngine.WWW (Unity engine): a web request that never reaches a network; it is done at once with an error.
using System;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public const string NoNetworkError = "no network";

        public WWW(string url)
        {
            this.url = url;
        }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return NoNetworkError; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }

        /// <summary>Percent-escapes the text, a space becoming '+' as Unity's form escaping does.</summary>
        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }

        public void Dispose()
        {
        }
    }
}
