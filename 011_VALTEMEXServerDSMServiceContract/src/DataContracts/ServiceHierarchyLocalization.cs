/*
 * Gives a service hierarchy entry's description in one language, naming the entry by a string and
 * carrying both two- and three-letter language codes. It is marked [Serializable] as well as
 * [DataContract].
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class ServiceHierarchyLocalization
    {
        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }

        /// <summary>
        /// A string reference, not a ServiceHierarchy object.
        /// </summary>
        [DataMember]
        public virtual string ServiceHierarchy { get; set; }

        [DataMember]
        public virtual string TwoLetterLanguageCode { get; set; }

        [DataMember]
        public virtual string ThreeLetterLanguageCode { get; set; }
    }
}
