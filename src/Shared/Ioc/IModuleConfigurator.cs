namespace Oblatix.ManicTime.Shared.Ioc
{
    /// <summary>
    /// Configures a module once the container is built.
    /// </summary>
    public interface IModuleConfigurator
    {
        void Configure();
    }
}
