/*
 * WCF contract for device weighing configurations; unlike the other device configuration
 * contracts, its reads are keyed by sequence number entries and by territory name and service
 * provider number rather than by territory and provider elements.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IDeviceWeighingConfigurationService: IServiceContractBase
    {
        [OperationContract]
        IList<DeviceWeighingConfiguration> GetBatchDeviceWeighingConfigurationData(IList<SequenceNumberData> sequenceData,
                                                                                   int batchSize, string techNumber = null);

        /// <summary>
        /// Returns one window of the bulk set, chosen by startIndex and count; the technician
        /// number is optional.
        /// </summary>
        [OperationContract]
        BulkLoadData GetBulkDeviceWeighingConfigurations(string territoryName, string serviceProviderNumber, int startIndex, int count, string techNumber = null);

        /// <summary>
        /// Takes the same territory name and provider number without a window and returns one int.
        /// </summary>
        [OperationContract]
        int GetBulkDeviceWeighingConfigurationSequenceNumber(string territoryName, string serviceProviderNumber);

        [OperationContract]
        void SendDeviceWeighingConfigurations(IEnumerable<DeviceWeighingConfiguration> devices);

        /// <summary>
        /// The compressed Evnovik download uses the same flags as the other Evnovik calls.
        /// </summary>
        [OperationContract]
        CompressedMessage<IEnumerable<DeviceWeighingConfiguration>> GetBatchEvnovikDeviceWeighingConfigurationData(
        IList<EvnovikSequenceNumberData> sequenceData, 
        int batchSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities);
    }
}
