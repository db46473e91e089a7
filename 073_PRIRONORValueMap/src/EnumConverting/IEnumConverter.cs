using System;
using System.Collections.Generic;

namespace PRIRONOR.ValueMap.EnumConverting
{
    /// <summary>
    /// Converts the values of an enum to their texts and back.
    /// </summary>
    public interface IEnumConverter<TEnum>
    {
        /// <summary>Throws <see cref="ArgumentOutOfRangeException"/> for a value that has no text.</summary>
        string ConvertToString(TEnum value);

        bool TryConvertToString(TEnum value, out string result);

        /// <summary>Throws <see cref="ArgumentOutOfRangeException"/> for a text that matches no value.</summary>
        TEnum ConvertToEnum(string value);

        bool TryConvertToEnum(string value, out TEnum result);

        /// <summary>Every value with its text.</summary>
        IEnumerable<Tuple<TEnum, string>> GetAllElements();
    }
}
