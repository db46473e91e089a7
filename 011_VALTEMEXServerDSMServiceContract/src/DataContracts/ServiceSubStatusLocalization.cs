/*
 * Gives one language's description of a service sub-status, naming it by a string and sending both
 * two- and three-letter language codes.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class ServiceSubStatusLocalization
    {
        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// Long, matching ServiceSubStatus.SequenceNumber rather than the int used elsewhere.
        /// </summary>
        [DataMember]
        public virtual long SequenceNumber { get; set; }

        [DataMember]
        public virtual string ServiceSubStatus { get; set; }

        [DataMember]
        public virtual string TwoLetterLanguageCode { get; set; }

        [DataMember]
        public virtual string ThreeLetterLanguageCode { get; set; }
    }
}
