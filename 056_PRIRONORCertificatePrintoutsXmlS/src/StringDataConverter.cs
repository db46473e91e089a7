/*
 * Converts setting strings to typed values. A dictionary maps each supported target type to a
 * parse function. ConvertValue looks up T, then the underlying type of a nullable T, and otherwise
 * falls back to Convert.ChangeType. Null or empty input never reaches a parser.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    internal static class StringDataConverter
    {
        /// <summary>
        /// The dictionary parsers use the current culture, while the ChangeType fallback uses the
        /// invariant culture. The byte[] entry expects Base64 text.
        /// </summary>
        private static readonly Dictionary<Type, Func<string, object>> TypeConvertDictionary = new Dictionary<Type, Func<string, object>>
        {
            [typeof(byte[])] = Convert.FromBase64String,
            [typeof(byte)] = s => byte.Parse(s, CultureInfo.CurrentCulture),
            [typeof(short)] = s => short.Parse(s, CultureInfo.CurrentCulture),
            [typeof(int)] = s => int.Parse(s, CultureInfo.CurrentCulture),
            [typeof(long)] = s => long.Parse(s, CultureInfo.CurrentCulture),
            [typeof(ushort)] = s => ushort.Parse(s, CultureInfo.CurrentCulture),
            [typeof(uint)] = s => uint.Parse(s, CultureInfo.CurrentCulture),
            [typeof(ulong)] = s => ulong.Parse(s, CultureInfo.CurrentCulture),
            [typeof(bool)] = s => ParseBool(s),
            [typeof(bool?)] = s => !string.IsNullOrEmpty(s) ? bool.Parse(s) : (bool?)null,
            [typeof(short?)] = s => !string.IsNullOrEmpty(s) ? short.Parse(s, CultureInfo.CurrentCulture) : (short?)null,
            [typeof(int?)] = s => !string.IsNullOrEmpty(s) ? int.Parse(s, CultureInfo.CurrentCulture) : (int?)null,
            [typeof(long?)] = s => !string.IsNullOrEmpty(s) ? long.Parse(s, CultureInfo.CurrentCulture) : (long?)null,
            [typeof(ushort?)] = s => !string.IsNullOrEmpty(s) ? ushort.Parse(s, CultureInfo.CurrentCulture) : (ushort?)null,
            [typeof(uint?)] = s => !string.IsNullOrEmpty(s) ? uint.Parse(s, CultureInfo.CurrentCulture) : (uint?)null,
            [typeof(ulong?)] = s => !string.IsNullOrEmpty(s) ? ulong.Parse(s, CultureInfo.CurrentCulture) : (ulong?)null,
        };

        /// <summary>
        /// Accepts whatever bool.TryParse accepts ("true" or "FALSE" in any case, with surrounding
        /// whitespace), then "1" or "0" after trimming. For example " 1 " gives true and "yes"
        /// throws FormatException. Null becomes an empty string, which also ends in that exception.
        /// </summary>
        private static bool ParseBool(string value)
        {
            value = value ?? string.Empty;

            if (bool.TryParse(value, out bool resultBool))
            {
                return resultBool;
            }

            switch (value.Trim())
            {
                case "1":
                    return true;
                case "0":
                    return false;
                default:
                    throw new FormatException($"Unable to convert {value} to bool");
            }
        }

        /// <summary>
        /// Empty or null input short-circuits: string gets the input back unchanged, value types
        /// get their default (int gives 0) and nullable types get null.
        /// </summary>
        public static T ConvertValue<T>(string stringValue)
        {
            if (string.IsNullOrEmpty(stringValue))
            {
                return typeof(T) == typeof(string) ? (T)(object)stringValue : default(T);
            }

            var typeToConvert = typeof(T);

            if (TypeConvertDictionary.TryGetValue(typeToConvert, out var function))
            {
                return (T)function(stringValue);
            }

            // Reached only for types with no direct entry. For byte? the underlying byte has an
            // entry, so "7" is parsed by it and the boxed byte unboxes to byte?. A plain double
            // has no entry and is its own underlying type, so "1.5" goes to ChangeType.
            var underlyingType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

            if (!TypeConvertDictionary.TryGetValue(underlyingType, out function))
            {
                // For a nullable T with no entry the conversion targets its underlying type.
                return (T) Convert.ChangeType(stringValue, underlyingType, CultureInfo.InvariantCulture);
            }

            return (T)function(stringValue);
        }
    }
}
