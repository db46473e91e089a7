/*
 * Three states numbered from 1, so a default 0 matches no member.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public enum Status
    {
        [EnumMember]
        Current = 1,
        [EnumMember]
        Pending = 2,
        [EnumMember]
        Rejected = 3
    }
}
