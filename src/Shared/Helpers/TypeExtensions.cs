using System;
using System.Linq;

namespace Oblatix.ManicTime.Shared.Helpers
{
    /// <summary>
    /// Extension methods for types.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// An interface does not implement itself.
        /// </summary>
        public static bool ImplementsInterface<T>(this Type type)
        {
            return type.GetInterfaces().Contains(typeof(T));
        }
    }
}
