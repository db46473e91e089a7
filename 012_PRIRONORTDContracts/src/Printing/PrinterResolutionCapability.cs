using System.Runtime.Serialization;
using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Printing {
    /// <summary>
    /// Represents the measured resolution of a pinter
    /// </summary>
    [DataContract]
    public class PrinterResolutionCapability {
		/// <summary>
		/// Number of dots per inch in the horizontal direction
		/// </summary>
		[DataMember]
		public int X { get; set; }

		/// <summary>
		/// Number of dots per inch in the vertical direction
		/// </summary>
		[DataMember]
		public int Y { get; set; }
	}
}
