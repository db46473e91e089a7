using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.ValueMap.MetaInfo
{
    /// <summary>
    /// The declared members of an enum type, in the order of their values, read once per type.
    /// </summary>
    public static class EnumMetaInfo<TEnum> where TEnum : struct
    {
        public static readonly IReadOnlyList<EnumMemberInfo<TEnum>> Members = Read();

        private static IReadOnlyList<EnumMemberInfo<TEnum>> Read()
        {
            if (!typeof(TEnum).IsEnum)
                throw new ArgumentException($"{typeof(TEnum).FullName} is no enum type.");
            var values = (TEnum[])Enum.GetValues(typeof(TEnum));
            return values.Select(v => new EnumMemberInfo<TEnum>(v, Enum.GetName(typeof(TEnum), v))).ToArray();
        }
    }

    /// <summary>
    /// One member of an enum: its value and its declared name.
    /// </summary>
    public sealed class EnumMemberInfo<TEnum> where TEnum : struct
    {
        public EnumMemberInfo(TEnum value, string name)
        {
            Value = value;
            Name = name;
        }

        public TEnum Value { get; }

        public string Name { get; }
    }
}
