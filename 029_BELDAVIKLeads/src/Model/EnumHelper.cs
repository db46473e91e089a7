using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.Leads.Model
{
    /// <summary>
    /// Option lists built from the lead enumerations. A member's Description holds the resource key
    /// of its label.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// One pair per member, in declaration order: the member's number and its translated label.
        /// </summary>
        public static IEnumerable<KeyValuePair<int, string>> GetDescriptions<T>() where T : struct
        {
            return Enum.GetValues(typeof(T)).Cast<Enum>()
                .Select(value => new KeyValuePair<int, string>(Convert.ToInt32(value), TranslationDictionary.GetText(DisplayValue(value))))
                .ToList();
        }

        /// <summary>
        /// The member's Description, or its name when it has none (the lead type codes).
        /// </summary>
        public static string DisplayValue(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var description = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return description?.Description ?? value.ToString();
        }
    }
}
