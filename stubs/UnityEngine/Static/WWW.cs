// Stand-in for UnityEngine.WWW (Unity engine): a web request that never reaches a network; a request to a stand-in service on this machine (the social service, the story content server) is answered by it, any other is done at once with an error.
using System;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public const string NoNetworkError = "no network";

        readonly string answer;

        public WWW(string url)
        {
            this.url = url;
            if (!SocialRest.SocialRestService.TryAnswer(url, out answer) && !SocialRest.StoryContentService.TryAnswer(url, out answer))
            {
                answer = null;
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return answer != null ? null : NoNetworkError; } }
        public string text { get { return answer ?? ""; } }
        public byte[] bytes { get { return answer != null ? Encoding.UTF8.GetBytes(answer) : new byte[0]; } }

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
