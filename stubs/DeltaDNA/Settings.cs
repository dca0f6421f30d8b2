// Stand-in for DeltaDNA.Settings (DeltaDNA SDK): the timestamp format constants and the session settings.
namespace DeltaDNA
{
    public class Settings
    {
        public const string EVENT_TIMESTAMP_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";

        public const string VALID_TIMESTAMP_SUFFIX = ".999";

        public const string INVALID_TIMESTAMP_SUFFIX = ".1000";

        internal Settings()
        {
            SessionTimeoutSeconds = 5 * 60;
        }

        public int SessionTimeoutSeconds { get; set; }
    }
}
