using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters {

	/// <summary>
	/// Represents a current state of the counter
	/// </summary>
	[DataContract]
	public class CounterInfoResult {

		/// <summary>
		/// Unique application identifier
		/// </summary>
		[DataMember]
		public string AppName { get; set; }

		/// <summary>
		/// Counter unique name in a scope of the given application
		/// </summary>
		[DataMember]
		public string CounterName { get; set; }

		/// <summary>
		/// <c>true</c> if counter is <c>global</c>, <c>false</c>
		/// when counter is <c>local</c>
		/// </summary>
		[DataMember]
		public bool IsGlobal { get; set; }

		/// <summary>
		/// Counter's current value
		/// </summary>
		[DataMember]
		public int CurrentValue { get; set; }

		/// <summary>
		/// Counter's minimum value
		/// </summary>
		[DataMember]
		public int? MinimumValue { get; set; }

		/// <summary>
		/// Counter's maximum value
		/// </summary>
		[DataMember]
		public int? MaximumValue { get; set; }
	}
}
