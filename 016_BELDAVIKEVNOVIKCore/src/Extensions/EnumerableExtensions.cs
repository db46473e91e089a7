/*
 * Sequence helpers that drop null items and step to the neighbour of an item, found either by
 * equality or as the first element matching a predicate. The neighbour lookups return default(T)
 * instead of throwing when there is nothing to step to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace BELDAVIK.EVNOVIK.Core.Extensions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> NotNull<T>(this IEnumerable<T> enumerable)
            where T : class
        {
            if (enumerable == null)
                throw new ArgumentNullException("enumerable");

            return enumerable.Where(x => x != null);
        }

        public static T Next<T>(this IEnumerable<T> source, T current)
        {
            var list = source.ToList();
            // IndexOf gives -1 for an item not in the list, so Skip(0) returns the first element.
            // For [a,b,c], current b gives c and current c gives default.
            return list.Skip(list.IndexOf(current) + 1).Take(1).FirstOrDefault();
        }

        public static T Previous<T>(this IEnumerable<T> source, T current)
        {
            var list = source.ToList();
            list.Reverse();
            // Reversing turns the next-after step into a previous step; for example, [a,b,c] with
            // current b gives a.
            return list.Skip(list.IndexOf(current) + 1).FirstOrDefault();
        }

        public static T Next<T>(this IEnumerable<T> list, System.Func<T, bool> predicate)
        {
            try
            {
                // return the element after the first element found where the predicate returns true
                return list.SkipWhile(x => !predicate(x)).Skip(1).First();
            }
            catch
            {
                // Reached when no element follows the match or nothing matches; any exception
                // thrown by the predicate also ends up here.
                return default(T);
            }
        }

        public static T Previous<T>(this IEnumerable<T> list, System.Func<T, bool> predicate)
        {
            try
            {
                // return the element before the first element found where the predicate returns true
                return list.TakeWhile(x => !predicate(x)).Last();
            }
            catch
            {
                return default(T);
            }
        }
    }
}
