using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.EventLog
{
    /// <summary>
    /// Enables logging events in the System Event Log.
    /// </summary>
    [ServiceContract]
    public interface IEventLogService
    {
        /// <summary>
        /// Writes the request to the system event log.
        /// </summary>
        [OperationContract]
        void Log(EventLogRequest request);
    }
}
