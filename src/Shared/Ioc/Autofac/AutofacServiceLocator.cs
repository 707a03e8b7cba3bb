/*
 * Lets callers get services through IServiceLocator without referring to Autofac, by passing each
 * GetInstance call on to the wrapped component context.
 */
using Autofac;

namespace Oblatix.ManicTime.Shared.Ioc.Autofac
{
    /// <summary>
    /// Resolves services from an Autofac component context.
    /// </summary>
    public class AutofacServiceLocator : IServiceLocator
    {
        private readonly IComponentContext _context;

        public AutofacServiceLocator(IComponentContext context)
        {
            _context = context;
        }

        public T GetInstance<T>()
        {
            return _context.Resolve<T>();
        }
    }
}
