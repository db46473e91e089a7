/*
 * Carries the data of a package-created event: its own id, the id of the command that caused it,
 * the package name, the two version strings and a time stamp. The certificate list is kept as one
 * comma-joined string, CertString, so that it can be published as a single property, while
 * Certificates offers it as an array.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.CQRS;
using PRIRONOR.CQRS.Events;

namespace PRIRONOR.PDR.Client.Events
{
    [EventName("PRINTOUT-PKG-CREATED")]
    public class PackageCreatedEvent : IDomainEvent
    {
        [XmlIgnore]
        private static readonly char[] Separator = new[] {','};

        public Guid EventId { get; set; } = Guid.NewGuid();
        public Guid CommandId { get; set; }

        /// <summary>
        /// Name of the package
        /// </summary>
        [PublishProperty]
        public string PackageName { get; set; }

        /// <summary>
        /// Version like deadbeef
        /// </summary>
        [PublishProperty]
        public string PackageVersion { get; set; }

        /// <summary>
        /// Version like 3.0.1
        /// </summary>
        [PublishProperty]
        public string ModelVersion { get; set; }

        /// <summary>
        /// Reversal-Viewing-v2, Unframed-Level-v3, etc
        /// </summary>
        [XmlIgnore]
        public string[] Certificates
        {
            // Splitting drops empty entries, so a null or empty CertString gives an empty array
            // and "a,,b" gives two names.
            get => (CertString ?? string.Empty).Split(Separator, StringSplitOptions.RemoveEmptyEntries);
            // Names are joined without escaping, so a name that itself contains a comma comes back
            // as two names on the next read.
            set => CertString = string.Join(",", value);
        }

        [PublishProperty]
        public string CertString { get; set; }

        /// <summary>
        /// The event time
        /// </summary>
        public DateTime EventDateTimeUtc { get; set; }
    }
}
