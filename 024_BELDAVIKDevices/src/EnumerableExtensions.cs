using System;
using System.Collections.Generic;

namespace BELDAVIK.Devices
{
    /// <summary>
    /// The ForEach the device screens call on their lists: runs the action on each item in order.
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
