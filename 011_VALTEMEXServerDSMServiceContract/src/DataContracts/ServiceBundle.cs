/*
 * Describes a service bundle by code, description, deletion flag and sequence number. All four
 * properties are data members, so all of them cross the service boundary.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class ServiceBundle
    {
        [DataMember]
        public virtual string Code { get; set; }

        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }
    }

}
