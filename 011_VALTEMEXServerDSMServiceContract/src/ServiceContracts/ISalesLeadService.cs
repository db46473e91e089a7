using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Sales lead service data.
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface ISalesLeadService : IServiceContractBase
    {
        /// <summary>
        /// Gets list of sales lead product localization data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of sales lead product localization data</returns>
        [OperationContract]
        IList<SalesLeadProductLocalization> GetSalesLeadProductLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of Sales lead products
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of Sales lead products data</returns>
        [OperationContract]
        IList<SalesLeadProduct> GetSalesLeadProducts(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of SalesLead Service Type localization data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of SalesLead Service Type localization data</returns>
        [OperationContract]
        IList<SalesLeadServiceTypeLocalization> GetSalesLeadServiceTypeLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets the list of Service Types per market segment for sales leads.
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of Service Types per market segment data</returns>
        [OperationContract]
        IList<SalesLeadServiceType> GetSalesLeadServiceTypes(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of sales lead type localization data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of sales lead type localization data</returns>
        [OperationContract]
        IList<SalesLeadTypeLocalization> GetSalesLeadTypeLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of sales lead types
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of sales lead type data</returns>
        [OperationContract]
        IList<SalesLeadType> GetSalesLeadTypes(int sequenceNumber, int batchSize);

        /// <summary>
        /// Send/Sync Sales Leads
        /// </summary>
        /// <param name="technicianId">Technician id</param>
        /// <param name="leads">Sales leads collection</param>
        [OperationContract]
        void SendSalesLeads(IEnumerable<SalesLead> leads, string technicianId);
    }
}
