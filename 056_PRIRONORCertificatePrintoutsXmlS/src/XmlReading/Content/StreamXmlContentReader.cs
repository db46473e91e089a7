using System;
using System.IO;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading.Content
{
    /// <summary>
    /// Stream Xml reader.
    /// </summary>
    public class StreamXmlContentReader : IXmlContentReader
    {
        /// <summary>
        /// The returned stream is disposed by the settings reader after each use.
        /// </summary>
        private readonly Func<string, Stream> _technicianIdToFileMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamXmlContentReader"/> class. 
        /// </summary>
        /// <param name="technicianIdToFileMap">Function mapping technician Id with Xml stream.</param>
        public StreamXmlContentReader(Func<string, Stream> technicianIdToFileMap)
        {
            _technicianIdToFileMap = technicianIdToFileMap ??
                                                 throw new ArgumentNullException(nameof(technicianIdToFileMap));
        }

        /// <summary>
        /// Opens a stream with encrypted content for specific <see cref="technicianId"/>
        /// </summary>
        /// <param name="technicianId">User identifier.</param>
        /// <returns></returns>
        public Stream ReadXml(string technicianId)
        {
            if (string.IsNullOrEmpty(technicianId))
            {
                throw new ArgumentNullException(nameof(technicianId));
            }

            // Auto-detect may call this twice for one read, and each call must return a stream
            // positioned at the start.
            var stream = _technicianIdToFileMap(technicianId);
            if (stream == null)
            {
                throw new ArgumentException("Mapping function returned null stream");
            }

            return stream;
        }
    }
}
