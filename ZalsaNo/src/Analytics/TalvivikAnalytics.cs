/*
 * Keeps finished Session objects as files in the cache directory named by Config.CACHEDEVENTSNAME
 * and reads them back. Sessions are saved under their title when ended, and the store is then
 * trimmed to Config.MAXSESSIONS files. Listing, loading and trimming see only files whose names
 * start with Config.CACHEDEVENTSPRENAME, in name order. The private constructor makes sure the
 * cache directory exists when the single instance is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytics
{
    /// <summary>
    /// Root element of the core analytics data sent to the server.
    /// </summary>
    class TalvivikAnalytics
    {
        public const string ProviderName = "Talvivik";

        private TalvivikAnalytics()
        {
            IsolatedStorageHelper.EnsureDirectory(Config.CACHEDEVENTSNAME);
        }

        static TalvivikAnalytics instance = new TalvivikAnalytics();

        public static TalvivikAnalytics Instance
        {
            get 
            {
                if (instance == null)
                    instance = new TalvivikAnalytics();
                return instance;
            }
        }

        public void Start()
        {
            Logger.LogMessage("LogsModel.SaveEventRecord() - Saving events to file.");
        }

        public static List<Session> LoadAllSessions()
        {
            return IsolatedStorageHelper.LoadAll<Session>(Config.CACHEDEVENTSNAME, Config.CACHEDEVENTSPRENAME);
        }

        public static Session LoadLatestSession()
        {
            string[] logList = IsolatedStorageHelper.ListFiles(Config.CACHEDEVENTSNAME, Config.CACHEDEVENTSPRENAME);
            // In name order the last entry is taken as the latest session, and an empty list
            // returns null.
            if (logList.Count() > 0)
            {
                Logger.LogMessage("LogsModel.LoadCurrentEvent() Load file [" + logList[logList.Count()-1]);
                return IsolatedStorageHelper.LoadObject<Session>(Config.CACHEDEVENTSNAME, logList[logList.Count()-1]);
            }
            return null;
        }

        public static void EndSession(Session session)
        {
            // The end time is stamped before saving so it is part of the stored file.
            session.EndTime = DateTime.Now;
            IsolatedStorageHelper.SaveObject(Config.CACHEDEVENTSNAME, session.sessionTitle, session );
            // Trimming runs after the save, so the new session counts toward the limit.
            clearOldestFile();
        }

        public static void DeleteSession(string sessionTitle)
        {
            Logger.LogMessage("LogsModel.DeleteLogEvent() " + sessionTitle );
            IsolatedStorageHelper.DeleteFile(Config.CACHEDEVENTSNAME, sessionTitle);
        }

        public static List<Session> ReadAllSessions()
        {
            List<Session>logList = new List<Session>();

            string[] fileList = IsolatedStorageHelper.ListFiles(Config.CACHEDEVENTSNAME, Config.CACHEDEVENTSPRENAME);
            foreach( string file in fileList)
            {
                byte[] data = IsolatedStorageHelper.ReadFileBytes(Config.CACHEDEVENTSNAME, file);
                // Unlike LoadAllSessions, a session that fails to parse is added as null rather
                // than skipped.
                logList.Add( IsolatedStorageHelper.Deserialize<Session>(data));
            }

            return logList;
        }

        static void clearOldestFile()
        {
            lock (typeof(TalvivikAnalytics))
            {
                string[] fileList = IsolatedStorageHelper.ListFiles(Config.CACHEDEVENTSNAME, Config.CACHEDEVENTSPRENAME);
                // Deletes the first names in sorted order until MAXSESSIONS remain; for example,
                // 12 files with a limit of 10 delete indices 0 and 1.
                if( fileList.Count() > Config.MAXSESSIONS)
                {
                    for(int i = 0; i < ( fileList.Count() - Config.MAXSESSIONS); i++)
                    {
                        Logger.LogMessage("LogsController.clearOldestFile() Deleting oldest [" + fileList[i]);
                        IsolatedStorageHelper.DeleteFile(Config.CACHEDEVENTSNAME, fileList[i]);
                    }
                }
            }
        }
    }
}
