using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.DsmReferenceData.Countries {

    /// <summary>
    /// A country entry as returned by the reference-data service.
    /// </summary>
    [DataContract]
    public sealed class Country {

        /// <summary>
        /// se to retrieve localized description for specific [.NET name] culture
        /// </summary>
        [DataMember]
        public string Code { get; set; }  

        /// <summary>
        /// Original description from database
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Cultural/language adjusted description for the country, or original description if localization
        /// isn't available for specific culture
        /// </summary>
        [DataMember]
        public string LocalizedDescription { get; set; }
    }
}
