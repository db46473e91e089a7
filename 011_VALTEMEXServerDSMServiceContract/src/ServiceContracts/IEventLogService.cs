/*
 * Exposes over WCF two ways for a technician to upload event logs, as a plain sequence or wrapped
 * in a CompressedMessage; both return nothing, so a caller gets no per-log result.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IEventLogService: IServiceContractBase
    {
        [OperationContract]
        void SendLogs(string technicianId, IEnumerable<EventLog> logs);

        [OperationContract]
        void SendCompressedLogs(string technicianId, CompressedMessage<IEnumerable<EventLog>> logs);
    }
}
