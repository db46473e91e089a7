/*
 * Carries one language's description of a sales lead type as a data contract. It sends only a
 * three-letter language code, unlike the localization contracts here that carry both two- and
 * three-letter codes.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class SalesLeadTypeLocalization
    {
        [DataMember]
        public virtual string Code { get; set; }

        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// Holds the code of the entity being described, next to this row's own Code.
        /// </summary>
        [DataMember]
        public virtual string LocalizedEntityCode { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }

        [DataMember]
        public virtual string ThreeLetterLanguageCode { get; set; }
    }
}
