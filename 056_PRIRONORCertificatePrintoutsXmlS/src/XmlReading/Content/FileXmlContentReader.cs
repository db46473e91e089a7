using System;
using System.IO;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading.Content
{
    /// <summary>
    /// File Xml reader.
    /// </summary>
    public class FileXmlContentReader : IXmlContentReader
    {
        /// <summary>
        /// The function is called on every read, so its path is never cached here.
        /// </summary>
        private readonly Func<string, string> _technicianIdToFilePathMapFunction;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileXmlContentReader"/> class. 
        /// </summary>
        /// <param name="technicianIdToFilePathMapFunction">Function mapping technician Id to file path.</param>
        public FileXmlContentReader(Func<string, string> technicianIdToFilePathMapFunction)
        {
            _technicianIdToFilePathMapFunction = technicianIdToFilePathMapFunction ??
                                                 throw new ArgumentNullException(nameof(technicianIdToFilePathMapFunction));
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

            var path = _technicianIdToFilePathMapFunction(technicianId);
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("Mapping function returned empty path");
            }

            // FileShare.Read lets other readers open the file at the same time but keeps writers
            // out while it is open.
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }
}
