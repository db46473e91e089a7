/*
 * WCF contract for equipment: a compressed batch download per technician by long sequence number
 * and batch size, a read of best measurement capabilities by sequence number entries, and a
 * compressed upload.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IEquipmentService : IServiceContractBase
    {
        [OperationContract]
        CompressedMessage<IEnumerable<Equipment>> GetBatchEquipmentData(string techNumber, long sequenceNumber, int batchSize);
        
        [OperationContract]
        IList<BestMeasurementCapability> GetBestMeasurementCapabilities(IList<SequenceNumberData> sequenceData, string techNumber = null);

        /// <summary>
        /// The upload takes the same compressed equipment type that the batch download returns.
        /// </summary>
        [OperationContract]
        void SendEquipment(string techNumber, CompressedMessage<IEnumerable<Equipment>> devices);
    }
}
