using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AutoMapper;

namespace BELDAVIK.Core.Extensions
{
    /// <summary>
    /// Extensions that BELDAVIK.EVNOVIK (025) and DSMApplication.Service (008) call through
    /// BELDAVIK.Core.Extensions: date/time parts, nullable dates as text, sequence helpers and
    /// the AutoMapper option that leaves destination members without a source member unmapped.
    /// </summary>
    public static class AssignmentExtensions
    {
        /// <summary>The date of <paramref name="date"/> with the time of day of the value (midnight when there is none).</summary>
        public static DateTime SetDatePart(this DateTime value, DateTime date) => date.Date + value.TimeOfDay;

        public static DateTime SetDatePart(this DateTime? value, DateTime date) => date.Date + (value?.TimeOfDay ?? TimeSpan.Zero);

        /// <summary>The date of the value (of <paramref name="time"/> when there is none) with the time of day of <paramref name="time"/>.</summary>
        public static DateTime SetTimePart(this DateTime value, DateTime time) => value.Date + time.TimeOfDay;

        public static DateTime SetTimePart(this DateTime? value, DateTime time) => (value ?? time).Date + time.TimeOfDay;

        /// <summary>The date of the value at the given time of day.</summary>
        public static DateTime SetTimePart(this DateTime value, int hour, int minute, int second) => value.Date + new TimeSpan(hour, minute, second);

        /// <summary>The date in the given format; null when there is no date.</summary>
        public static string ToString(this DateTime? value, string format) => value?.ToString(format);

        /// <summary>True when the sequence has no element.</summary>
        public static bool IsEmpty<T>(this System.Collections.Generic.IEnumerable<T> source) => !source.Any();

        /// <summary>The elements with distinct keys; the first element of each key is kept.</summary>
        public static System.Collections.Generic.IEnumerable<T> Distinct<T, TKey>(this System.Collections.Generic.IEnumerable<T> source, Func<T, TKey> key)
            => source.GroupBy(key).Select(g => g.First());

        /// <summary>
        /// Leaves unmapped every destination member that no source member of the same name (in any
        /// letter case) feeds;
        /// members configured after this call keep their own configuration.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> IgnoreUnmappedProperties<TSource, TDestination>(this IMappingExpression<TSource, TDestination> expression)
        {
            var sourceType = typeof(TSource);
            foreach (var property in typeof(TDestination).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // AutoMapper matches member names regardless of case.
                const BindingFlags byName = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
                if (sourceType.GetProperty(property.Name, byName) == null
                    && !sourceType.GetInterfaces().Any(i => i.GetProperty(property.Name, byName) != null))
                {
                    expression.ForMember(property.Name, o => o.Ignore());
                }
            }
            return expression;
        }
    }
}
