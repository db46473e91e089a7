/*
 * Helper extensions: list conversions that upcast elements, a forward to NHibernate eager
 * fetching, and one-shot reads that open a data access, run a query and materialise the result
 * before the data access is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate.Linq;

namespace VALTEMEX.Data.Core
{
    public static class Extensions
    {
        /// <summary>
        /// Runs the query, then casts each element to TR. The TO : TR constraint makes every cast
        /// an upcast, so none can fail.
        /// </summary>
        public static IList<TR> ToList<TO, TR>(this IQueryable<TO> query) where TO : TR
        {
            return query.ToList().Cast<TR>().ToList();
        }
        public static IList<TR> ToList<TO, TR>(this IList<TO> query) where TO : TR
        {
            return query.Cast<TR>().ToList();
        }

        /// <summary>
        /// Forwards to NHibernate's eager Fetch so related data loads in the same query.
        /// </summary>
        public static IQueryable<TO> Fetch<TO, TR>(this IQueryable<TO> query, System.Linq.Expressions.Expression<Func<TO, TR>> selector)
        {
            return EagerFetchingExtensionMethods.Fetch(query, selector);
        }

        public static T GetFirst<T>(this IDataAccessComponent dac, Func<IDataAccess, IQueryable<T>> selector)
        {
            T result = default(T);
            using (IDataAccess dataAccess = dac.Open())
            {
                // The result is fetched inside the using block because the query can only run
                // while the data access is open. When nothing matches it returns default(T), which
                // is null for entities.
                result = selector(dataAccess).FirstOrDefault();
            }
            return result;
        }

        public static T GetSingle<T>(this IDataAccessComponent dac, Func<IDataAccess, IQueryable<T>> selector)
        {
            var result = default(T);
            using (var dataAccess = dac.Open())
            {
                // SingleOrDefault throws when more than one row matches; zero rows give
                // default(T).
                result = selector(dataAccess).SingleOrDefault();
            }
            return result;
        }

        public static List<T> List<T>(this IDataAccessComponent dac, Func<IDataAccess, IQueryable<T>> selector)
        {
            List<T> result = null;
            using (IDataAccess dataAccess = dac.Open())
            {
                result = selector(dataAccess).ToList();
            }
            return result;
        }
    }
}
