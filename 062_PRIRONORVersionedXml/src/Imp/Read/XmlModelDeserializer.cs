/*
 * Loads the whole XML into an XDocument, reads the default namespace of its root element and asks
 * the factory for the model reader of that namespace, so the namespace written in the document
 * chooses how it is read. The string and Stream overloads only wrap their input in an XmlReader
 * and pass it to the XmlReader overload. The reader is released back to the factory even when
 * reading throws.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace PRIRONOR.VersionedXml.Imp.Read
{
	public class XmlModelDeserializer<TModel> : IXmlModelDeserializer<TModel> where TModel : class
	{
		private readonly IXmlModelReaderFactory _dataReaderFactory;

		public XmlModelDeserializer(IXmlModelReaderFactory dataReaderFactory)
		{
			_dataReaderFactory = dataReaderFactory ?? throw new ArgumentNullException("dataReaderFactory");
		}

		public TModel ReadFromXml(string xmlString)
		{
			// An empty string is rejected the same way as null, with ArgumentNullException.
			if (string.IsNullOrEmpty(xmlString)) throw new ArgumentNullException("xmlString");

			using (var reader = XmlReader.Create(new StringReader(xmlString)))
			{
				return ReadFromXml(reader);
			}
		}

		public TModel ReadFromXml(XmlReader reader)
		{
			if (reader == null) throw new ArgumentNullException("reader");

			var xmlDoc = XDocument.Load(reader);
			if (xmlDoc.Root == null)
			{
				throw new InvalidOperationException("Xml contains no data");
			}

			// For a root such as <order xmlns="urn:v2"> this gives "urn:v2"; the full document is
			// loaded first because the namespace must be known before a reader can be picked.
			string xmlNamespace = xmlDoc.Root.GetDefaultNamespace().NamespaceName;
			var xmlReader = _dataReaderFactory.CreateModelReader<TModel>(xmlNamespace);
			try
			{
				// A new reader over the loaded document is passed on, since the original reader
				// has already been read to its end.
				return xmlReader.Read(xmlDoc.CreateReader());
			}
			finally
			{
				_dataReaderFactory.Release(xmlReader);
			}
		}

		public TModel ReadFromXml(Stream stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");

			var input = stream;
			// CloseInput = false leaves the caller's stream open after the XmlReader is disposed.
			var settings = new XmlReaderSettings {CloseInput = false};
			using (var reader = XmlReader.Create(input, settings))
            {
	            return ReadFromXml(reader);
            }
		}
	}
}
