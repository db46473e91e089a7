using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Tokens.Faults
{
	/// <summary>
	/// Fault for a call that carries more than one validation token.
	/// </summary>
	[DataContract]
	public class DuplicateValidationTokenFoundFault
	{
		[DataMember]
		public string Message { get; set; }
	}
}
