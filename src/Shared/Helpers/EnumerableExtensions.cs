/*
 * Adds Each, which runs an action on every item of a sequence in enumeration order; an empty
 * sequence runs nothing.
 */
using System;
using System.Collections.Generic;

namespace Oblatix.ManicTime.Shared.Helpers
{
    /// <summary>
    /// Extension methods for sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static void Each<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach(T item in items)
                action(item);
        }
    }
}
