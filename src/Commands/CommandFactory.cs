using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;

namespace Oblatix.ManicTime.Mtc.Commands
{
    /// <summary>
    /// Creates the registered commands by name; a command's name is its type's name without
    /// "Command", in lower case.
    /// </summary>
    public class CommandFactory
    {
        private readonly IComponentContext _context;

        public CommandFactory(IComponentContext context)
        {
            _context = context;
        }

        public IEnumerable<ICommand> Commands
        {
            get
            {
                return _context.Resolve<IEnumerable<ICommand>>();
            }
        }

        /// <summary>
        /// Gives null where no command has the name, in any case.
        /// </summary>
        public ICommand Create(string name)
        {
            return Commands.FirstOrDefault(c => string.Equals(GetCommandName(c.GetType()), name, StringComparison.OrdinalIgnoreCase));
        }

        public string GetCommandName(Type commandType)
        {
            return commandType.Name.Replace("Command", string.Empty).ToLowerInvariant();
        }
    }
}
