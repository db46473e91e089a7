/*
 * Uploads the local activity log by supplying the hooks of NegotiableDataUploadProcess, which
 * decides when each hook runs. GetDataToSend reads every activity log entry through the
 * IActivityLogProcess proxy and converts it to the service entity, CallWebService wraps a batch in
 * a CompressedMessage and sends it under the configured user name, and MarkSentItemsAsProcessed
 * clears the local log.
 */
namespace DSMSync.Processes.Log
{
    using System.Collections.Generic;
    using System.Linq;

    using DSMSync.Processes.Data;
    using DSMSync.Processes.Data.Translations;

    using static DSMUtilities.Utilities;

    using DSMUtilities;

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

    public class ActivityLogUploadProcess
        : NegotiableDataUploadProcess<IActivityLogService, List<ActivityLog>, ActivityLog>
    {
        public ActivityLogUploadProcess(int startBatchSize, int maxNegotiationAttempts) 
            : base(startBatchSize, maxNegotiationAttempts, DSMApplication.Service.Utilities.ServiceLifeStyle.Recreate)
        {
        }

        public override ProcessTypes ProcessType => ProcessTypes.ActivityLogUpload;
        
        /// <summary>
        /// Lists AssignmentDownload as the one process type this upload depends on.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> { ProcessTypes.AssignmentDownload };

        protected override SyncProcess SyncProcessType => SyncProcess.ActivityLog;

        /// <summary>
        /// Returns true, unlike the event log upload, which returns false.
        /// </summary>
        protected override bool VerifyCountOnStart => true;

        protected override void CallWebService(IActivityLogService service, IEnumerable<ActivityLog> batchToSend)
        {
            var message = new CompressedMessage<IEnumerable<ActivityLog>>(batchToSend);
            service.SendCompressedActivityLogs(Utilities.ConfigurationData.UserName, message);
        }

        protected override List<ActivityLog> GetDataToSend()
        {
            var logs = Proxy.Current.Factory.CreateProxy<IActivityLogProcess>().Call(x => x.GetAllActivityLogs());
            return new List<ActivityLog>(logs.Select(x => x.ToServiceEntity()));
        }

        protected override void MarkSentItemsAsProcessed()
        {
            // Clears the local activity log as a whole through the proxy rather than flagging the
            // sent entries one by one.
            Proxy.Current.Factory.CreateProxy<IActivityLogProcess>().Call(x => x.ClearActivityLog());
        }
    }
}
