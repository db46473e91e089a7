using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.EVNOVIK.Core.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Uses the Description attribute text as a translation key; without it the plain constant
        /// name is shown.
        /// </summary>
        public static string DisplayValue(this Enum value)
        {
            // Combined flag values or undefined numbers have no matching field, so GetField
            // returns null and this line throws.
            var description = (DescriptionAttribute)value.GetType().GetField(value.ToString()).GetCustomAttributes(false).FirstOrDefault(a => a is DescriptionAttribute);
            if (description == null)
            {
                return value.ToString();
            }
            else
            {
                // Retrieve translation of the description
                return TranslationDictionary.GetText(description.Description);
            }
        }

        /// <summary>
        /// Converts the enum to dictionary with keys beeing numeric values of the enum constants and
        /// values being string representations of their names.
        /// </summary>
        /// <param name="enum">The enum type to converto to dictionary</param>
        /// <returns>Dictionary with enum constant numeric value with enum constant name</returns>
        public static Dictionary<int, string> ToDictionary(this Enum @enum)
        {
            var type = @enum.GetType();
            // The cast to int fails for enums whose underlying type is not int; duplicate numeric
            // values would make ToDictionary throw.
            return Enum.GetValues(type).Cast<int>().ToDictionary(e => e, e => Enum.GetName(type, e));
        }

        /// <summary>
        /// Uses regular expressions to split Pascal cased enum name into words 
        /// GuessProductsAreUs becomes Guess Products Are Us
        /// </summary>
        /// <typeparam name="TEnum">The type of the enum.</typeparam>
        /// <param name="enumeration">The enumeration.</param>
        /// <returns>IEnumerable with KeyValuePair{string,int}</returns>
        public static IEnumerable<KeyValuePair<int, string>> ToListOfKeyValuePairs<TEnum>(this TEnum enumeration)
            where TEnum : struct
        {
            // The instance argument is only used to fix TEnum; all constants of the type are
            // listed.
            return Enum.GetValues(typeof(TEnum))
                .Cast<TEnum>()
                .Select(e => new KeyValuePair<int, string>((int)(Enum.Parse(typeof(TEnum), e.ToString())), Regex.Replace(e.ToString(), @"[A-Z]", (x) => " " + x.Value[0]).Trim()));
        }

        /// <summary>
        /// Get a list of key value pairs for enum entries and their descriptions
        /// </summary>
        /// <typeparam name="TEnum">Type of Enum</typeparam>
        /// <returns>IEnumerable with KeyValuePair{int, string}</returns>
        public static IEnumerable<KeyValuePair<int, string>> GetEnumDescriptions<TEnum>() where TEnum : struct
        {
            var t = typeof(TEnum);
            // Runtime guard because the struct constraint alone admits non-enum value types.
            if (t.BaseType != typeof(System.Enum))
            {
                throw new ArgumentException("T must be of type System.Enum");
            }

            Array values = Enum.GetValues(t);
            var items = new List<Enum>(values.Length);
            // for some reason Linq doesn't work on the enum array
            foreach (int val in values)
            {
                items.Add((Enum)Enum.Parse(t, val.ToString()));
            }

            return items.Cast<Enum>()
                .Select(e => new KeyValuePair<int, string>((int)Enum.Parse(typeof(TEnum), e.ToString()), e.DisplayValue()));
        }
    }
}
