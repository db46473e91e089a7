/*
 * Turns a JSON certificate stream into CertificateMetadata. DeserializeFromJson finds the first
 * JSON object and lets Newtonsoft.Json fill a CertificateMetadataModel from it. It then returns
 * whatever the injected mapper makes of that model. TryFindModelVersion scans a stream for a
 * ModelVersion value without building the model. Both methods dispose the StreamReader they
 * create, which by default also closes the caller's stream.
 */
namespace PRIRONOR.Certificates.Metadata.Readers.Json
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;

    using Newtonsoft.Json;

    public class CertificateMetadataModel
    {
        #region public properties

        public Header Header { get; set; }

        public ServiceProvider ServiceProvider { get; set; }

        public ServicesProvidedBy ServicesProvidedBy { get; set; }

        public Accredidation Accredidation { get; set; }

        public Customer Customer { get; set; }

        #endregion

        #region public fields

        /// <summary>
        /// Get-only collections start empty and Newtonsoft.Json fills the existing instance, so a
        /// document without the key leaves them empty rather than null.
        /// </summary>
        public List<Device> Device { get; } = new List<Device>();

        public Dictionary<string, string> ReportData { get; } = new Dictionary<string, string>();

        public ReportJson ReportRoot { get; set; }

        #endregion
    }

    internal sealed class JsonMetadataHeaderReader
    {
        private readonly IMetadataModelMapper<CertificateMetadataModel> _modelMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="JsonMetadataHeaderReader"/> class.
        /// </summary>
        public JsonMetadataHeaderReader(IMetadataModelMapper<CertificateMetadataModel> modelMapper)
        {
            _modelMapper = modelMapper ?? throw new ArgumentNullException(nameof(modelMapper));
        }

        public CertificateMetadata DeserializeFromJson(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            JsonSerializer serializer = new JsonSerializer();
            using (StreamReader sr = new StreamReader(stream))
            using (JsonReader reader = new JsonTextReader(sr))
            {
                // Tokens before the first StartObject are skipped, so for a top-level array such
                // as [{...},{...}] only the first object is deserialized and mapped.
                while (reader.Read())
                {
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        CertificateMetadataModel model = serializer.Deserialize<CertificateMetadataModel>(reader);
                        return _modelMapper.MapType(model);
                    }
                }
            }

            // Reached when the stream holds no object at all, for example an empty stream or a
            // bare value such as 42.
            throw new InvalidOperationException(JsonErrorMessages.InvalidJson);
        }

        public static string? TryFindModelVersion(Stream? stream)
        {
            if (stream == null)
            {
                return null;
            }

            JsonSerializer serializer = new JsonSerializer();
            using (StreamReader sr = new StreamReader(stream))
            using (JsonReader reader = new JsonTextReader(sr))
            {
                while (reader.Read())
                {
                    // Matches a ModelVersion property name at any depth and in any letter case, so
                    // the first such name in document order wins.
                    if (reader.TokenType == JsonToken.PropertyName
                        && string.Equals(reader.Value as string, "ModelVersion", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // ReadAsString advances to the value token, and a JSON null there gives
                        // null.
                        return reader.ReadAsString();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Runs the synchronous scan on the calling thread and returns an already completed task.
        /// </summary>
        public static Task<string?> TryFindModelVersionAsync(Stream? stream)
        {
            return Task.FromResult(TryFindModelVersion(stream));
        }
    }
}
