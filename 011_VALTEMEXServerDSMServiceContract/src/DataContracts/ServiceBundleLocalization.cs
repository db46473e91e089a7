/*
 * Gives a service bundle's description in one language. It names the bundle by a string rather
 * than an object reference.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class ServiceBundleLocalization
    {
        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }

        [DataMember]
        public virtual string ServiceBundle { get; set; }

        /// <summary>
        /// Both the two- and three-letter language codes are carried side by side; nothing here
        /// keeps them consistent.
        /// </summary>
        [DataMember]
        public virtual string TwoLetterLanguageCode { get; set; }

        [DataMember]
        public virtual string ThreeLetterLanguageCode { get; set; }
    }
}
