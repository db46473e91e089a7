/*
 * WCF contract for devices: batch reads keyed by sequence number entries, bulk reads by territory
 * name and service provider number over a startIndex and count window, a lookup of one device by
 * server ID, and an upload tied to a technician ID.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IDeviceService : IServiceContractBase
    {
        /// <summary>
        /// Device batches are compressed even on this non-Evnovik path.
        /// </summary>
        [OperationContract]
        CompressedMessage<IEnumerable<Device>> GetBatchDeviceData(IList<SequenceNumberData> sequenceData, int batchSize, string techNumber = null);
        
        [OperationContract]
        BulkLoadData GetBulkDevices(string territoryName, string serviceProviderNumber, int startIndex, int count, string techNumber = null);

        /// <summary>
        /// Takes the same arguments as GetBulkDevices but wraps the BulkLoadData in a
        /// CompressedMessage.
        /// </summary>
        [OperationContract]
        CompressedMessage<BulkLoadData> GetCompressedBuldDevices(string territoryName, string serviceProviderNumber, int startIndex, int count, string techNumber = null);

        /// <summary>
        /// Both string parameters are named in the plural here, while the bulk reads take a single
        /// territory name and provider number.
        /// </summary>
        [OperationContract]
        int GetBulkDeviceSequenceNumber(string territoryNames, string serviceProviderNumbers);
        
        /// <summary>
        /// The sequence number entries and an optional technician number are passed along with the
        /// server ID.
        /// </summary>
        [OperationContract]
        Device GetDeviceByServerID(long deviceServerID, IList<SequenceNumberData> sequenceData, string techNumber = null);
                
        [OperationContract]
        void SendDevices(string technicianId, IEnumerable<Device> devices);
        
        /// <summary>
        /// The Evnovik variant takes division filtering and missing-entity flags.
        /// </summary>
        [OperationContract]
        CompressedMessage<IEnumerable<Device>> GetBatchEvnovikDeviceData(IList<EvnovikSequenceNumberData> sequenceData,
           int batchSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities);
    }
}
