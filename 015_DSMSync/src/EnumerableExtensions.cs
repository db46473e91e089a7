using System;
using System.Collections.Generic;

namespace DSMSync
{
    /// <summary>
    /// ForEach over any sequence (lists, arrays, query results), which the sync processes call on
    /// the lists the business processes and the server return.
    /// </summary>
    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
