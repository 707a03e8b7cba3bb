using Autofac;
using Oblatix.ManicTime.Mtc.Commands.Help;
using Oblatix.ManicTime.Mtc.Commands.Restore;

namespace Oblatix.ManicTime.Mtc.Commands
{
    /// <summary>
    /// Registers the command factory and the commands it creates.
    /// </summary>
    public class CommandModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<CommandFactory>();
            builder.RegisterType<HelpCommand>().As<ICommand>();
            builder.RegisterType<RestoreCommand>().As<ICommand>();
        }
    }
}
