/*
 * Data contract sent to the assignments service that names one assignment by its identifier and
 * order number.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Assignments
{
    [DataContract]
    public sealed class AssignmentRequest
    {
        [DataMember]
        public string AssignmentId { get; set; }

        [DataMember]
        public string OrderNumber { get; set; }
    }
}
