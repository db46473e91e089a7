using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace VALTEMEX.Core
{
    public static class XmlExtensions
    {
        /// <summary>
        /// Method that returns a document string formatted
        /// </summary>
        public static String ToIndentedString(this XmlDocument doc)
        {
            // A null document gives null rather than an exception.
            if (doc == null)
            {
                return (null);
            }

            //modify document stream
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
            xmlWriter.Formatting = Formatting.Indented;
            doc.Save(xmlWriter);

            return (stringWriter.ToString());
        }

        /// <summary>
        /// Reformat a string containing the XML by adding correct spacing/tabs/lines between xml elements/attributes.
        /// </summary>
        public static string ToIndentedXmlString(this string xmlText)
        {
            // Null or empty text is returned unchanged, while text that is not well-formed makes
            // LoadXml throw XmlException.
            if (string.IsNullOrEmpty(xmlText))
            {
                return xmlText;
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlText);

            return doc.ToIndentedString();
        }

        /// <summary>
        /// Validates the given XML
        /// </summary>
        /// <param name="xmlString">Current XML document</param>
        /// <param name="xsdPath">Path of XSD file</param>
        public static void ValidateXml(this string xmlString, string xsdPath)
        {
            var settings = new XmlReaderSettings();
            // A null target namespace makes the schema's own targetNamespace apply.
            settings.Schemas.Add(null, xsdPath);
            settings.ValidationType = ValidationType.Schema;

            // Both public overloads only build the settings and share this private reader.
            ValidateXml(xmlString, settings);
        }

        /// <summary>
        /// Validates the given XML
        /// </summary>
        /// <param name="xmlString">Current XML document</param>
        /// <param name="xsdStream">XSD stream</param>
        public static void ValidateXml(this string xmlString, XmlReader xsdStream)
        {
            var settings = new XmlReaderSettings();
            settings.Schemas.Add(null, xsdStream);
            settings.ValidationType = ValidationType.Schema;

            ValidateXml(xmlString, settings);
        }

        private static void ValidateXml(string xmlString, XmlReaderSettings settings)
        {
            // Reading to the end is what runs validation. With no ValidationEventHandler, the
            // first schema error throws XmlSchemaValidationException.
            var reader = XmlReader.Create(new StringReader(xmlString), settings);

            while (reader.Read()) ;
        }
    }
}
