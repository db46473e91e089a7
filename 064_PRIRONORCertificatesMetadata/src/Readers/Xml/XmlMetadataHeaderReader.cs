/*
 * Reads certificate metadata XML, from a stream or an XDocument, into a Certificate and hands it
 * to the injected mapper to produce a CertificateMetadata. Both public deserialize methods can
 * validate against an embedded XSD and then share ReadFromReader, which walks every node and sends
 * each known section element to its own cached XmlSerializer. Separate static helpers only scan
 * for the first modelVersion attribute, so a caller can learn the model version without
 * deserializing anything.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Metadata.Readers.Xml
{
    using System.Xml.Linq;

    internal class XmlMetadataHeaderReader
    {
        private readonly IMetadataModelMapper<Certificate> _modelMapper;
        /// <summary>
        /// The schema is loaded on the first validating call only, and reused after that. With the
        /// default Lazy mode, a failure in LoadSchema is cached and thrown again on later calls.
        /// </summary>
        private static readonly Lazy<XmlSchemaSet> ValidationSchemaLazy = new Lazy<XmlSchemaSet>(LoadSchema);

        /// <summary>
        /// Serializers are built once per type and shared by every instance, because building an
        /// XmlSerializer is costly.
        /// </summary>
        private static readonly XmlSerializer HeaderSerializer = new XmlSerializer(typeof(Header));
        private static readonly XmlSerializer ServiceProviderSerializer = new XmlSerializer(typeof(ServiceProvider));
        private static readonly XmlSerializer ServicesProvidedBySerializer = new XmlSerializer(typeof(ServicesProvidedBy));
        private static readonly XmlSerializer AccredidationSerializer = new XmlSerializer(typeof(Accredidation));
        private static readonly XmlSerializer CustomerSerializer = new XmlSerializer(typeof(Customer));
        private static readonly XmlSerializer DeviceSerializer = new XmlSerializer(typeof(Device));
        private static readonly XmlSerializer ReportXmlSerializer = new XmlSerializer(typeof(ReportXml));

        public XmlMetadataHeaderReader(IMetadataModelMapper<Certificate> modelMapper)
        {
            _modelMapper = modelMapper ?? throw new ArgumentNullException(nameof(modelMapper));
        }

        private static XmlSchemaSet LoadSchema()
        {
            var thisType = typeof(XmlMetadataHeaderReader);
            // Yields, for example,
            // "PRIRONOR.Certificates.Metadata.Readers.Xml.CertificateMetadata.xsd", so the
            // embedded resource must sit under this type's namespace.
            var resourceName = thisType.Namespace + ".CertificateMetadata.xsd";
            var schema = new XmlSchemaSet();

            using (var schemaStream = thisType.Assembly.GetManifestResourceStream(resourceName))
            {
                if (schemaStream == null) throw new InvalidOperationException("Unable to open resource " + resourceName);
                // ReSharper disable once AssignNullToNotNullAttribute
                using (var schemaReader = XmlReader.Create(schemaStream))
                {
                    var xmlSchema = XmlSchema.Read(schemaReader, null);
                    schema.Add(xmlSchema);
                    return schema;
                }
            }
        }

        public CertificateMetadata DeserializeFromXml(Stream xmlStream, bool validateXml)
        {
            if (xmlStream == null) throw new ArgumentNullException(nameof(xmlStream));

            // CloseInput = false leaves the caller's stream open after the reader is disposed.
            var settings = new XmlReaderSettings { CloseInput = false };
            if (validateXml)
            {
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = ValidationSchemaLazy.Value;
                // Throwing from the handler stops reading at the first schema error. Warnings also
                // throw, because the severity is never checked.
                settings.ValidationEventHandler += (sender, args) =>
                {
                    throw args.Exception;
                };
            }

            using (var reader = XmlReader.Create(xmlStream, settings))
            {
                return ReadFromReader(reader);
            }
        }

		public CertificateMetadata DeserializeFromDocument(XDocument document, bool validateXml)
		{
			if (document == null) throw new ArgumentNullException(nameof(document));

			if (validateXml)
			{
				// The whole document is validated before any reading starts, so an invalid
				// document produces no partial Certificate.
				document.Validate(ValidationSchemaLazy.Value, (sender, args) =>
				{
					throw args.Exception;
				});
			}

			using (var reader = document.CreateReader())
			{
				return ReadFromReader(reader);
			}
        }

        public static string TryFindModelVersion(XDocument document)
        {
            if (document == null) return null;
            using (var reader = document.CreateReader())
            {
                return TryFindModelVersion(reader);
            }
        }

        public static string TryFindModelVersion(Stream stream)
        {
            if (stream == null) return null;
            using (var reader = XmlReader.Create(stream))
            {
                return TryFindModelVersion(reader);
            }
        }

        /// <summary>
        /// The public overloads return null for null input, and this one throws. Only the first
        /// non-empty modelVersion in the model namespace counts, and the scan stops there. The
        /// reader moves forward only, so a stream is left partway through.
        /// </summary>
        private static string TryFindModelVersion(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException(nameof(reader));

            // Read and look for a modelVersion attribute
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    var modelVersion = reader.GetAttribute(ReportXml.ModelVersionAttributeName, ReportXml.ModelXmlNamespace);
                    if (!string.IsNullOrEmpty(modelVersion))
                        return modelVersion;
                }
            }
            return null;
        }

        private CertificateMetadata ReadFromReader(XmlReader reader)
        {
            var certificate = new Certificate();
            // The root element matches no case, so Read steps into it and reaches the sections
            // inside. Section names are found at any depth.
            while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element)
					continue;

                // Name is the qualified name, so a prefixed element such as "m:Header" matches no
                // case and is skipped.
                switch (reader.Name)
                {
                    case "Header":
                        // A repeated single section replaces the earlier one, so the last Header
                        // wins.
                        certificate.Header = (Header)HeaderSerializer.Deserialize(reader.ReadSubtree());
                        break;

                    case "ServiceProvider":
                        certificate.ServiceProvider = (ServiceProvider)ServiceProviderSerializer.Deserialize(reader.ReadSubtree());
                        break;

                    case "ServicesProvidedBy":
                        if (!reader.IsEmptyElement) // Not req'd but guards against infinite loop below
                            certificate.ServicesProvidedBy = (ServicesProvidedBy)ServicesProvidedBySerializer.Deserialize(reader.ReadSubtree());
                        break;

                    case "Accreditation":
                    // Both spellings fill the same property.
                    case "Accredidation":
                        certificate.Accredidation = (Accredidation)AccredidationSerializer.Deserialize(reader.ReadSubtree());
                        break;

                    case "Customer":
                        certificate.Customer = (Customer)CustomerSerializer.Deserialize(reader.ReadSubtree());
                        break;

                    case "Device":
                        // Each Device element is appended, so three Device elements give a list of
                        // three.
                        certificate.Device.Add((Device)DeviceSerializer.Deserialize(reader.ReadSubtree()));
                        break;

                    case "ReportData":
                        certificate.ReportData = new PropertyBag();
                        certificate.ReportData.ReadXml(reader.ReadSubtree());
                        break;

                    case "ReportXml":
                        certificate.ReportXml = (ReportXml)ReportXmlSerializer.Deserialize(reader.ReadSubtree());
                        break;
                }
            }
            // Sections that were never seen stay null. Whether that is allowed is up to the
            // mapper.
            return _modelMapper.MapType(certificate);
        }

        public static async Task<string> TryFindModelVersionAsync(Stream stream)
        {
            if (stream == null) return null;

            // Async = true is required; without it ReadAsync throws.
            var xmlReaderSettings = new XmlReaderSettings { Async = true };

            using (var reader = XmlReader.Create(stream, xmlReaderSettings))
            {
                while (await reader.ReadAsync().ConfigureAwait(false))
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        var modelVersion = reader.GetAttribute(ReportXml.ModelVersionAttributeName, ReportXml.ModelXmlNamespace);
                        if (!string.IsNullOrEmpty(modelVersion))
                            return modelVersion;
                    }
                }
            }
            return null;
        }
    }
}
