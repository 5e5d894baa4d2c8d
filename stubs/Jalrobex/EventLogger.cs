// Stand-in for the maker's library Jalrobex: EventLogger, the log that the hub and the served drivers
// write to. Each message at or above LoggingLevel is appended, time-stamped, to
// <LocalApplicationData>/Jalrobex/Logs/EventLog.txt.
using System;
using System.Diagnostics;
using System.IO;

namespace Jalrobex
{
    public static class EventLogger
    {
        private static readonly object logLock = new object();

        /// <summary>
        /// Messages less important than this level are not written; TraceLevel.Off writes nothing.
        /// </summary>
        public static TraceLevel LoggingLevel { get; set; } = TraceLevel.Info;

        private static string LogFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Jalrobex", "Logs", "EventLog.txt");
            }
        }

        public static void LogInfo(string message)
        {
            LogMessage(message, TraceLevel.Info);
        }

        public static void LogMessage(string message, TraceLevel level)
        {
            if (level == TraceLevel.Off || level > LoggingLevel)
            {
                return;
            }

            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message + Environment.NewLine;
            lock (logLock)
            {
                string path = LogFilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, line);
            }
        }
    }
}
