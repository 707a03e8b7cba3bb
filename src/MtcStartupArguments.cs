/*
 * Separates the /ui switch, matched in any case and at any position, from the other arguments. The
 * first of the remaining arguments names the command, and the rest go to it.
 */
using System;
using System.Linq;

namespace Oblatix.ManicTime.Mtc
{
    /// <summary>
    /// Splits the arguments into the /ui switch, the command name and the command's arguments.
    /// </summary>
    public class MtcStartupArguments
    {
        public MtcStartupArguments(string[] args)
        {
            AllArguments = args;
            Ui = args.Any(IsUi);

            var rest = args.Where(a => !IsUi(a)).ToArray();
            // Null when args is empty or holds only /ui. For example, {"/UI","restore","a"} gives
            // Command "restore" and CommandArgs {"a"}.
            Command = rest.FirstOrDefault();
            CommandArgs = rest.Skip(1).ToArray();
        }

        public bool Ui { get; private set; }

        public string Command { get; private set; }

        public string[] CommandArgs { get; private set; }

        public string[] AllArguments { get; private set; }

        private static bool IsUi(string arg)
        {
            return string.Equals(arg, "/ui", StringComparison.OrdinalIgnoreCase);
        }
    }
}
