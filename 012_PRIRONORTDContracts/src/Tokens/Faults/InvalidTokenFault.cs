using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Tokens.Faults
{
	/// <summary>
	/// Fault for a validation token that is not accepted, with the result of its validation.
	/// </summary>
	[DataContract]
	public class InvalidTokenFault
	{
		[DataMember]
		public TokenValidationResult ValidationResult { get; set; }

		[DataMember]
		public string Message { get; set; }
	}
}
