using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DocGenerator.Core.Common
{
    /// <summary>
    /// Reads an XML document into the object its root element describes.
    /// </summary>
    public static class XmlDocumentExtensions
    {
        public static T Deserialize<T>(this XmlDocument document) where T : class
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new XmlNodeReader(document.DocumentElement))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
