/*
 * Fault detail carrying the message of a print that failed.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Printing.Faults
{
    [DataContract]
    public class PrintingFailedFault
    {
        [DataMember]
        public string FailureMessage { get; set; }
    }
}
