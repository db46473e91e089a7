using System;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Printing
{
    /// <summary>
    /// Printing request sent to the service. Only PrintData is required at construction. Printer,
    /// format and page settings are optional members.
    /// </summary>
    [DataContract]
    public class PrintingRequest
    {
        /// <summary>
        /// Name of the printer
        /// </summary>
        [DataMember]
        public string PrinterName { get; set; }

        /// <summary>
        /// The print data. Depends on DataType
        /// </summary>
        [DataMember]
        public string PrintData { get; set; }

        /// <summary>
        /// Format of the print data passed
        /// </summary>
        [DataMember]
        public PrintingDataType DataType { get; set; }

        /// <summary>
        /// The selected resolution capability.
        /// </summary>
        [DataMember]
        public PrinterResolutionCapability Resolution { get; set; }

        /// <summary>
        /// The selected page size.
        /// </summary>
        [DataMember]
        public PrinterPageSize PageSize { get; set; }

        /// <summary>
        /// The selected margin settings.
        /// </summary>
        [DataMember]
        public PrinterPageMargins Margin { get; set; }

        /// <summary>
        /// Created a new request with specified print data
        /// </summary>
        public PrintingRequest(
            string printData)
        {
            // The null check runs only when a caller constructs the request, because DataContract
            // deserialization does not call constructors. A request received over the wire can
            // still carry a null PrintData.
            PrintData = printData ?? throw new ArgumentNullException(nameof(printData));
        }
    }
}
