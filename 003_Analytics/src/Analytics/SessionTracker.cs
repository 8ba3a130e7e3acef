using System;
using System.Threading;

namespace Analytics
{
	internal sealed class SessionTracker
	{
		private enum SessionEvent
		{
			Start,
			Pause,
			End
		}

		private Session currentSession;

		private static SessionTracker instance = new SessionTracker();

		public static SessionTracker Instance
		{
			get
			{
				bool flag = SessionTracker.instance == null;
				if (flag)
				{
					SessionTracker.instance = new SessionTracker();
				}
				return SessionTracker.instance;
			}
		}

		public Session CurrentSession
		{
			get
			{
				return this.currentSession;
			}
		}

		public void OnResume()
		{
			lock (this)
			{
				bool flag = !string.IsNullOrEmpty(Config.CurrentSessionId);
				if (flag)
				{
					// A resume is skipped when the stored id still matches the in-memory session
					// or a saved session can be restored; otherwise a new session starts.
					bool flag2 = Config.CurrentSessionId.Equals(this.currentSession.Id) || this.TryRestoreSession();
					if (flag2)
					{
						return;
					}
				}
				this.HandleSessionEvent(SessionTracker.SessionEvent.Start);
			}
			// Runs outside the lock and only once, while FirstSessionStart still holds its default
			// value.
			bool flag3 = Config.FirstSessionStart == default(DateTime);
			if (flag3)
			{
				Config.FirstSessionStart = this.currentSession.StartTime;
				Logger.Log(LocalizedText.GetString(4955) + Config.FirstSessionStart);
			}
		}

		public void OnPause()
		{
			this.HandleSessionEvent(SessionTracker.SessionEvent.Pause);
		}

		public void OnEnd()
		{
			this.HandleSessionEvent(SessionTracker.SessionEvent.End);
		}

		private bool TryRestoreSession()
		{
			lock (this)
			{
				bool flag = !string.IsNullOrEmpty(Config.CurrentSessionId);
				if (flag)
				{
					Session latest = TalvivikAnalytics.LoadLatestSession();
					Logger.Log(LocalizedText.GetString(5006));
					bool flag2 = latest != null;
					if (flag2)
					{
						Logger.Log(LocalizedText.GetString(5045) + Config.SessionContinueSeconds + LocalizedText.GetString(5092) + latest.EndTime + LocalizedText.GetString(5135) + DateTime.Now);
					}
					bool flag3 = latest != null && Config.CurrentSessionId.Equals(latest.Id);
					if (flag3)
					{
						bool flag4 = Config.SessionContinueSeconds > 0;
						if (flag4)
						{
							DateTime now = DateTime.Now;
							// The session resumes only if the app returns within
							// SessionContinueSeconds of its last end; with the default of 10, a
							// return 7 seconds later resumes, 12 seconds later starts a new
							// session.
							bool flag5 = now.Subtract(latest.EndTime) < new TimeSpan(0, 0, Config.SessionContinueSeconds);
							if (flag5)
							{
								Logger.Log(LocalizedText.GetString(5158));
								this.currentSession = latest;
								Session session = this.currentSession;
								long pauseTime = session.PauseTime;
								now = DateTime.Now;
								// The time spent away is added to PauseTime, in milliseconds, so
								// the resumed session does not count it as active use; 7 seconds
								// away adds 7000.
								session.PauseTime = pauseTime + (long)now.Subtract(this.currentSession.EndTime).TotalMilliseconds;
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		private void HandleSessionEvent(SessionTracker.SessionEvent sessionEvent)
		{
			lock (this)
			{
				bool flag = !string.IsNullOrEmpty(Config.CurrentSessionId);
				if (flag)
				{
					// Only a session whose id matches the stored id is ended and reported, so the
					// placeholder session from the constructor is never sent.
					bool flag2 = Config.CurrentSessionId.Equals(this.currentSession.Id);
					if (flag2)
					{
						Logger.Log(LocalizedText.GetString(5199) + this.currentSession.Id);
						this.currentSession.EndTime = DateTime.Now;
						TalvivikAnalytics.EndSession(this.currentSession);
					}
				}
				// Every event replaces the current session, so after Pause or End a later resume
				// must restore or start a session again.
				this.currentSession = new Session();
				bool flag3 = sessionEvent == SessionTracker.SessionEvent.Start;
				if (flag3)
				{
					// The network state is read on a separate thread and written, under the lock,
					// into the session started here.
					new Thread(new ParameterizedThreadStart(SessionTracker.instance.UpdateNetworkStatus)).Start(this.currentSession);
					Config.CurrentSessionId = this.currentSession.Id;
					Config.SessionContinueSeconds = 10;
					Logger.Log(LocalizedText.GetString(5256) + this.currentSession.Id);
				}
				else
				{
					bool flag4 = sessionEvent == SessionTracker.SessionEvent.End;
					if (flag4)
					{
						// Clearing the id means the next resume always starts a fresh session.
						Config.CurrentSessionId = "";
						Logger.Log(LocalizedText.GetString(5297));
					}
					else
					{
						Logger.Log(LocalizedText.GetString(5326));
					}
				}
			}
		}

		private void UpdateNetworkStatus(object session)
		{
			ConnectionState status = NetworkMonitor.GetNetworkStatus();
			lock (this)
			{
				((Session)session).NetworkStatus = status;
			}
		}

		private SessionTracker()
		{
			this.currentSession = new Session();
		}
	}
}
