/*
 * Range values are decimals and E is nullable. The KnownType attribute lets a HighResolutionRange
 * be sent wherever a Range is declared, such as Conveyor.Ranges.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Devices
{
    [DataContract]
    [KnownType(typeof(HighResolutionRange))]
    public class Range
    {
        [DataMember]
        public decimal Capacity { get; set; }

        [DataMember]
        public decimal D { get; set; }

        [DataMember]
        public decimal? E { get; set; }
    }
    
    /// <summary>
    /// Adds one decimal HighResolutionD on top of the inherited Range members.
    /// </summary>
    [DataContract]
    public class HighResolutionRange : Range
    {
        [DataMember]
        public decimal HighResolutionD { get; set; }
    }
}
