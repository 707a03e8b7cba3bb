/*
 * Passes each write and buffer call on to the outputs in the static Outs list, in list order. With
 * an empty list the calls do nothing.
 */
using System.Collections.Generic;
using Oblatix.ManicTime.Mtc.Outputs;
using Oblatix.ManicTime.Shared.Helpers;

namespace Oblatix.ManicTime.Mtc
{
    /// <summary>
    /// Passes each call on to every output in Outs.
    /// </summary>
    public static class Output
    {
        public static readonly List<IOutput> Outs = new List<IOutput>();

        public static void WriteLine()
        {
            // An empty format with no args reaches each output as an empty line.
            WriteLine(string.Empty);
        }

        public static void WriteLine(string format, params object[] args)
        {
            Outs.Each(o => o.WriteLine(format, args));
        }

        public static void StartBuffer()
        {
            Outs.Each(o => o.StartBuffer());
        }

        public static void FlushBuffer()
        {
            Outs.Each(o => o.FlushBuffer());
        }
    }
}
