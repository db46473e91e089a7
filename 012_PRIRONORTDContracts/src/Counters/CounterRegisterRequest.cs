using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters
{
	/// <summary>
	/// Request to register a counter for one app. A local counter is registered when IsGlobal is
	/// false. The optional limits are left null when not used.
	/// </summary>
	public class CounterRegisterRequest
	{
		/// <summary>
		/// Short name of the client app registering the counter.
		/// </summary>
		/// <value>The name of the app.</value>
		[DataMember]
		public string AppName { get; set; }
		/// <summary>
		/// base name of the counter.
		/// </summary>
		[DataMember]
		public string CounterName { get; set; }
		/// <summary>
		/// True to make available to all clients, false to register a local counter. 
		/// </summary>
		[DataMember]
		public bool IsGlobal { get; set; }
		/// <summary>
		/// Current value.
		/// </summary>
		[DataMember]
		public int CurrentValue { get; set; }
		/// <summary>
		/// Minimum value. Optional.  
		/// </summary>
		[DataMember]
		public int? MinimumValue { get; set; }
		/// <summary>
		/// Maximum value. Optional.
		/// </summary>
		[DataMember]
		public int? MaximumValue { get; set; }
	}
}
