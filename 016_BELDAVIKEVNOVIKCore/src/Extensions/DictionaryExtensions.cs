using System.Collections.Generic;

namespace BELDAVIK.EVNOVIK.Core.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Throws on the first duplicate key; entries added before it stay in the dictionary.
        /// </summary>
        public static void AddRange<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            IEnumerable<KeyValuePair<TKey, TValue>> entries)
        {
            foreach (var entry in entries)
            {
                dictionary.Add(entry);
            }
        }

        /// <summary>
        /// Later entries overwrite earlier and existing values with the same key, so the last one
        /// wins.
        /// </summary>
        public static void Merge<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            IEnumerable<KeyValuePair<TKey, TValue>> entries)
        {
            foreach (var entry in entries)
            {
                dictionary[entry.Key] = entry.Value;
            }
        }

        /// <summary>
        /// Gets the value or default.
        /// </summary>
        /// <typeparam name="TKey">The type of the key.</typeparam>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="d">The input dictionary.</param>
        /// <param name="key">The key of a dictionary entry</param>
        /// <param name="defaultValue">The default value to return if <param name="key"></param> was not found.</param>
        /// <returns>The value contained by the dictionary for <param name="key"></param>. If key was not found, the <param name="defaultValue"></param> is returned.</returns>
        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key,
            TValue defaultValue = default(TValue))
        {
            TValue value;
            // The default applies only when the key is missing; a stored null is returned as is.
            return d.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
