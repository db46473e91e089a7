/*
 * Declares reads, sync writes and deletes for sales organisations, with lookups by identifier,
 * code or service provider and a list of available names.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SalesOrg entity
	/// </summary>
	public interface ISalesOrgService
	{
		IList<ISalesOrg> GetAllSalesOrgs();

		/// <summary>
		/// Returns names, not entities, for the given technician service provider.
		/// </summary>
		IList<string> GetAvailableSalesOrgNamesWithFirstDefault(string technicianServiceprovider);

		ISalesOrg GetSalesOrg(Identifier<ISalesOrg> id);

		/// <summary>
		/// All address and document fields arrive as positional strings after the server id, so
		/// callers must keep this exact argument order.
		/// </summary>
		long AddUpdateSalesOrgDownload(long salesOrgServerId, string serviceProviderId, string code, string name,
			string salesOrgCommonName, string csaDoc, string coverPageDoc, string serviceProviderBusinessGroup,
			string address);

		ISalesOrg GetSalesOrgByServiceProvider(string serviceprovider);

		ISalesOrg GetSalesOrgByCode(string code);

		/// <summary>
		/// Deletion is by code, not by identifier.
		/// </summary>
		void DeleteSalesOrg(string code);
	}
}
