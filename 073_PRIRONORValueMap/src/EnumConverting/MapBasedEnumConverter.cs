/*
 * Converts enum values to text and back through a two-way Map that a derived class builds with
 * SetMap, as NameEnumConverter does in its constructor. Every lookup goes through CurrentMap, so
 * each conversion throws InvalidOperationException until SetMap has run. The Try methods report a
 * missing entry by returning false, and the other methods turn that false into
 * ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.ValueMap.EnumConverting
{
    /// <summary>
    /// An enum converter driven by a table of value/text pairs that a derived class sets with <see cref="SetMap"/>.
    /// Texts are written as the <see cref="StringCase"/> formats them and matched by its comparer.
    /// </summary>
    public abstract class MapBasedEnumConverter<TEnum> : IEnumConverter<TEnum> where TEnum : struct
    {
        private Map<TEnum, string> _map;

        protected void SetMap(StringCase stringCase, IDictionary<TEnum, string> map)
        {
            if (map == null)
                throw new ArgumentNullException(nameof(map));
            // Texts are formatted before the map is built and are matched with the case comparer:
            // with Upper, Red is stored as RED and red still finds it. Two texts that are equal
            // under that comparer make Map throw ArgumentException.
            _map = new Map<TEnum, string>(
                map.ToDictionary(x => x.Key, x => stringCase.Format(x.Value)),
                null,
                stringCase.GetComparer());
        }

        private Map<TEnum, string> CurrentMap =>
            _map ?? throw new InvalidOperationException($"{GetType().Name} has no map set.");

        public string ConvertToString(TEnum value)
        {
            string result;
            if (!TryConvertToString(value, out result))
                throw new ArgumentOutOfRangeException(nameof(value), value, $"No text is mapped for {typeof(TEnum).Name}.{value}.");
            return result;
        }

        public bool TryConvertToString(TEnum value, out string result)
        {
            if (CurrentMap.Forward.TryGet(value, out result))
                return true;
            // A miss yields an empty string, not null.
            result = string.Empty;
            return false;
        }

        public TEnum ConvertToEnum(string value)
        {
            TEnum result;
            if (!TryConvertToEnum(value, out result))
                throw new ArgumentOutOfRangeException(nameof(value), value, $"'{value}' is no {typeof(TEnum).Name}.");
            return result;
        }

        public bool TryConvertToEnum(string value, out TEnum result) =>
            CurrentMap.Reverse.TryGet(value, out result);

        public IEnumerable<Tuple<TEnum, string>> GetAllElements() =>
            CurrentMap.Forward.Select(x => Tuple.Create(x.Key, x.Value));
    }
}
