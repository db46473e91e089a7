using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Devices
{
    /// <summary>
    /// Weight value for multirange devices. This object is not immutable.
    /// </summary>
    [DataContract]
    public class HighResolutionRange : Range
    {
        /// <summary>
        /// High resolution is the smallest division where the maximum is 500,000 D
        /// </summary>
        [DataMember]
        public decimal HighResolutionD { get; set; }
    }
}
