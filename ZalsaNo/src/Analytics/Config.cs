using System;

namespace Analytics
{
    /// <summary>
    /// The library's settings. The values that must outlive the app's process are kept through
    /// IsolatedSettingsCache.
    /// </summary>
    static class Config
    {
        /// <summary>
        /// Isolated storage folder that finished sessions are saved in.
        /// </summary>
        public const string CACHEDEVENTSNAME = "CachedEvents";

        /// <summary>
        /// Start of every stored session's file name.
        /// </summary>
        public const string CACHEDEVENTSPRENAME = "session_";

        public const int MAXSESSIONS = 10;

        public static string ApiKey { get; set; }

        /// <summary>
        /// Id of the session being written; empty when there is none.
        /// </summary>
        public static string CurrentSessionId
        {
            get { return IsolatedSettingsCache.Load("CurrentSessionId", ""); }
            set { IsolatedSettingsCache.Store("CurrentSessionId", value); }
        }

        public static int SessionContinueSeconds
        {
            get { return IsolatedSettingsCache.Load("SessionContinueSeconds", 10); }
            set { IsolatedSettingsCache.Store("SessionContinueSeconds", value); }
        }

        public static DateTime FirstSessionStart
        {
            get { return IsolatedSettingsCache.Load("FirstSessionStart", default(DateTime)); }
            set { IsolatedSettingsCache.Store("FirstSessionStart", value); }
        }

        /// <summary>
        /// Seconds that AppReporter.ReportWithDelay waits before it posts.
        /// </summary>
        public static int AdCampaignRetryTimer
        {
            get { return IsolatedSettingsCache.Load("AdCampaignRetryTimer", 0); }
        }
    }
}
