using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using PRIRONOR.ValueMap.MetaInfo;

namespace PRIRONOR.ValueMap.EnumConverting
{
    /// <summary>
    /// Converters that map each member of an enum to its name. One converter is built per enum type and
    /// <see cref="StringCase"/> and then shared.
    /// </summary>
    public static class CachedEnumConverter
    {
        private static readonly ConcurrentDictionary<Tuple<Type, StringCase>, object> Cache =
            new ConcurrentDictionary<Tuple<Type, StringCase>, object>();

        public static IEnumConverter<TEnum> Create<TEnum>(StringCase stringCase) where TEnum : struct
        {
            return (IEnumConverter<TEnum>)Cache.GetOrAdd(
                Tuple.Create(typeof(TEnum), stringCase),
                _ => new NameEnumConverter<TEnum>(stringCase));
        }

        private sealed class NameEnumConverter<TEnum> : MapBasedEnumConverter<TEnum> where TEnum : struct
        {
            public NameEnumConverter(StringCase stringCase)
            {
                var map = new Dictionary<TEnum, string>();
                foreach (var member in EnumMetaInfo<TEnum>.Members)
                {
                    // Aliases (two names for one value) keep the first name.
                    if (!map.ContainsKey(member.Value))
                        map.Add(member.Value, member.Name);
                }
                SetMap(stringCase, map);
            }
        }
    }
}
