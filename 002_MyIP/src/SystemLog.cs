using System;
using System.IO;
using MyIP;

namespace SBCommon
{
    /// <summary>
    /// Appends timestamped lines, each with its level, to the log file in Config.AppSettingsPath.
    /// Callable from any thread; a line that can't be written is dropped.
    /// </summary>
    public static class SystemLog
    {
        public enum LOG_LEVEL
        {
            INFO,
            WARN,
            ERROR,
        }

        private static readonly object _lock = new object();

        public static void WriteLine(string message)
        {
            WriteLine(LOG_LEVEL.INFO, message);
        }

        public static void WriteLine(Exception ex)
        {
            WriteLine(LOG_LEVEL.ERROR, ex);
        }

        public static void WriteLine(LOG_LEVEL level, Exception ex)
        {
            WriteLine(level, ex.ToString());
        }

        private static void WriteLine(LOG_LEVEL level, string message)
        {
            lock (_lock)
            {
                try
                {
                    Directory.CreateDirectory(Config.AppSettingsPath);
                    File.AppendAllText(Config.AppSettingsPath + "system.log", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " [" + level + "] " + message + Environment.NewLine);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
