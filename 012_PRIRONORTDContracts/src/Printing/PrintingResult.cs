using System.Runtime.Serialization;
using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Printing {
    /// <summary>
    /// Reponse to the printing request
    /// </summary>
    [DataContract]
    public class PrintingResult {

        /// <summary>
        /// Printer used to print
        /// </summary>
        [DataMember]
        public PrinterInfo PrinterInfo { get; set; }

        /// <summary>
        /// <c>true</c> if successful
        /// </summary>
        [DataMember]
        public bool Success { get; set; }

        /// <summary>
        /// May contrain a message containing results of printing procedure
		/// In case of <c>false</c> of the <see cref="Success"/>,
		/// this property holds an exception message
        /// </summary>
        [DataMember]
        public string PrintingMessage { get; set; }
    }
}
