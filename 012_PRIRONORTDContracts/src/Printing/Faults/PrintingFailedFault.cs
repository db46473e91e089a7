using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Printing.Faults {

    /// <summary>
    /// Thrown when printing fails
    /// </summary>
    [DataContract]
    public class PrintingFailedFault {

        /// <summary>
        /// Description of the failure
        /// </summary>
        [DataMember]
        public string FailureMessage { get; set; }
    }
}
