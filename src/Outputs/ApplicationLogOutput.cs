using Oblatix.ManicTime.Shared.Logging;

namespace Oblatix.ManicTime.Mtc.Outputs
{
    /// <summary>
    /// Writes the output into the application log.
    /// </summary>
    public class ApplicationLogOutput : TextOutput
    {
        public ApplicationLogOutput()
            : base(text => ApplicationLog.WriteInfo(text))
        {
        }
    }
}
