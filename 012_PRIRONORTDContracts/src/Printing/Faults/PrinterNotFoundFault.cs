using System.Runtime.Serialization;
using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Printing.Faults {
    /// <summary>
    /// Thrown when the printer name is missing or not found
    /// </summary>
    [DataContract]
    public class PrinterNotFoundFault {

        /// <summary>
        /// Name of printer a client requested for printing
        /// </summary>
        [DataMember]
        public string PrinterName { get; set; }
    }
}
