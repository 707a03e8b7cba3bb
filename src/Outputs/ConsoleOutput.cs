using System;

namespace Oblatix.ManicTime.Mtc.Outputs
{
    /// <summary>
    /// Writes the output to the console.
    /// </summary>
    public class ConsoleOutput : TextOutput
    {
        public ConsoleOutput()
            : base(Console.WriteLine)
        {
        }
    }
}
