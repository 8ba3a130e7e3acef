using System.Threading;
using Analytics;

namespace ZalsaNo
{
    /// <summary>
    /// What the app calls: StartSession on launch and activation, EndSession on deactivation, and
    /// LogPageView when a page loads.
    /// </summary>
    public static class Api
    {
        /// <summary>
        /// Resumes the session that ended less than Config.SessionContinueSeconds ago, or starts a
        /// new one, then sends the stored sessions on another thread.
        /// </summary>
        public static void StartSession(string apiKey)
        {
            Config.ApiKey = apiKey;
            TalvivikAnalytics.Instance.Start();
            SessionTracker.Instance.OnResume();
            SendStoredSessions();
        }

        /// <summary>
        /// Stores the current session, then sends the stored sessions on another thread.
        /// </summary>
        public static void EndSession()
        {
            SessionTracker.Instance.OnPause();
            SendStoredSessions();
        }

        public static void LogPageView()
        {
            // SessionTracker replaces its current session under its own lock.
            lock (SessionTracker.Instance)
            {
                SessionTracker.Instance.CurrentSession.PageViews++;
            }
        }

        /// <summary>
        /// Points the reports at the given analytics server address.
        /// </summary>
        public static void SetUploadUrl(string url)
        {
            AppReporter.Instance.SetUploadUrl(url);
        }

        static void SendStoredSessions()
        {
            new Thread(AppReporter.Instance.ReportWithDelay).Start();
        }
    }
}
