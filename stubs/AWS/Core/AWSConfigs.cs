// Stand-in for Amazon.AWSConfigs (AWS SDK for Unity): the HTTP client choice, kept as a setting.
namespace Amazon
{
    public static class AWSConfigs
    {
        public enum HttpClientOption
        {
            UnityWWW,
            UnityWebRequest
        }

        public static HttpClientOption HttpClient { get; set; }
    }
}
