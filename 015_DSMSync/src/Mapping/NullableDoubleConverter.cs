/*
 * A Newtonsoft.Json converter for the NullableDouble wrapper. It reads any scalar token through an
 * invariant-culture string and writes the value back as a JSON string.
 */
namespace DSMSync.Mapping
{
    using System;
    using System.Globalization;
    using VALTEMEX.Device.SyncService.Models;
    using Newtonsoft.Json;

    public class NullableDoubleConverter : JsonConverter<NullableDouble>
    {
        public override NullableDouble ReadJson(JsonReader reader, Type objectType, NullableDouble existingValue,
            bool hasExistingValue, JsonSerializer serializer)
        {
            // A JSON null yields a null wrapper rather than a wrapper holding a default value.
            if (reader == null || reader.Value == null)
            {
                return null;
            }
            NullableDouble ret = new NullableDouble();
            // Going through an invariant string accepts both numeric and string tokens, so 1.5 and
            // "1.5" both give 1.5. A non-numeric string throws FormatException.
            ret.Value = Double.Parse(Convert.ToString(reader?.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            return ret;
        }

        public override void WriteJson(JsonWriter writer, NullableDouble value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            // This writes a string, not a number, so 2.5 becomes "2.5", which ReadJson parses
            // back.
            writer.WriteValue(value.Value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
