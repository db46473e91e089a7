using System;
using System.Collections.Generic;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    /// <summary>
    /// Two-way converter between MassUnitOfMeasure values and unit symbols, written as switch
    /// statements instead of using the map base class that the other unit converters use.
    /// ConvertToString and ConvertToEnum each delegate to their Try counterpart and throw
    /// ArgumentOutOfRangeException when it returns false.
    /// </summary>
    public class MassUnitOfMeasureConverter : IEnumConverter<MassUnitOfMeasure>
    {
        /// <summary>
        /// Shared instance; the class has no fields, so one object can serve every caller.
        /// </summary>
        public static readonly MassUnitOfMeasureConverter Instance = new MassUnitOfMeasureConverter();

        public string ConvertToString(MassUnitOfMeasure value)
        {
            string str;
            if (!TryConvertToString(value, out str))
            {
                throw new ArgumentOutOfRangeException($"Unknown mass unit {value}");
            }
            return str;
        }

        /// <summary>
        /// Covers eight units; any other value, such as an integer cast to the enum outside its
        /// defined members, falls to default.
        /// </summary>
        public bool TryConvertToString(MassUnitOfMeasure value, out string result)
        {
            switch (value)
            {
                case MassUnitOfMeasure.Gram:
                    result = "g";
                    return true;
                case MassUnitOfMeasure.Kilogram:
                    result = "kg";
                    return true;
                case MassUnitOfMeasure.Pound:
                    result = "lb";
                    return true;
                case MassUnitOfMeasure.Microgram:
                    result = "µg";
                    return true;
                case MassUnitOfMeasure.Ounce:
                    result = "oz";
                    return true;
                case MassUnitOfMeasure.Carat:
                    result = "ct";
                    return true;
                case MassUnitOfMeasure.Milligram:
                    result = "mg";
                    return true;
                case MassUnitOfMeasure.Ton:
                    result = "t";
                    return true;
                default:
                    // On failure the out value is set only because the language requires it;
                    // callers must check the return value.
                    result = string.Empty;
                    return false;
            }
        }

        public MassUnitOfMeasure ConvertToEnum(string value)
        {
            MassUnitOfMeasure massUnitOfMeasure;
            if (!TryConvertToEnum(value, out massUnitOfMeasure))
            {
                throw new ArgumentOutOfRangeException($"Unknown mass unit {value}");
            }
            return massUnitOfMeasure;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "kg" succeeds while "KG" or " kg" fail; a null
        /// string also reaches default and returns false.
        /// </summary>
        public bool TryConvertToEnum(string value, out MassUnitOfMeasure result)
        {
            switch (value)
            {
                case "µg":
                // Plain-letter alias: "ug" is accepted as Microgram, but ConvertToString always
                // writes "µg", so "ug" converted there and back comes out as "µg".
                case "ug":
                    result = MassUnitOfMeasure.Microgram;
                    return true;
                case "lb":
                    result = MassUnitOfMeasure.Pound;
                    return true;
                case "oz":
                    result = MassUnitOfMeasure.Ounce;
                    return true;
                case "ct":
                    result = MassUnitOfMeasure.Carat;
                    return true;
                case "mg":
                    result = MassUnitOfMeasure.Milligram;
                    return true;
                case "t":
                    result = MassUnitOfMeasure.Ton;
                    return true;
                case "kg":
                    result = MassUnitOfMeasure.Kilogram;
                    return true;
                case "g":
                    result = MassUnitOfMeasure.Gram;
                    return true;
                default:
                    // Gram only fills the out value on failure; it is not a default unit, and only
                    // the false return marks the error.
                    result = MassUnitOfMeasure.Gram;
                    return false;
            }
        }

        /// <summary>
        /// Yields each of the eight units once with its canonical symbol: the metric units from
        /// microgram up to ton by size, then pound, ounce and carat. The "ug" alias is not
        /// included. Items are produced lazily, so each enumeration creates new tuples.
        /// </summary>
        public IEnumerable<Tuple<MassUnitOfMeasure, string>> GetAllElements()
        {
            yield return Tuple.Create(MassUnitOfMeasure.Microgram, "µg");
            yield return Tuple.Create(MassUnitOfMeasure.Milligram, "mg");
            yield return Tuple.Create(MassUnitOfMeasure.Gram, "g");
            yield return Tuple.Create(MassUnitOfMeasure.Kilogram, "kg");
            yield return Tuple.Create(MassUnitOfMeasure.Ton, "t");
            yield return Tuple.Create(MassUnitOfMeasure.Pound, "lb");
            yield return Tuple.Create(MassUnitOfMeasure.Ounce, "oz");
            yield return Tuple.Create(MassUnitOfMeasure.Carat, "ct");
        }
    }
}
