/*
 * Serializable enum of the service types that HasServiceOrdered can check; it has a single member.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Assignments
{
    [DataContract]
    public enum OrderedServiceType
    {
        [EnumMember]
        DataIntegrity
    }
}
