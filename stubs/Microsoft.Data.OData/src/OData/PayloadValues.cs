// Stand-in for the old OData library's Microsoft.Data.OData (ODataLib 5.x): converts property values between
// their OData V2 text forms (Atom and verbose JSON) and CLR values, by EDM type name.
namespace Microsoft.Data.OData
{
    using System;
    using System.Globalization;
    using System.Xml;
    using Microsoft.Data.Edm;

    internal static class PayloadValues
    {
        public static object FromText(string text, string edmTypeName)
        {
            if (text == null)
            {
                return null;
            }

            switch (edmTypeName ?? "Edm.String")
            {
                case "Edm.String": return text;
                case "Edm.Boolean": return XmlConvert.ToBoolean(text.ToLowerInvariant());
                case "Edm.Byte": return byte.Parse(text, CultureInfo.InvariantCulture);
                case "Edm.SByte": return sbyte.Parse(text, CultureInfo.InvariantCulture);
                case "Edm.Int16": return short.Parse(text, CultureInfo.InvariantCulture);
                case "Edm.Int32": return int.Parse(text, CultureInfo.InvariantCulture);
                case "Edm.Int64": return long.Parse(text, CultureInfo.InvariantCulture);
                case "Edm.Decimal": return decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "Edm.Double": return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "Edm.Single": return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "Edm.Guid": return Guid.Parse(text);
                case "Edm.Binary": return Convert.FromBase64String(text);
                case "Edm.Time": return text.StartsWith("P", StringComparison.Ordinal) || text.StartsWith("-P", StringComparison.Ordinal) ? XmlConvert.ToTimeSpan(text) : TimeSpan.Parse(text, CultureInfo.InvariantCulture);
                case "Edm.DateTimeOffset": return ParseJsonDate(text) ?? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                case "Edm.DateTime":
                    var jsonDate = ParseJsonDate(text);
                    return jsonDate.HasValue ? jsonDate.Value.UtcDateTime : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                default: return text;
            }
        }

        public static string ToText(object value)
        {
            if (value == null) return null;
            if (value is string) return (string)value;
            if (value is bool) return (bool)value ? "true" : "false";
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);
            if (value is DateTimeOffset) return ((DateTimeOffset)value).ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture);
            if (value is TimeSpan) return XmlConvert.ToString((TimeSpan)value);
            if (value is byte[]) return Convert.ToBase64String((byte[])value);
            if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        /// <summary>EDM type name of a CLR value; null for values of no primitive type.</summary>
        public static string EdmTypeOf(object value)
        {
            if (value is string) return "Edm.String";
            if (value is bool) return "Edm.Boolean";
            if (value is byte) return "Edm.Byte";
            if (value is sbyte) return "Edm.SByte";
            if (value is short) return "Edm.Int16";
            if (value is int) return "Edm.Int32";
            if (value is long) return "Edm.Int64";
            if (value is decimal) return "Edm.Decimal";
            if (value is double) return "Edm.Double";
            if (value is float) return "Edm.Single";
            if (value is Guid) return "Edm.Guid";
            if (value is byte[]) return "Edm.Binary";
            if (value is TimeSpan) return "Edm.Time";
            if (value is DateTime) return "Edm.DateTime";
            if (value is DateTimeOffset) return "Edm.DateTimeOffset";
            return null;
        }

        /// <summary>Type name of a property of a structured type, from the model; null when unknown.</summary>
        public static string PropertyTypeName(IEdmModel model, string typeName, string propertyName)
        {
            var type = model == null ? null : model.FindDeclaredType(typeName) as IEdmStructuredType;
            var property = type == null ? null : type.FindProperty(propertyName);
            return property == null ? null : property.Type.FullName();
        }

        private static DateTimeOffset? ParseJsonDate(string text)
        {
            // Verbose JSON writes dates as /Date(milliseconds since 1970[+offset minutes])/.
            if (!text.StartsWith("/Date(", StringComparison.Ordinal) || !text.EndsWith(")/", StringComparison.Ordinal))
            {
                return null;
            }

            string inner = text.Substring(6, text.Length - 8);
            int sign = Math.Max(inner.LastIndexOf('+'), inner.LastIndexOf('-'));
            long offsetMinutes = 0;
            if (sign > 0)
            {
                offsetMinutes = long.Parse(inner.Substring(sign), CultureInfo.InvariantCulture);
                inner = inner.Substring(0, sign);
            }

            var utc = new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero).AddMilliseconds(long.Parse(inner, CultureInfo.InvariantCulture));
            return utc.ToOffset(TimeSpan.FromMinutes(offsetMinutes));
        }
    }
}
