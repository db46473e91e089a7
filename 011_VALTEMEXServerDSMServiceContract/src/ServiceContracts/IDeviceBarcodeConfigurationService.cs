/*
 * WCF contract for device barcode configurations, shaped like the other device configuration
 * contracts: batch and windowed bulk reads by territory and provider elements, an int query over
 * the same elements, an upload, and a compressed Evnovik batch read.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IDeviceBarcodeConfigurationService: IServiceContractBase
    {
        /// <summary>
        /// The technician number is optional and is null when a caller compiled against this
        /// interface omits it.
        /// </summary>
        [OperationContract]
        IList<DeviceBarcodeConfiguration> GetBatchDeviceBarcodeConfigurationData(
            IEnumerable<ServiceTerritoryProviderContract> serviceElements, int batchSize, string techNumber = null);

        [OperationContract]
        BulkLoadData GetBulkDeviceBarcodeConfigurations(IEnumerable<ServiceTerritoryProviderContract> serviceElements, int startIndex, int count, string techNumber = null);

        [OperationContract]
        int GetBulkDeviceBarcodeConfigurationSequenceNumber(IEnumerable<ServiceTerritoryProviderContract> serviceElements);

        /// <summary>
        /// Sent configurations carry no technician identifier.
        /// </summary>
        [OperationContract]
        void SendDeviceBarcodeConfigurations(IEnumerable<DeviceBarcodeConfiguration> devices);

        /// <summary>
        /// A compressed Evnovik variant with the same flags as the other Evnovik calls.
        /// </summary>
        [OperationContract]
        CompressedMessage<IEnumerable<DeviceBarcodeConfiguration>> GetBatchEvnovikDeviceBarcodeConfigurationData(IList<EvnovikSequenceNumberData> sequenceData,
           int batchSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities);
    }
}
