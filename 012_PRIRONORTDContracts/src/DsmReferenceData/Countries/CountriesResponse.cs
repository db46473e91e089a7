using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.DsmReferenceData.Countries {

    /// <summary>
    /// An instance of this class is the output of the CountryService
    /// </summary>
    [DataContract]
    public sealed class CountriesResponse 
    {
         /// <summary>
        /// List of countries
        /// </summary>
        [DataMember]
        public Collection<Country> Countries { get; set; } = new Collection<Country>();
    }
}
