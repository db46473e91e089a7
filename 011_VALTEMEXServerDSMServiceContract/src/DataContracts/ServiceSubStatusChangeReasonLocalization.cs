/*
 * Gives one language's description of a sub-status change reason. The entity is named by
 * LocalizedEntityCode and the language only by ThreeLetterLanguageCode, the same shape as the
 * ship-to-type and shipping-method localizations.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class ServiceSubStatusChangeReasonLocalization
    {
        [DataMember]
        public virtual string Code { get; set; }

        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string LocalizedEntityCode { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }

        [DataMember]
        public virtual string ThreeLetterLanguageCode { get; set; }
    }
}
