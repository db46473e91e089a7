/*
 * Builds XML text from an object by reflection. Serialize gets the root element from
 * SerializeObject and prints it either indented or on one line. SerializeObject writes each marked
 * public property and recurses into nested objects and list items. It passes simple values to
 * FormatValue, which takes the text from an enum member's mark, a fixed bool spelling, hexBinary
 * or the mark's format string. IsSimple decides which values become text and which become nested
 * elements, and no state is kept between calls.
 */
namespace SAP.Supportability.Tracing
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;

    /// <summary>
    /// Writes an object as XML from the <see cref="SapXmlElementAttribute"/> marks on its public properties:
    /// simple values as attributes or elements, lists as repeated elements, other objects as nested elements.
    /// Properties without the mark are not written.
    /// </summary>
    internal static class XmlSerializer
    {
        private const string hexBinary = "hexBinary";

        public static string Serialize(string rootName, object value, bool indent)
        {
            var root = SerializeObject(rootName, value);
            return root.ToString(indent ? SaveOptions.None : SaveOptions.DisableFormatting);
        }

        private static XElement SerializeObject(string name, object value)
        {
            var element = new XElement(name);
            foreach (var property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var mark = property.GetCustomAttribute<SapXmlElementAttribute>();
                // Indexers are skipped because GetValue with no index arguments cannot read them.
                if (mark == null || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                string itemName = mark.ElementName ?? property.Name;
                object propertyValue = property.GetValue(value, null);

                // Strings are also IEnumerable, so they are excluded here to keep them from being
                // split into characters. Each list item becomes a sibling named itemName directly
                // inside element, with no wrapper, so an empty list writes nothing even when the
                // mark is mandatory.
                if (propertyValue != null && !(propertyValue is string) && propertyValue is IEnumerable)
                {
                    foreach (var item in (IEnumerable)propertyValue)
                    {
                        if (item == null)
                        {
                            continue;
                        }

                        // List items always become elements: the mark's Format applies to them,
                        // but IsAttribute and IsCData do not.
                        element.Add(IsSimple(item.GetType())
                            ? new XElement(itemName, FormatValue(item, mark))
                            : SerializeObject(itemName, item));
                    }

                    continue;
                }

                if (propertyValue != null && !IsSimple(propertyValue.GetType()))
                {
                    element.Add(SerializeObject(itemName, propertyValue));
                    continue;
                }

                string text = propertyValue != null ? FormatValue(propertyValue, mark) : mark.DefaultValue;
                // Example: a null property with no DefaultValue is left out, unless IsMandatory is
                // set, in which case an empty element or attribute is written.
                if (text == null)
                {
                    if (!mark.IsMandatory)
                    {
                        continue;
                    }

                    text = string.Empty;
                }

                if (mark.IsAttribute)
                {
                    element.Add(new XAttribute(itemName, text));
                }
                else if (mark.IsCData)
                {
                    element.Add(new XElement(itemName, new XCData(text)));
                }
                else
                {
                    element.Add(new XElement(itemName, text));
                }
            }

            return element;
        }

        private static bool IsSimple(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                   type == typeof(Guid) || type == typeof(DateTime) || type == typeof(DateTimeOffset) ||
                   type == typeof(TimeSpan) || type == typeof(Uri);
        }

        private static string FormatValue(object value, SapXmlElementAttribute mark)
        {
            string format = mark.Format;

            // An enum's text comes from the mark on its member, not from the property's Format. A
            // combined flags value or an undefined value has no field of that name, so its plain
            // ToString text is written.
            if (value is Enum)
            {
                var field = value.GetType().GetField(value.ToString());
                var valueMark = field != null ? field.GetCustomAttribute<SapXmlElementAttribute>() : null;
                return valueMark != null && valueMark.DefaultValue != null ? valueMark.DefaultValue : value.ToString();
            }

            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }

            if (format == hexBinary)
            {
                if (value is Guid)
                {
                    // The bytes follow ToByteArray order, which reverses the first three groups:
                    // 00112233-4455-6677-8899-aabbccddeeff becomes
                    // 33221100554477668899AABBCCDDEEFF.
                    return BitConverter.ToString(((Guid)value).ToByteArray()).Replace("-", "");
                }

                if (value is int)
                {
                    // Padded to eight digits, in two's complement for negatives: 255 gives
                    // 000000FF and -1 gives FFFFFFFF.
                    return ((int)value).ToString("X8", CultureInfo.InvariantCulture);
                }

                if (value is IFormattable)
                {
                    // Other numbers are not padded, so a long 255 gives FF; a type that rejects X,
                    // such as double, throws FormatException.
                    return ((IFormattable)value).ToString("X", CultureInfo.InvariantCulture);
                }
            }

            if (format != null && value is IFormattable)
            {
                return ((IFormattable)value).ToString(format, CultureInfo.InvariantCulture);
            }

            // Uses the invariant culture, so 1.5 is written as 1.5 whatever the thread culture is.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
