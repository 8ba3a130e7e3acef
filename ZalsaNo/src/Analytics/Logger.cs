using System.Diagnostics;

namespace Analytics
{
    /// <summary>
    /// Writes the library's log lines to the debug output.
    /// </summary>
    static class Logger
    {
        public enum LogLevel
        {
            Info,
            Error
        }

        public static void Log(string message)
        {
            Log(LogLevel.Info, message);
        }

        public static void Log(LogLevel level, string message)
        {
            Debug.WriteLine(level + ": " + message);
        }

        public static void LogMessage(string message)
        {
            Log(LogLevel.Info, message);
        }

        public static void LogMessage(LogLevel level, string message)
        {
            Log(level, message);
        }
    }
}
