/*
 * Sorts the restore command's arguments in one pass. The first argument that is not a /name:value
 * switch becomes the backup path, the known switches fill their properties, and anything else sets
 * Error.
 */
using System.Text.RegularExpressions;

namespace Oblatix.ManicTime.Mtc.Commands.Restore
{
    /// <summary>
    /// The restore command's arguments: the backup file path and the /d:, /c: and /ca: switches.
    /// </summary>
    public class RestoreCommandArguments
    {
        /// <summary>
        /// Singleline lets the value after the colon run across line breaks.
        /// </summary>
        private static readonly Regex SwitchRegex = new Regex(@"^/(\w+):(.*)$", RegexOptions.Singleline);

        public RestoreCommandArguments(string[] args)
        {
            foreach(string arg in args)
            {
                Match match = SwitchRegex.Match(arg);
                // Switch names are lower-cased, so '/C:notepad' sets ShellCommand. A second bare
                // argument gets no name and falls through to the unknown-argument error.
                string name = match.Success ? match.Groups[1].Value.ToLowerInvariant() : null;
                string value = match.Groups[2].Value;

                if(name == null && BackupFilePath == null)
                    BackupFilePath = arg;
                else if(name == "d")
                    DatabaseDirectory = value;
                else if(name == "c")
                    ShellCommand = value;
                else if(name == "ca")
                    ShellCommandArguments = value;
                else
                    Error = string.Format("Unknown argument '{0}'.", arg);
            }

            // This check runs last and replaces any earlier error. For the single argument '/x:1',
            // Error first reads the unknown-argument text and then 'Backup file path is missing.'
            if(BackupFilePath == null)
                Error = "Backup file path is missing.";
        }

        public string BackupFilePath { get; private set; }

        public string DatabaseDirectory { get; private set; }

        public string ShellCommand { get; private set; }

        public string ShellCommandArguments { get; private set; }

        /// <summary>
        /// Null when the arguments are valid.
        /// </summary>
        public string Error { get; private set; }
    }
}
