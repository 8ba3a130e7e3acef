/*
 * Tracks the app's analytics session as a process-wide singleton, driven by OnResume, OnPause and
 * OnEnd. The session id persisted in Config is compared with the in-memory session to decide
 * whether that session is still active. On resume, a matching session is kept, or the latest
 * stored session is restored if it ended within SessionContinueSeconds; otherwise a new one
 * starts. Pause and end close the matching session by stamping EndTime and passing it to
 * EndSession, then replace it with a fresh one.
 */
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
				if (SessionTracker.instance == null)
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
				if (!string.IsNullOrEmpty(Config.CurrentSessionId))
				{
					// A new session starts only when the stored id neither matches the live
					// session nor lets the latest saved session be restored.
					if (Config.CurrentSessionId.Equals(this.currentSession.Id) || this.TryRestoreSession())
					{
						return;
					}
				}
				this.HandleSessionEvent(SessionTracker.SessionEvent.Start);
			}
			// Runs outside the lock and records the start time once, while FirstSessionStart still
			// holds the default DateTime.
			if (Config.FirstSessionStart == default(DateTime))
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
				if (!string.IsNullOrEmpty(Config.CurrentSessionId))
				{
					Session latest = TalvivikAnalytics.LoadLatestSession();
					Logger.Log(LocalizedText.GetString(5006));
					if (latest != null)
					{
						Logger.Log(LocalizedText.GetString(5045) + Config.SessionContinueSeconds + LocalizedText.GetString(5092) + latest.EndTime + LocalizedText.GetString(5135) + DateTime.Now);
					}
					if (latest != null && Config.CurrentSessionId.Equals(latest.Id))
					{
						if (Config.SessionContinueSeconds > 0)
						{
							DateTime now = DateTime.Now;
							// With a 10-second window, a session that ended 7 seconds ago is
							// restored and one that ended 12 seconds ago is not.
							if (now.Subtract(latest.EndTime) < new TimeSpan(0, 0, Config.SessionContinueSeconds))
							{
								Logger.Log(LocalizedText.GetString(5158));
								this.currentSession = latest;
								now = DateTime.Now;
								// The gap since the session ended counts as pause time in
								// milliseconds, so a 7-second gap adds 7000.
								this.currentSession.PauseTime += (long)now.Subtract(this.currentSession.EndTime).TotalMilliseconds;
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
				if (!string.IsNullOrEmpty(Config.CurrentSessionId))
				{
					if (Config.CurrentSessionId.Equals(this.currentSession.Id))
					{
						Logger.Log(LocalizedText.GetString(5199) + this.currentSession.Id);
						this.currentSession.EndTime = DateTime.Now;
						TalvivikAnalytics.EndSession(this.currentSession);
					}
				}
				// Every event, Pause and End included, replaces the session; only Start writes the
				// new id to Config.
				this.currentSession = new Session();
				if (sessionEvent == SessionTracker.SessionEvent.Start)
				{
					// The network state is read on a separate thread and written, under the lock,
					// into the session started here.
					new Thread(new ParameterizedThreadStart(SessionTracker.instance.UpdateNetworkStatus)).Start(this.currentSession);
					Config.CurrentSessionId = this.currentSession.Id;
					// Sets the window that TryRestoreSession allows after this session ends.
					Config.SessionContinueSeconds = 10;
					Logger.Log(LocalizedText.GetString(5256) + this.currentSession.Id);
				}
				else
				{
					if (sessionEvent == SessionTracker.SessionEvent.End)
					{
						// With the id cleared, the next resume can neither match nor restore, so
						// it starts a new session.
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
			// The status is read outside the lock; only the write into the session is locked.
			ConnectionState status = NetworkMonitor.GetNetworkStatus();
			lock (this)
			{
				((Session)session).NetworkStatus = status;
			}
		}

		/// <summary>
		/// The constructor is private, so the static field holds the only instance; it begins with
		/// an empty Session so its Id can be compared before any event.
		/// </summary>
		private SessionTracker()
		{
			this.currentSession = new Session();
		}
	}
}
