/*
 * Declares sales organisation operations: listing all organisations or the available names,
 * fetching by typed id, service provider or code, adding or updating from downloaded fields, and
 * deleting by code.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface ISalesOrgProcess
    {
        IList<ISalesOrg> GetAllSalesOrgs();
        IList<string> GetAvailableSalesOrgNamesWithFirstDefault(string technicianServiceprovider);
        ISalesOrg GetSalesOrg(Identifier<ISalesOrg> id);

        /// <summary>
        /// Takes the server id and each downloaded field as a separate string, and returns a long.
        /// </summary>
        long AddUpdateSalesOrgDownload(long salesOrgServerId, string serviceProviderId,
            string code, string name, string salesOrgCommonName, string csaDoc, string coverPageDoc, string serviceProviderBusinessGroup, string address);

        ISalesOrg GetSalesOrgByServiceProvider(string serviceprovider);

        ISalesOrg GetSalesOrgByCode(string code);

        void DeleteSalesOrg(string code);
    }
}
