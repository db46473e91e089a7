/*
 * Declares sales organization access: list all, or look up by identifier, code or service
 * provider. It also declares a delete by code and an upsert that takes each field as its own
 * argument.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ISalesOrgService
    {
        IList<ISalesOrg> GetAllSalesOrgs();

        IList<string> GetAvailableSalesOrgNamesWithFirstDefault(string technicianServiceprovider);

        ISalesOrg GetSalesOrg(Identifier<ISalesOrg> id);

        /// <summary>
        /// Takes nine arguments: server id, service provider id, code, two names, two document
        /// values, business group and address. It returns a long.
        /// </summary>
        long AddUpdateSalesOrgDownload(
            long salesOrgServerId,
            string serviceProviderId,
            string code,
            string name,
            string salesOrgCommonName,
            string csaDoc,
            string coverPageDoc,
            string serviceProviderBusinessGroup,
            string address);

        ISalesOrg GetSalesOrgByServiceProvider(string serviceprovider);

        ISalesOrg GetSalesOrgByCode(string code);

        void DeleteSalesOrg(string code);
    }
}
