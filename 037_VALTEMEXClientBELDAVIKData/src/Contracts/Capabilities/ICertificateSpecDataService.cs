/*
 * Declares how certificate specification data is read by a certificate string, added or updated
 * with an ICertificateSpecData returned, and deleted.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface ICertificateSpecDataService
	{
		ICertificateSpecData GetCertificateSpecData(string certificate);
		ICertificateSpecData AddUpdateCertificateSpecData(ICertificateSpecData specification);
		void DeleteCertificateSpecData(ICertificateSpecData certSpec);
	}
}
