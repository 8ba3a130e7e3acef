using System;
using System.Collections.Generic;
using System.Linq;


namespace Analytics
{
	internal class AnalyticsReport : ISessionSink
	{
		private const int ProtocolVersionValue = 15;
		private const int Reserved1Value = 0;
		private const long ReservedLongValue = 0L;
		private const ushort Reserved2Value = 0;
		private const ushort HeaderLengthValue = 16;
		private const int Reserved3Value = 0;
		private const int RecordKindValue = 9;
		private System.DateTime timeStamp;
		private string apiKey;
		private string appVersion;
		private string reportId;
		private System.DateTime initialTimeStamp;
		private System.DateTime sessionTimeStamp;
		private System.Collections.Generic.List<VersionComponent> properties;
		private System.Collections.Generic.List<Session> sessions;

		/// <summary>
		/// Leaves both lists empty and non-null so ReadFrom can fill an instance created without
		/// arguments.
		/// </summary>
		public AnalyticsReport()
		{
			Logger.Log(LocalizedText.GetString(1252));
			Properties = new System.Collections.Generic.List<VersionComponent>();
			Sessions = new System.Collections.Generic.List<Session>();
		}

		public AnalyticsReport(string apiKey, string appVersion, System.DateTime sessionStart, System.Collections.Generic.List<VersionComponent> properties, System.Collections.Generic.List<Session> sessions)
		{
			Logger.Log(LocalizedText.GetString(1313));
			TimeStamp = System.DateTime.Now;
			APIKey = apiKey;
			AppVersion = appVersion;
			// Built before Properties is assigned; BuildReportId ignores its argument and reads
			// DeviceProperties directly.
			ReportId = BuildReportId(properties);
			InitialTimeStamp = Config.FirstSessionStart;
			// The session time is taken from the last session in the list, not the earliest; with
			// a null or empty list the caller's sessionStart is used instead.
			SessionTimeStamp = ((sessions == null || sessions.Count <= 0) ? sessionStart : sessions[sessions.Count - 1].StartTime);
			Properties = properties;
			Sessions = sessions;
			// Config.FirstSessionStart of DateTime.MinValue means no first launch was recorded, so
			// the first-launch time falls back to this report's session time.
			if (InitialTimeStamp == System.DateTime.MinValue)
			{
				InitialTimeStamp = SessionTimeStamp;
			}
		}

		public ushort ProtocolVersion
		{
			get
			{
				return ProtocolVersionValue;
			}
		}

		public ushort Reserved1
		{
			get
			{
				return Reserved1Value;
			}
		}

		public long ReservedLong
		{
			get
			{
				return ReservedLongValue;
			}
		}

		public ushort Reserved2
		{
			get
			{
				return Reserved2Value;
			}
		}

		public ushort RecordKind
		{
			get
			{
				return RecordKindValue;
			}
		}

		public ushort HeaderLength
		{
			get
			{
				return HeaderLengthValue;
			}
		}

		public System.DateTime TimeStamp
		{
			get
			{
				return timeStamp;
			}
			private set
			{
				timeStamp = value;
			}
		}

		public string APIKey
		{
			get
			{
				return apiKey;
			}
			private set
			{
				apiKey = value;
			}
		}

		public string AppVersion
		{
			get
			{
				return appVersion;
			}
			private set
			{
				appVersion = value;
			}
		}

		public ushort Reserved3
		{
			get
			{
				return Reserved3Value;
			}
		}

		public string ReportId
		{
			get
			{
				return reportId;
			}
			private set
			{
				reportId = value;
			}
		}

		public System.DateTime InitialTimeStamp
		{
			get
			{
				return initialTimeStamp;
			}
			private set
			{
				initialTimeStamp = value;
			}
		}

		public System.DateTime SessionTimeStamp
		{
			get
			{
				return sessionTimeStamp;
			}
			private set
			{
				sessionTimeStamp = value;
			}
		}

		public System.Collections.Generic.List<VersionComponent> Properties
		{
			get
			{
				return properties;
			}
			private set
			{
				properties = value;
			}
		}

		public System.Collections.Generic.List<Session> Sessions
		{
			get
			{
				return sessions;
			}
			private set
			{
				sessions = value;
			}
		}

		/// <summary>
		/// Reads fields in exactly the order WriteTo writes them; the six leading header
		/// values and the value before ReportId are read and discarded, so any change to the write
		/// order must be mirrored here or every later field is misread.
		/// </summary>
		public void ReadFrom(ErrorReport reader)
		{
			Logger.Log(LocalizedText.GetString(974));
			reader.ReadUInt16();
			reader.ReadUInt16();
			reader.ReadInt64();
			reader.ReadUInt16();
			reader.ReadUInt16();
			reader.ReadUInt16();
			TimeStamp = reader.ReadDateTime();
			APIKey = reader.ReadString();
			AppVersion = reader.ReadString();
			reader.ReadUInt16();
			ReportId = reader.ReadString();
			InitialTimeStamp = reader.ReadDateTime();
			SessionTimeStamp = reader.ReadDateTime();
			Properties = reader.ReadList<VersionComponent>();
			Sessions = reader.ReadList<Session>();
			Logger.Log(LocalizedText.GetString(1025));
		}

		/// <summary>
		/// Writes the fixed header first, then the report fields; the field order is the wire
		/// format that ReadFrom depends on.
		/// </summary>
		public void WriteTo(PayloadWriter writer)
		{
			Logger.Log(LocalizedText.GetString(1072));
			writer.Write(ProtocolVersion);
			writer.Write(Reserved1);
			writer.Write(ReservedLong);
			writer.Write(Reserved2);
			writer.Write(RecordKind);
			writer.Write(HeaderLength);
			writer.WriteDateTime(TimeStamp);
			writer.Write(APIKey);
			writer.Write(AppVersion);
			// Reserved3 sits between AppVersion and ReportId, not in the header block, so its
			// position here must stay fixed.
			writer.Write(Reserved3);
			writer.Write(ReportId);
			writer.WriteDateTime(InitialTimeStamp);
			writer.WriteDateTime(SessionTimeStamp);
			writer.WriteList<VersionComponent>(Properties);
			writer.WriteList<Session>(Sessions);
			Logger.Log(LocalizedText.GetString(1125));
		}

		/// <summary>
		/// Returns the prefix followed by the user property value if it is present and non-empty,
		/// otherwise the device property value, otherwise the bare prefix, which is logged.
		/// </summary>
		private static string BuildReportId(System.Collections.Generic.List<VersionComponent> properties)
		{
			string prefix = LocalizedText.GetString(1174);
			VersionComponent property;
			if (DeviceProperties.TryGetUserProperty(LocalizedText.GetString(1181), out property))
			{
				if (property != null && !string.IsNullOrEmpty(property.Value))
				{
					return prefix + property.Value;
				}
			}
			if (DeviceProperties.TryGetDeviceProperty(LocalizedText.GetString(1190), out property) && property != null && !string.IsNullOrEmpty(property.Value))
			{
				return prefix + property.Value;
			}
			Logger.Log(LocalizedText.GetString(1219) + prefix);
			return prefix;
		}
	}
}
