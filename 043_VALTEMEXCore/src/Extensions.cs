using System.IO;
using System.Xml.Serialization;

namespace VALTEMEX.Core
{
    /// <summary>
    /// Stores an object as XML text and reads it back with the XML serializer, the one the CSA classes'
    /// own Serialize uses, so text written either way reads back either way. Null or empty text reads
    /// back as null.
    /// </summary>
    public static class Extensions
    {
        public static string SerializeToXml<T>(this T value)
        {
            if (value == null)
            {
                return null;
            }

            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T DeserializeFromXmlTo<T>(this string xml) where T : class
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
