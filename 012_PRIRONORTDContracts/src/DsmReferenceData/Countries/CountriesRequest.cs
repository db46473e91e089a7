using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.DsmReferenceData.Countries {

    /// <summary>
    /// An input to the CountryService's overloaded constructor for specific language
    /// </summary>
    [DataContract]
    public sealed class CountriesRequest {

        /// <summary>
        /// Three-letter 639-2 language code
        /// </summary>
        [DataMember]
        public string ThreeLetterLanguageCode { get; set; }
    }
}
