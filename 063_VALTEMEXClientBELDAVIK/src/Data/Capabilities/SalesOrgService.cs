/*
 * Reads, inserts or updates, and deletes sales organisation records through the injected data
 * access component. Every method opens its own unit of work and disposes it before returning, so
 * each result is materialised inside the using block with ToList, Read, FirstOrDefault or
 * SingleOrDefault. Downloaded sales org data is written through the named command
 * AddUpdateSalesOrgDownload with named parameters. Reads and the delete use LINQ queries over the
 * SalesOrg entity.
 */
#region Using Directives

using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using System.Linq;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class SalesOrgService : ISalesOrgService
    {
        private readonly IDataAccessComponent _dac;

        public SalesOrgService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<ISalesOrg> GetAllSalesOrgs()
        {
            using (var unitOfWork = _dac.Open())
            {
                return unitOfWork.Query<SalesOrg>().Select(m => m).Cast<ISalesOrg>().ToList();
            }
        }

        /// <summary>
        /// Builds a list of the common names of sales orgs that have at least one device. The name
        /// belonging to the technician's service provider comes first, and the remaining names
        /// follow in alphabetical order.
        /// </summary>
        public IList<string> GetAvailableSalesOrgNamesWithFirstDefault(string technicianServiceprovider)
        {
            var returnValue = new List<string>();
            
            using (var unitOfWork = _dac.Open())
            {
                // Joining to Device keeps only sales orgs that some device references. Distinct
                // collapses the duplicate rows a sales org with several devices would produce. The
                // final order of the names is set again further down.
                var query = unitOfWork.Query<SalesOrg>().Join(unitOfWork.Query<Device>(), so => so.Id,
                    d => d.SalesOrg.Id, (so, d) => new {so = so, d= d}).OrderBy(h => h.so.SalesOrgCommonName).Select(h => h.so).Distinct();

                var salesOrgs = query.ToList();
                // If no sales org is linked to a device, the empty list is returned.
                if (salesOrgs.Count > 0)
                {
                    var first = salesOrgs.FirstOrDefault(so => so.ServiceProvider.Equals(technicianServiceprovider));
                    if (first!= null)
                    {
                        returnValue.Add(first.SalesOrgCommonName);
                        // Removes every remaining org that shares the default's common name, so
                        // that name is not listed twice. Example: orgs A(sp1), B(sp2), A(sp3) with
                        // provider sp2 give [B] here, leaving A and A.
                        salesOrgs = salesOrgs.Where(so => !so.SalesOrgCommonName.Equals(first.SalesOrgCommonName)).ToList();
                    }
                    // Names are de-duplicated and sorted again because several orgs can share a
                    // common name. In the example above the result becomes [B, A]. If no provider
                    // matched, the whole list comes out alphabetically.
                    returnValue.AddRange(salesOrgs.Select(so => so.SalesOrgCommonName).Distinct().OrderBy(cn => cn));
                }
            }
            return returnValue;
        }

        public ISalesOrg GetSalesOrg(Identifier<ISalesOrg> id)
        {
            using (var unitOfWork = _dac.Open())
            {
                return unitOfWork.Read<SalesOrg>(id.Id);
            }
        }

        /// <summary>
        /// Passes each downloaded sales org field as a named parameter and returns the scalar long
        /// that the command yields.
        /// </summary>
        public long AddUpdateSalesOrgDownload(long salesOrgServerId, string serviceProviderId, string code, string name,
            string salesOrgCommonName, string csaDoc, string coverPageDoc, string serviceProviderBusinessGroup,
            string address)
        {
            using (var unitOfWork = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    unitOfWork.GetParameter("SalesOrgServerID", salesOrgServerId),
                    unitOfWork.GetParameter("ServiceProviderID", serviceProviderId),
                    unitOfWork.GetParameter("Code", code),
                    unitOfWork.GetParameter("Name", name),
                    unitOfWork.GetParameter("SalesOrgCommonName", salesOrgCommonName),
                    unitOfWork.GetParameter("CsaDoc", csaDoc),
                    unitOfWork.GetParameter("CoverPageDoc", coverPageDoc),
                    unitOfWork.GetParameter("ServiceProviderBusinessGroup", serviceProviderBusinessGroup),
                    unitOfWork.GetParameter("Address", address)
                };
                return unitOfWork.ExecuteScalar<long>("AddUpdateSalesOrgDownload", parameters);
            }
        }

        [System.Obsolete]
        public ISalesOrg GetSalesOrgByServiceProvider(string id)
        {
            using (var unitOfWork = _dac.Open())
            {
                // Returns the first sales org with this service provider, or null if none matches.
                return unitOfWork.Query<SalesOrg>().Where(m => m.ServiceProvider == id).FirstOrDefault();
            }
        }
        [System.Obsolete]
        public ISalesOrg GetSalesOrgByCode(string code)
        {
            using (var unitOfWork = _dac.Open())
            {
                return unitOfWork.Query<SalesOrg>().Where(m => m.Code == code).FirstOrDefault();
            }
        }

        public void DeleteSalesOrg(string code)
        {
            using (var unitOfWork = _dac.Open())
            {
                // SingleOrDefault throws when more than one sales org has this code. An unknown
                // code deletes nothing.
                var item = unitOfWork.Query<SalesOrg>().Where(m => m.Code == code).SingleOrDefault();
                if (item != null)
                {
                    unitOfWork.Delete(item);
                }
            }
        }
    }
}
