using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Tokens.Faults
{
	/// <summary>
	/// Fault for a call that carries no validation token.
	/// </summary>
	[DataContract]
	public class ValidationTokenNotFoundFault
	{
		[DataMember]
		public string Message { get; set; }
	}
}
