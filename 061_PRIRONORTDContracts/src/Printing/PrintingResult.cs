using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Printing
{
    /// <summary>
    /// Outcome of a print job. PrinterInfo identifies the printer that was actually used.
    /// </summary>
    [DataContract]
    public class PrintingResult
    {
        /// <summary>
        /// The used printer
        /// </summary>
        [DataMember]
        public PrinterInfo PrinterInfo { get; set; }

        /// <summary>
        /// Returns true it the printing was successful
        /// </summary>
        [DataMember]
        public bool Success { get; set; }

        /// <summary>
        /// Additional printing message
        /// </summary>
        [DataMember]
        public string PrintingMessage { get; set; }
    }
}
