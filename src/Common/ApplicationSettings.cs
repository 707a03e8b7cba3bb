using System;
using System.IO;
using Oblatix.ManicTime.Shared;

namespace Oblatix.ManicTime.Common
{
    /// <summary>
    /// The folders the program works in: the local settings folder, which holds the database, and
    /// its Logs folder.
    /// </summary>
    public class ApplicationSettings
    {
        public static readonly string DefaultLocalSettingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ManicTime");

        /// <summary>
        /// A null localSettingsFolder keeps the default one.
        /// </summary>
        public ApplicationSettings(StartupArguments startupArguments, ManicTimeSettings settings, string localSettingsFolder)
        {
            LocalSettingsFolder = localSettingsFolder ?? DefaultLocalSettingsFolder;
        }

        public string LocalSettingsFolder { get; private set; }

        public string LogsFolder
        {
            get
            {
                return Path.Combine(LocalSettingsFolder, "Logs");
            }
        }
    }
}
