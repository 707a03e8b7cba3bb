/*
 * Contract for commands: a description, printed help, and execution with arguments.
 */
namespace Oblatix.ManicTime.Mtc.Commands
{
    public interface ICommand
    {
        string Info { get; }

        void Help();

        CommandResult Execute(string[] args);
    }
}
