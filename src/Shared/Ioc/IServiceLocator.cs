namespace Oblatix.ManicTime.Shared.Ioc
{
    /// <summary>
    /// Gives the registered instance of a service.
    /// </summary>
    public interface IServiceLocator
    {
        T GetInstance<T>();
    }
}
