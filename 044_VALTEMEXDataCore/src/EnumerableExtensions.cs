using System;
using System.Collections.Generic;

namespace VALTEMEX.Data.Core
{
    /// <summary>
    /// Runs an action on each item of a sequence (a query runs once, as it is enumerated).
    /// </summary>
    public static class EnumerableExtensions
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
