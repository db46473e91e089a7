/*
 * Fault detail naming the string id of a document that was not found.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Documents.Faults
{
    [DataContract]
    public class DocumentNotFoundFault
    {
        [DataMember]
        public string DocumentId { get; set; }
    }
}
