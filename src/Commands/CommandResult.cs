using System.Diagnostics;

namespace Oblatix.ManicTime.Mtc.Commands
{
    /// <summary>
    /// What a command leaves to the caller: a process to start, if any, and whether the window
    /// waits for its Close button.
    /// </summary>
    public class CommandResult
    {
        public CommandResult(ProcessStartInfo processStartInfo, bool waitForCloseButton)
        {
            ProcessStartInfo = processStartInfo;
            WaitForCloseButton = waitForCloseButton;
        }

        public ProcessStartInfo ProcessStartInfo { get; private set; }

        public bool WaitForCloseButton { get; private set; }
    }
}
