using System;
using System.IO;
using Oblatix.ManicTime.Shared.SystemInformation;

namespace Oblatix.ManicTime.Shared.Logging
{
    /// <summary>
    /// Appends time-stamped lines to the log file at FilePath.
    /// </summary>
    public static class ApplicationLog
    {
        public static string FilePath { get; set; }

        /// <summary>
        /// A text given with no args is written as it is.
        /// </summary>
        public static void WriteInfo(string format, params object[] args)
        {
            Write("INFO", args.Length == 0 ? format : string.Format(format, args));
        }

        public static void WriteError(Exception e)
        {
            Write("ERROR", e.ToString());
        }

        public static void WriteStartupInfo()
        {
            WriteInfo("mtc {0} started. {1}", typeof(ApplicationLog).Assembly.GetName().Version, SystemInfo.Current);
        }

        private static void Write(string level, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.AppendAllText(FilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, text, Environment.NewLine));
        }
    }
}
