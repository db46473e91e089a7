using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Printing {
    /// <summary>
    /// Request to print
    /// </summary>
    [DataContract]
    public class PrintingRequest {

        /// <summary>
        /// The data contract serializer does not call this constructor when deserializing, so
        /// PrintData can still arrive null over the wire; only code-side construction enforces it.
        /// </summary>
        public PrintingRequest(string printData) {
            PrintData = printData ?? throw new ArgumentNullException(nameof(printData));
        }

        /// <summary>
        /// Printer name. May be <c>null</c> or empty, in such
        /// cases the system will use the <em>default printer</em>
        /// </summary>
        [DataMember]
        public string PrinterName { get; set; }

        /// <summary>
        /// Data to print
        /// </summary>
        [DataMember]
        public string PrintData { get; set; }

        /// <summary>
        /// Type of print data
        /// </summary>
        [DataMember]
        public PrintingDataType DataType { get; set; }

        /// <summary>
        /// Resolution
        /// </summary>
        [DataMember]
        public PrinterResolutionCapability Resolution { get; set; }

        /// <summary>
        /// Page size/format/papper type
        /// </summary>
        [DataMember]
        public PrinterPageSize PageSize { get; set; }

        /// <summary>
        /// Page margins
        /// </summary>
        [DataMember]
        public PrinterPageMargins Margin { get; set; }
    }
}
