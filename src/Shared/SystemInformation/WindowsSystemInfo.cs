/*
 * Describes the running system in one line of text for logging: the OS version, the runtime
 * version, the command-line arguments joined by spaces, and the stored startup arguments.
 */
using System;

namespace Oblatix.ManicTime.Shared.SystemInformation
{
    /// <summary>
    /// The OS and runtime versions and the arguments the program started with.
    /// </summary>
    public class WindowsSystemInfo : SystemInfo
    {
        private readonly string[] _args;
        private readonly string _storedStartupArguments;

        public WindowsSystemInfo(string[] args, string storedStartupArguments)
        {
            _args = args;
            _storedStartupArguments = storedStartupArguments;
        }

        public override string ToString()
        {
            // A null stored value prints as empty quotes, ''.
            return string.Format("OS: {0}, runtime: {1}, arguments: '{2}', stored startup arguments: '{3}'", Environment.OSVersion, Environment.Version, string.Join(" ", _args), _storedStartupArguments);
        }
    }
}
