/*
 * Contract for an output sink: formatted line writes, buffering, and console-mode switching.
 */
namespace Oblatix.ManicTime.Mtc.Outputs
{
    public interface IOutput
    {
        void WriteLine(string format, params object[] args);

        void StartBuffer();

        void FlushBuffer();

        void SetConsoleMode(bool consoleMode);
    }
}
