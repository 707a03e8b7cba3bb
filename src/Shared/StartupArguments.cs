using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Oblatix.ManicTime.Shared
{
    /// <summary>
    /// The command-line arguments followed by the stored startup arguments split into words.
    /// </summary>
    public class StartupArguments : ReadOnlyCollection<string>
    {
        public StartupArguments(string[] args, string storedStartupArguments)
            : base(args.Concat((storedStartupArguments ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToList())
        {
        }
    }
}
