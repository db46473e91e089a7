using System.Runtime.Serialization;
using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Documents.Faults {
    /// <summary>
    /// Thrown when document Id was requested using <see cref="IDocumentService.GetDocumentBody(string)"/>
    /// but it cannot be found
    /// </summary>
    [DataContract]
    public class DocumentNotFoundFault {

        /// <summary>
        /// Id of the document requested by a client
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }
    }
}
