/*
 * Fault detail naming the printer that could not be found.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Printing.Faults
{
    [DataContract]
    public class PrinterNotFoundFault
    {
        [DataMember]
        public string PrinterName { get; set; }
    }
}
