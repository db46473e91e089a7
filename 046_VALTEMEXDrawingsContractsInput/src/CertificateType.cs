/*
 * Enumerates the two certificate kinds, Acc and Ctr; Acc is zero.
 */
namespace VALTEMEX.Drawings.Contracts.Input
{
	public enum CertificateType
	{
		Acc,
		Ctr
	}
}
