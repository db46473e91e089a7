/*
 * WCF contract for device dimensioning configurations, scoped by service territory and provider
 * elements: a batch read, a bulk read over a startIndex and count window, an int query taking the
 * same elements, an upload, and a compressed Evnovik batch read.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IDeviceDimensioningConfigurationService : IServiceContractBase
    {
        [OperationContract]
        IList<DeviceDimensioningConfiguration> GetBatchDeviceDimensioningConfigurationData(
            IEnumerable<ServiceTerritoryProviderContract> serviceElements, int batchSize, string techNumber = null);

        /// <summary>
        /// Returns BulkLoadData for one window of the configurations; the technician number is
        /// optional here as in the batch read.
        /// </summary>
        [OperationContract]
        BulkLoadData GetBulkDeviceDimensioningConfigurations(IEnumerable<ServiceTerritoryProviderContract> serviceElements, int startIndex, int count, string techNumber = null);

        /// <summary>
        /// Takes only the elements, without a window or technician number, and returns a single
        /// int.
        /// </summary>
        [OperationContract]
        int GetBulkDeviceDimensioningConfigurationSequenceNumber(IEnumerable<ServiceTerritoryProviderContract> serviceElements);

        [OperationContract]
        void SendDeviceDimensioningConfigurations(IEnumerable<DeviceDimensioningConfiguration> devices);

        /// <summary>
        /// The compressed Evnovik download takes the division filter and missing-entity flags.
        /// </summary>
        [OperationContract]
        CompressedMessage<IEnumerable<DeviceDimensioningConfiguration>> GetBatchEvnovikDeviceDimensioningConfigurationData(
           IList<EvnovikSequenceNumberData> sequenceData, 
           int batchSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities);
    }
}
