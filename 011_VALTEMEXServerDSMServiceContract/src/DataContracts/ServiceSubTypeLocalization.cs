/*
 * Gives a service sub-type's description in one language, naming the sub-type by a string and
 * carrying both two- and three-letter language codes.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class ServiceSubTypeLocalization
    {
        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }

        [DataMember]
        public virtual string ServiceSubType { get; set; }

        [DataMember]
        public virtual string TwoLetterLanguageCode { get; set; }

        [DataMember]
        public virtual string ThreeLetterLanguageCode { get; set; }
    }
}
