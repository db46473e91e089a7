/*
 * WCF contract for device automatic weighing configurations, scoped by service territory and
 * provider elements: a batch read, a windowed bulk read with its own integer query, an upload, and
 * a compressed Evnovik batch read keyed by Evnovik sequence entries.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IDeviceAutomaticWeighingConfigurationService : IServiceContractBase
    {
        [OperationContract]
        IList<DeviceAutomaticWeighingConfiguration> GetBatchDeviceAutomaticWeighingConfigurationData(
            IEnumerable<ServiceTerritoryProviderContract> serviceElements, int batchSize, string techNumber = null);

        /// <summary>
        /// The window is set by startIndex and count, whereas the batch read takes only a batch
        /// size.
        /// </summary>
        [OperationContract]
        BulkLoadData GetBulkDeviceAutomaticWeighingConfigurations(IEnumerable<ServiceTerritoryProviderContract> serviceElements, int startIndex, int count, 
            string techNumber = null);

        /// <summary>
        /// Takes only the elements, with no window or technician number, and returns one int.
        /// </summary>
        [OperationContract]
        int GetBulkDeviceAutomaticWeighingConfigurationSequenceNumber(IEnumerable<ServiceTerritoryProviderContract> serviceElements);

        /// <summary>
        /// The upload carries no technician identifier.
        /// </summary>
        [OperationContract]
        void SendDeviceAutomaticWeighingConfigurations(IEnumerable<DeviceAutomaticWeighingConfiguration> devices);

        /// <summary>
        /// A compressed variant with division filtering and missing-entity options, like the other
        /// Evnovik calls.
        /// </summary>
        [OperationContract]
        CompressedMessage<IEnumerable<DeviceAutomaticWeighingConfiguration>> GetBatchEvnovikDeviceAutomaticWeighingConfigurationData(
            IList<EvnovikSequenceNumberData> sequenceData, 
            int batchSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities);
    }
}
