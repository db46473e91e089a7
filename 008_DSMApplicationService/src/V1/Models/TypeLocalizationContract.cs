/*
 * Data contract carrying one translation of a type, identified by type ID and name, along with the
 * language's two-letter and three-letter codes.
 */
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class TypeLocalizationContract
    {
            [DataMember]
            public long TypeId { get; set; }

            [DataMember]
            public string TypeName { get; set; }

            [DataMember]
            public string Translation { get; set; }

            [DataMember]
            public string TwoLetterLanguageCode { get; set; }

            [DataMember]
            public string ThreeLetterLanguageCode { get; set; }
    }
}
