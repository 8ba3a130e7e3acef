using System;
using System.Reflection;

namespace Analytics
{
    /// <summary>
    /// One usage session of the app. Its Id is also the name it is stored under: the file prefix
    /// followed by the start time in UTC ticks, so stored names sort by start time.
    /// </summary>
    class Session : ISessionSink
    {
        public Session()
        {
            StartTime = DateTime.Now;
            Id = Config.CACHEDEVENTSPRENAME + StartTime.ToUniversalTime().Ticks.ToString("D19");
            AppVersion = (Assembly.GetEntryAssembly() ?? typeof(Session).Assembly).GetName().Version.ToString();
            NetworkStatus = ConnectionState.Unknown;
        }

        #region Properties

        public string Id { get; private set; }

        public string sessionTitle
        {
            get { return Id; }
        }

        public DateTime StartTime { get; private set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// Time spent away from the app within this session, in milliseconds.
        /// </summary>
        public long PauseTime { get; set; }

        public string AppVersion { get; private set; }

        public ConnectionState NetworkStatus { get; set; }

        public int PageViews { get; set; }
        #endregion

        public void ReadFrom(ErrorReport binaryReader)
        {
            Id = binaryReader.ReadString();
            StartTime = binaryReader.ReadDateTime();
            EndTime = binaryReader.ReadDateTime();
            PauseTime = binaryReader.ReadLong();
            AppVersion = binaryReader.ReadString();
            NetworkStatus = (ConnectionState)binaryReader.ReadInt();
            PageViews = binaryReader.ReadInt();
        }

        public void WriteTo(PayloadWriter binaryWriter)
        {
            binaryWriter.Write(Id);
            binaryWriter.WriteDateTime(StartTime);
            binaryWriter.WriteDateTime(EndTime);
            binaryWriter.Write(PauseTime);
            binaryWriter.Write(AppVersion);
            binaryWriter.Write((int)NetworkStatus);
            binaryWriter.Write(PageViews);
        }
    }
}
