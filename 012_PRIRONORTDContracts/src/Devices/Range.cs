using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Devices
{
    /// <summary>
    /// Weight value. This object is not immutable.
    /// </summary>
    [DataContract]
    [KnownType(typeof(HighResolutionRange))]
    public class Range
    {
        /// <summary>
        /// Weighting capacity
        /// </summary>
        [DataMember]
        public decimal Capacity { get; set; }

        /// <summary>
        /// Division
        /// </summary>
        [DataMember]
        public decimal D { get; set; }

        /// <summary>
        /// Standard precision where smallest division is E and maximum is 10,000 D
        /// </summary>
        [DataMember]
        public decimal? E { get; set; }
    }
}
