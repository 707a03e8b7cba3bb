/*
 * Answers 'mtc help'. With no argument it prints a usage line and, for each command the factory
 * resolves, the command's name and Info. With an argument it prints that one command's Help, or a
 * line saying the name is not valid.
 */
namespace Oblatix.ManicTime.Mtc.Commands.Help
{
    /// <summary>
    /// Lists the commands, or shows one command's help.
    /// </summary>
    public class HelpCommand : ICommand
    {
        private readonly CommandFactory _commandFactory;

        public HelpCommand(CommandFactory commandFactory)
        {
            _commandFactory = commandFactory;
        }

        public string Info
        {
            get
            {
                return "Lists the commands, or shows one command's help";
            }
        }

        public void Help()
        {
            Output.WriteLine(Info);
            Output.WriteLine();
            Output.WriteLine("Usage: mtc help [<command>]");
        }

        public CommandResult Execute(string[] args)
        {
            if(args.Length > 0)
            {
                // The name is matched in any case, so 'RESTORE' finds the restore command.
                var command = _commandFactory.Create(args[0]);

                if(command == null)
                    Output.WriteLine("'{0}' is not a valid command.", args[0]);
                else
                    command.Help();

                // Both paths return null, since help starts no process.
                return null;
            }

            Output.WriteLine("Usage: mtc <command> [arguments]");
            Output.WriteLine();

            foreach(var command in _commandFactory.Commands)
                Output.WriteLine("  {0,-10}{1}", _commandFactory.GetCommandName(command.GetType()), command.Info);

            Output.WriteLine();
            Output.WriteLine("'mtc help <command>' shows one command's help.");

            return null;
        }
    }
}
