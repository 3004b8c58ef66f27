/*
 * Appends timestamped "time type: message" lines to the log file, and LogException routes an
 * exception through Log as an Error line.
 */
using System;
using System.IO;

namespace AtomicConst
{
    /// <summary>
    /// Appends lines to scribbler.log in the AppData folder.
    /// </summary>
    public static class Logger
    {
        private static readonly object _lock = new object();

        public static void Log(string message, Logtype type)
        {
            try
            {
                // The lock keeps appends from this process's threads from mixing their lines in
                // the file.
                lock (_lock)
                {
                    File.AppendAllText(GeneralHelper.GetOsFolder(OsFolders.AppData) + "scribbler.log",
                        string.Format("{0:u} {1}: {2}{3}", DateTime.Now, type, message, Environment.NewLine));
                }
            }
            catch (Exception)
            {
                // Logging never stops the program.
            }
        }

        /// <summary>
        /// By default the whole exception with its stack trace is logged; false logs only its
        /// message.
        /// </summary>
        public static void LogException(Exception e, bool withStackTrace = true)
        {
            Log(withStackTrace ? e.ToString() : e.Message, Logtype.Error);
        }
    }
}
