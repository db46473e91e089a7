using System;
using System.Collections;
using System.Collections.Generic;

namespace PRIRONOR.ValueMap.Core
{
    /// <summary>
    /// One direction of a <see cref="Map{TFirst,TSecond}"/>: a read-only lookup from key to value.
    /// </summary>
    public sealed class OneWayMap<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly Dictionary<TKey, TValue> _items;

        public OneWayMap(Dictionary<TKey, TValue> items)
        {
            _items = items ?? throw new ArgumentNullException(nameof(items));
        }

        /// <summary>
        /// Throws <see cref="KeyNotFoundException"/> for a key that has no entry.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                if (!TryGet(key, out value))
                    throw new KeyNotFoundException($"No value is mapped for '{key}'.");
                return value;
            }
        }

        public bool TryGet(TKey key, out TValue value)
        {
            if (key == null)
            {
                value = default(TValue);
                return false;
            }
            return _items.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
