using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides manufacturer data
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IManufacturerService : IServiceContractBase
    {
        /// <summary>
        /// Gets manufacturer data
        /// </summary>
        /// <param name="sequenceNumber">minimum sequence being requested</param>
        /// <param name="maxCount">maximum number of records to return in the batch</param>
        /// <returns>List of manufacturer data</returns>
        [OperationContract]
        IList<Manufacturer> GetBatchManufacturerData(int sequenceNumber, int maxCount);

        /// <summary>
        /// Gets manufacturer bulk data
        /// </summary>
        /// <returns>Location of a bulk file with data</returns>
        [OperationContract]
        BulkLoadData GetBulkManufacturers();

      /// <summary>
        /// Sends the manufacturers from mobile to DSM
        /// </summary>
        /// <param name="technicianId">location id</param>
        /// <param name="manufacturers">manufacturers collection</param>
        [OperationContract]
        void SendManufacturers(string technicianId, IEnumerable<Manufacturer> manufacturers);
   }
}
