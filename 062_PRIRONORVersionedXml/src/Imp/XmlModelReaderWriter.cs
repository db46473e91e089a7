/*
 * Connects a business model to an XML model that XmlSerializer handles, for one XML namespace.
 * Reading validates the XML against the namespace's schema when the provider has one, deserializes
 * it into TXmlModel and maps that to TMainModel. Writing goes the other way: it maps first, then
 * serializes.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PRIRONOR.VersionedXml.Imp.Read;
using PRIRONOR.VersionedXml.Imp.Write;

namespace PRIRONOR.VersionedXml.Imp
{
	/// <summary>
	/// Implementation for <see cref="IXmlModelReader{TModel}"/> and <see cref="IXmlModelWriter{TModel}"/> for versioned XML
	/// </summary>
	public class XmlModelReaderWriter<TMainModel, TXmlModel>
		: IXmlModelReader<TMainModel>, IXmlModelWriter<TMainModel>
	{
		private readonly string _xmlNamespace;
		private readonly IModelMapper<TMainModel, TXmlModel> _modelMapper;
		private readonly IXmlSchemaProvider _schemaProvider;

		/// <summary>
		/// The XmlSerializer for TXmlModel is built on first use and then reused by both Read and
		/// Write.
		/// </summary>
		private readonly Lazy<XmlSerializer> _serializer = new Lazy<XmlSerializer>(() => new XmlSerializer(typeof(TXmlModel)));

		public XmlModelReaderWriter(
			string xmlNamespace, IModelMapper<TMainModel, TXmlModel> modelMapper, IXmlSchemaProvider schemaProvider)
		{
			_xmlNamespace = xmlNamespace ?? throw new ArgumentNullException("xmlNamespace");
			_modelMapper = modelMapper ?? throw new ArgumentNullException("modelMapper");
			_schemaProvider = schemaProvider ?? throw new ArgumentNullException("schemaProvider");
		}

		public TMainModel Read(XmlReader externalReader)
		{
			if (externalReader == null) throw new ArgumentNullException("externalReader");

			// CloseInput = false keeps the caller's reader open when the wrapping reader is
			// disposed.
			var readerSettings = new XmlReaderSettings {
				CloseInput = false
			};
			// When the namespace has no schema, the XML is deserialized without validation.
			if (_schemaProvider.TryGetSchema(_xmlNamespace, out var schema))
			{
				readerSettings.ValidationType = ValidationType.Schema;
				readerSettings.Schemas = schema;
				// Throws the reported validation exception itself, so the first schema error stops
				// the read.
				readerSettings.ValidationEventHandler += (sender, args) => throw args.Exception;
			}
			
			TXmlModel modelParsed;
			// Wrapping the external reader puts the validation settings on top of it.
			using (var reader = XmlReader.Create(externalReader, readerSettings))
            {
	            modelParsed = (TXmlModel)_serializer.Value.Deserialize(reader);
            }

			return _modelMapper.MapFromXmlModel(modelParsed);
		}

		public void Write(TMainModel model, XmlWriter writer)
		{
			if (model == null) throw new ArgumentNullException("model");
			if (writer == null) throw new ArgumentNullException("writer");

			// _xmlNamespace is used only to look up the schema when reading, and writing does not
			// consult it.
			TXmlModel versionXml = _modelMapper.MapToXmlModel(model);

			_serializer.Value.Serialize(writer, versionXml);
		}
	}
}
