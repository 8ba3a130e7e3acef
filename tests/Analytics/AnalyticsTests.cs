using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Analytics;
using Stubs;
using Xunit;
using ZalsaNo;

namespace Tests.Analytics
{
    /// <summary>
    /// The library keeps its sessions and settings in the test host's one isolated store, so these
    /// tests run one at a time, each starting and ending with no stored session. Between tests the
    /// reports go to a path that the server refuses, so a report still in flight deletes nothing.
    /// </summary>
    [Collection("Analytics storage")]
    public class AnalyticsTests : IClassFixture<AnalyticsServer>, IDisposable
    {
        const string Key = "test-key";

        readonly AnalyticsServer server;

        public AnalyticsTests(AnalyticsServer server)
        {
            this.server = server;
            Clean();
            TalvivikAnalytics.Instance.Start();
        }

        public void Dispose()
        {
            Clean();
        }

        void Clean()
        {
            Api.SetUploadUrl(server.Url + "refused");
            foreach (var name in IsolatedStorageHelper.ListFiles(Config.CACHEDEVENTSNAME))
                TalvivikAnalytics.DeleteSession(name);
            Config.CurrentSessionId = "";
        }

        [Fact]
        public void SessionIsStoredWithItsPageViewsAndResumedOnlyWithinContinueSeconds()
        {
            DateTime before = DateTime.Now;
            Api.StartSession(Key);
            Api.LogPageView();
            Api.LogPageView();
            Api.EndSession();

            Session stored = TalvivikAnalytics.LoadLatestSession();
            Assert.Equal(Config.CurrentSessionId, stored.Id);
            Assert.Equal(2, stored.PageViews);
            Assert.InRange(stored.StartTime, before, stored.EndTime);
            Assert.InRange(stored.EndTime, stored.StartTime, DateTime.Now);

            Thread.Sleep(200);
            Api.StartSession(Key);
            Assert.Equal(stored.Id, SessionTracker.Instance.CurrentSession.Id);
            Assert.InRange(SessionTracker.Instance.CurrentSession.PauseTime, 200, 5000);

            Config.SessionContinueSeconds = 1;
            Api.EndSession();
            Thread.Sleep(1100);
            Api.StartSession(Key);
            Assert.NotEqual(stored.Id, SessionTracker.Instance.CurrentSession.Id);
            Assert.Equal(Config.CurrentSessionId, SessionTracker.Instance.CurrentSession.Id);
        }

        [Fact]
        public void StoredSessionsStayOnAnErrorStatusAndAreDeletedOnceSent()
        {
            var stored = new Session();
            TalvivikAnalytics.EndSession(stored);

            // A post still in flight makes the reporter skip; activating again retries.
            WaitFor(() => { Api.StartSession(Key); return server.Received.Any(u => u.Status == 400 && Carries(u, stored.Id)); });
            Assert.Contains(TalvivikAnalytics.LoadAllSessions(), s => s.Id == stored.Id);

            Api.SetUploadUrl(server.Url);
            AnalyticsPost sent = null;
            WaitFor(() => { Api.StartSession(Key); sent = server.Received.FirstOrDefault(u => u.Status == 200 && Carries(u, stored.Id)); return sent != null; });
            WaitFor(() => TalvivikAnalytics.LoadAllSessions().All(s => s.Id != stored.Id));
            Assert.Equal(Key, Read(sent).APIKey);
            Assert.Equal(Config.FirstSessionStart, Read(sent).InitialTimeStamp);
        }

        [Fact]
        public void ReportReadsBackFieldForField()
        {
            var session = new Session { EndTime = DateTime.Now, PauseTime = 1234, NetworkStatus = ConnectionState.Wifi, PageViews = 3 };
            var property = new VersionComponent { Name = "network", Value = null };
            var report = new AnalyticsReport(Key, "1.2.3", DateTime.MinValue, new List<VersionComponent> { property }, new List<Session> { session });
            var stream = new MemoryStream();
            report.WriteTo(new PayloadWriter(stream));
            var read = new AnalyticsReport();
            read.ReadFrom(new ErrorReport(new MemoryStream(stream.ToArray())));

            Assert.Equal(session.StartTime, report.SessionTimeStamp);
            Assert.Equal(report.TimeStamp, read.TimeStamp);
            Assert.Equal(report.APIKey, read.APIKey);
            Assert.Equal(report.AppVersion, read.AppVersion);
            Assert.Equal(report.ReportId, read.ReportId);
            Assert.Equal(report.InitialTimeStamp, read.InitialTimeStamp);
            Assert.Equal(report.SessionTimeStamp, read.SessionTimeStamp);
            var readProperty = Assert.Single(read.Properties);
            Assert.Equal("network", readProperty.Name);
            Assert.Null(readProperty.Value);
            var readSession = Assert.Single(read.Sessions);
            Assert.Equal(session.Id, readSession.Id);
            Assert.Equal(session.StartTime, readSession.StartTime);
            Assert.Equal(session.EndTime, readSession.EndTime);
            Assert.Equal(session.PauseTime, readSession.PauseTime);
            Assert.Equal(session.AppVersion, readSession.AppVersion);
            Assert.Equal(session.NetworkStatus, readSession.NetworkStatus);
            Assert.Equal(session.PageViews, readSession.PageViews);
        }

        [Fact]
        public void StoredSessionsAreTrimmedToTheNewest()
        {
            var ids = new List<string>();
            for (int i = 0; i < Config.MAXSESSIONS + 2; i++)
            {
                var session = new Session();
                ids.Add(session.Id);
                TalvivikAnalytics.EndSession(session);
            }
            Assert.Equal(ids.Skip(2), TalvivikAnalytics.LoadAllSessions().Select(s => s.Id));
        }

        [Fact]
        public void TwoPostsOnOneUploaderEachSendTheirOwnDataAndCallTheirOwnHandler()
        {
            var uploader = new HttpUploader();
            Session first = new Session(), second = new Session();
            var handled = new List<int>();
            uploader.Post(new Uri(server.Url + "refused"), Report(first), r => { lock (handled) handled.Add(1); });
            uploader.Post(new Uri(server.Url + "refused"), Report(second), r => { lock (handled) handled.Add(2); });

            WaitFor(() => { lock (handled) return handled.Count == 2; });
            Assert.Equal(new[] { 1, 2 }, handled.OrderBy(h => h));
            Assert.Contains(server.Received, u => Carries(u, first.Id));
            Assert.Contains(server.Received, u => Carries(u, second.Id));
        }

        static byte[] Report(Session session)
        {
            var stream = new MemoryStream();
            new AnalyticsReport(Key, "1.2.3", DateTime.Now, new List<VersionComponent>(), new List<Session> { session }).WriteTo(new PayloadWriter(stream));
            return stream.ToArray();
        }

        static AnalyticsReport Read(AnalyticsPost post)
        {
            var report = new AnalyticsReport();
            report.ReadFrom(new ErrorReport(new MemoryStream(post.Body)));
            return report;
        }

        static bool Carries(AnalyticsPost post, string sessionId)
        {
            return Read(post).Sessions.Any(s => s.Id == sessionId);
        }

        static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition());
        }
    }
}
