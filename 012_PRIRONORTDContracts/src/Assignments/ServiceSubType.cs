/*
 * Data contract that carries a single service sub-type code as a string.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Assignments
{
    [DataContract]
    public sealed class ServiceSubType
    {
        [DataMember]
        public string Code { get; set; }
    }
}
