using System;
using System.Collections.Generic;

namespace Oblatix.ManicTime.Mtc.Outputs
{
    /// <summary>
    /// An output that hands each line, or the buffered lines together, to a writer.
    /// </summary>
    public class TextOutput : IOutput
    {
        private readonly Action<string> _write;
        private List<string> _buffer;

        public TextOutput(Action<string> write)
        {
            _write = write;
        }

        /// <summary>
        /// A line given with no args is written as it is, since it may hold braces.
        /// </summary>
        public void WriteLine(string format, params object[] args)
        {
            string line = args.Length == 0 ? format : string.Format(format, args);

            if(_buffer != null)
                _buffer.Add(line);
            else
                _write(line);
        }

        public void StartBuffer()
        {
            _buffer = new List<string>();
        }

        public void FlushBuffer()
        {
            if(_buffer == null)
                return;

            _write(string.Join(Environment.NewLine, _buffer));
            _buffer = null;
        }

        public void SetConsoleMode(bool consoleMode)
        {
        }
    }
}
