/*
 * Converts MassUnitOfMeasure values to and from short unit symbols with hand-written switches
 * rather than a map, and exposes a shared static instance. The throwing methods wrap the Try
 * methods and raise ArgumentOutOfRangeException when a value or a string is not recognized.
 * Parsing accepts three spellings of the microgram symbol, while formatting produces a single one.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    public class MassUnitOfMeasureConverter : IEnumConverter<MassUnitOfMeasure> {
        /// <summary>
        /// The class keeps no fields besides this one, so a single instance can serve every caller.
        /// </summary>
        public static readonly MassUnitOfMeasureConverter Instance = new MassUnitOfMeasureConverter();

        public string ConvertToString(MassUnitOfMeasure value) {
            string result;
            if (!TryConvertToString(value, out result))
                throw new ArgumentOutOfRangeException($"Unknown mass unit {value}");
            return result;
        }

        public bool TryConvertToString(MassUnitOfMeasure value, out string result) {
            // Each of the eight listed members returns true with its symbol; any other value, such
            // as an integer cast outside the enum, yields an empty string and false.
            switch (value) {
                case MassUnitOfMeasure.Gram: result = "g"; return true;
                case MassUnitOfMeasure.Kilogram: result = "kg"; return true;
                case MassUnitOfMeasure.Pound: result = "lb"; return true;
                case MassUnitOfMeasure.Microgram: result = "µg"; return true;
                case MassUnitOfMeasure.Ounce: result = "oz"; return true;
                case MassUnitOfMeasure.Carat: result = "ct"; return true;
                case MassUnitOfMeasure.Milligram: result = "mg"; return true;
                case MassUnitOfMeasure.Ton: result = "t"; return true;
                default:
                    result = string.Empty;
                    return false;
            }
        }

        /// <summary>
        /// A null string matches no case label, falls to the default branch and so ends in the
        /// exception.
        /// </summary>
        public MassUnitOfMeasure ConvertToEnum(string value) {
            MassUnitOfMeasure result;
            if (!TryConvertToEnum(value, out result))
                throw new ArgumentOutOfRangeException("Unknown mass unit " + value);
            return result;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "KG" or " kg" fail. Example: "ug" returns true
        /// with Microgram, while "lbs" returns false.
        /// </summary>
        public bool TryConvertToEnum(string value, out MassUnitOfMeasure result) {
            switch (value) {
                // This label and the next use two mu characters that look the same but are
                // distinct code points, since duplicate case labels would not compile.
                case "μg":
                case "µg":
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
                    // Gram is assigned only because the out parameter must be set; callers must
                    // check the return value, since Gram is also the success result for "g".
                    result = MassUnitOfMeasure.Gram;
                    return false;
            }
        }

        /// <summary>
        /// Yields all eight units, each paired with its symbol: the metric ones from smallest to
        /// largest (microgram to ton), then pound, ounce and carat.
        /// </summary>
        public IEnumerable<Tuple<MassUnitOfMeasure, string>> GetAllElements() {
            yield return new Tuple<MassUnitOfMeasure, string>(MassUnitOfMeasure.Microgram, "µg");
            yield return new Tuple<MassUnitOfMeasure, string>(MassUnitOfMeasure.Milligram, "mg");
            yield return new Tuple<MassUnitOfMeasure, string>(MassUnitOfMeasure.Gram, "g");
            yield return new Tuple<MassUnitOfMeasure, string>(MassUnitOfMeasure.Kilogram, "kg");
            yield return new Tuple<MassUnitOfMeasure, string>(MassUnitOfMeasure.Ton, "t");
            yield return new Tuple<MassUnitOfMeasure, string>(MassUnitOfMeasure.Pound, "lb");
            yield return new Tuple<MassUnitOfMeasure, string>(MassUnitOfMeasure.Ounce, "oz");
            yield return new Tuple<MassUnitOfMeasure, string>(MassUnitOfMeasure.Carat, "ct");            
        }
    }
}
