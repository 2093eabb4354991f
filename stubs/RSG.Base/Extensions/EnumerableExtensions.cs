// Stand-in for the maker's RSG.Base library (no registry serves it): sequence extensions.
using System;
using System.Collections.Generic;

namespace RSG.Base.Extensions
{
    /// <summary>
    /// Extension methods for sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs action on each item with its index, counted from 0.
        /// </summary>
        public static void ForEachWithIndex<T>(this IEnumerable<T> items, Action<T, int> action)
        {
            int index = 0;
            foreach (T item in items)
            {
                action(item, index++);
            }
        }
    }
}
