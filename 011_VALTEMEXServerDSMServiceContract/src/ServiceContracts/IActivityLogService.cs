using System;
using System.Collections.Generic;

using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

using Castle.Facilities.WcfIntegration;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// This interface provides service contract operations for sharing activity log data with the server
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior(Int32.MaxValue)]
    public interface IActivityLogService : IServiceContractBase
    {
        /// <summary>
        /// Sends activity log data to the server
        /// </summary>
        /// <param name="technicianId">User ID of technician sending data</param>
        /// <param name="activityLogs">Collection of Activity Logs to be synced</param>
        [OperationContract]        
        void SendActivityLogs(string technicianId, IEnumerable<ActivityLog> activityLogs);

        /// <summary>
        /// Sends compressed activity log data to the server
        /// </summary>
        /// <param name="technicianId">The user ID of the technician sending the data</param>
        /// <param name="activityLogs">The compressed collection of activity logs to be synced</param>
        [OperationContract]
        void SendCompressedActivityLogs(string technicianId, CompressedMessage<IEnumerable<ActivityLog>> activityLogs);
    }
}
