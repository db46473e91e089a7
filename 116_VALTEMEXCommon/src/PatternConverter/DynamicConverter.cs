using System;
using System.Globalization;
using System.Reflection;

namespace VALTEMEX.Common.PatternConverter
{
    /// <summary>
    /// Reads a value of an object by the name of its property, as the templates name the fields
    /// a control is bound to (case does not matter).
    /// </summary>
    public static class DynamicConverter
    {
        /// <summary>
        /// The property's value as text (numbers and dates in invariant form); null when the
        /// object or the property is missing or the value is null.
        /// </summary>
        public static string ReadObjectAttribute(object source, string attributeName)
        {
            if (source == null || string.IsNullOrEmpty(attributeName))
                return null;
            var prop = source.GetType().GetProperty(attributeName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (prop == null || prop.GetIndexParameters().Length > 0)
                return null;
            var value = prop.GetValue(source);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
