#region File header

// ABSTRACT
// Stand-in for the outside LogThis file logger, which no package registry serves here.
// Only the members that SBRManager and SBR_Utilities call: a log named and placed by
// UseSensibleDefaults, one file a day, lines written at or above LogLevel, and header lines.

#endregion File header

#region namespaces

using System;
using System.Globalization;
using System.IO;

#endregion namespaces

namespace LogThis
{
    /// <summary>
    /// Log levels, lowest first: a line is written when its level is at or above Log.LogLevel.
    /// </summary>
    public enum eloglevel
    {
        verbose,
        info,
        warn,
        error
    }

    /// <summary>
    /// How often a new log file is started.
    /// </summary>
    public enum elogperiod
    {
        /// <summary>
        /// A new file each day, its date in its name.
        /// </summary>
        day
    }

    /// <summary>
    /// How the size of the log is restricted.
    /// </summary>
    public enum elogquotaformat
    {
        no_restriction
    }

    /// <summary>
    /// Header levels.
    /// </summary>
    public enum elogheaderlevel
    {
        Level_1
    }

    /// <summary>
    /// A file logger shared by the whole process.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Serialises writes from the caller's thread and the sending thread.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// The folder that holds the log files.
        /// </summary>
        private static string _logFolder;

        /// <summary>
        /// The name of the log, the start of each log file's name.
        /// </summary>
        public static string LogName { get; set; }


        /// <summary>
        /// The lowest level that is written.
        /// </summary>
        public static eloglevel LogLevel { get; set; }

        /// <summary>
        /// How often a new log file is started.
        /// </summary>
        public static elogperiod LogPeriod { get; set; }

        /// <summary>
        /// How the size of the log is restricted.
        /// </summary>
        public static elogquotaformat LogQuotaFormat { get; set; }

        /// <summary>
        /// The file written now: LogName_yyyyMMdd.log in the log folder.
        /// </summary>
        public static string LogFile
        {
            get
            {
                return Path.Combine(_logFolder, LogName + "_" +
                    DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".log");
            }
        }

        /// <summary>
        /// Names the log and its folder and sets its level, one file a day, no quota.
        /// </summary>
        public static void UseSensibleDefaults(string logName, string logFolder, eloglevel level)
        {
            LogName = logName;
            _logFolder = logFolder;
            LogLevel = level;
            LogPeriod = elogperiod.day;
            LogQuotaFormat = elogquotaformat.no_restriction;
        }

        /// <summary>
        /// Writes a timestamped line when level is at or above LogLevel.
        /// </summary>
        public static void LogThis(string text, eloglevel level)
        {
            if (level >= LogLevel)
                write(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}",
                                    DateTime.Now, level, text));
        }

        /// <summary>
        /// Writes a header line, whatever the level.
        /// </summary>
        public static void LogHeader(string text, elogheaderlevel level)
        {
            write(string.Format(CultureInfo.InvariantCulture, "===== {0:yyyy-MM-dd HH:mm:ss} {1} =====",
                                DateTime.Now, text));
        }

        private static void write(string line)
        {
            lock (_lock)
            {
                Directory.CreateDirectory(_logFolder);
                File.AppendAllText(LogFile, line + Environment.NewLine);
            }
        }
    }
}
