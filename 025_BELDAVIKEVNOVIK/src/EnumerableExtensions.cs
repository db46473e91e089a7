using System;
using System.Collections.Generic;

namespace BELDAVIK.EVNOVIK
{
    /// <summary>
    /// ForEach over any sequence, which FinishWorkflow and the screen models of this assembly
    /// call on their lists, dictionaries and query results.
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
