using System;
using System.Collections.Generic;
using PRIRONOR.ValueMap.Core;

namespace PRIRONOR.ValueMap
{
    /// <summary>
    /// A one-to-one map that can be read in both directions. Each value may stand only once on each side.
    /// </summary>
    public class Map<TFirst, TSecond>
    {
        public Map(IDictionary<TFirst, TSecond> items)
            : this(items, null, null)
        {
        }

        public Map(IDictionary<TFirst, TSecond> items, IEqualityComparer<TFirst> firstComparer, IEqualityComparer<TSecond> secondComparer)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));

            var forward = new Dictionary<TFirst, TSecond>(firstComparer ?? EqualityComparer<TFirst>.Default);
            var reverse = new Dictionary<TSecond, TFirst>(secondComparer ?? EqualityComparer<TSecond>.Default);
            foreach (var item in items)
            {
                if (forward.ContainsKey(item.Key))
                    throw new ArgumentException($"'{item.Key}' is mapped more than once.", nameof(items));
                if (item.Value == null)
                    throw new ArgumentException($"'{item.Key}' is mapped to null.", nameof(items));
                if (reverse.ContainsKey(item.Value))
                    throw new ArgumentException($"'{item.Value}' is mapped from more than one value.", nameof(items));
                forward.Add(item.Key, item.Value);
                reverse.Add(item.Value, item.Key);
            }

            Forward = new OneWayMap<TFirst, TSecond>(forward);
            Reverse = new OneWayMap<TSecond, TFirst>(reverse);
        }

        /// <summary>From the first type to the second.</summary>
        public OneWayMap<TFirst, TSecond> Forward { get; }

        /// <summary>From the second type back to the first.</summary>
        public OneWayMap<TSecond, TFirst> Reverse { get; }
    }
}
