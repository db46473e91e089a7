/*
 * Data contract carrying a completed report's PDF and Excel content as strings, plus its language
 * and service provider id, set only at initialization.
 */
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Contract
{
    [DataContract(Namespace = DataContracts.Namespaces.Data.V1)]
    public class CompletionData
    {
        [DataMember]
        public string PdfData { get; init; }

        [DataMember]
        public string ExcelData { get; init; }

        [DataMember]
        public string Language { get; init; }

        [DataMember]
        public string ServiceProviderId { get; init; }
    }
}
