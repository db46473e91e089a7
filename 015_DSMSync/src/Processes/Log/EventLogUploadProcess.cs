/*
 * Uploads new event log entries through the hooks of NegotiableDataUploadProcess. GetDataToSend
 * reads the new entries through the IEventLogProcess proxy, keeps the raw entries in _logs and
 * returns their service entities; CallWebService compresses a batch and sends it under the
 * configured user name. MarkSentItemsAsProcessed then flags as synced exactly the entries kept in
 * _logs, so it relies on GetDataToSend having run first on the same instance.
 */
namespace DSMSync.Processes.Log
{
    using System.Collections.Generic;
    using System.Linq;

    using DSMSync.Processes.Data;
    using DSMSync.Processes.Data.Translations;

    using DSMUtilities;
    using static DSMUtilities.Utilities;

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

    public class EventLogUploadProcess
        : NegotiableDataUploadProcess<IEventLogService, List<EventLog>, EventLog>
    {
        /// <summary>
        /// Raw entries from the last GetDataToSend call; null until that method runs.
        /// </summary>
        private IEnumerable<IEventLog> _logs;

        public EventLogUploadProcess(int startBatchSize, int maxNegotiationAttempts) 
            : base(startBatchSize, maxNegotiationAttempts, DSMApplication.Service.Utilities.ServiceLifeStyle.Recreate)
        {
        }

        public override ProcessTypes ProcessType => ProcessTypes.EventLogUpload;
        
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> {};

        protected override SyncProcess SyncProcessType => SyncProcess.EventLog;

        /// <summary>
        /// Returns false, the opposite of the activity log upload.
        /// </summary>
        protected override bool VerifyCountOnStart => false;

        protected override void CallWebService(IEventLogService service, IEnumerable<EventLog> batchToSend)
        {
            var message = new CompressedMessage<IEnumerable<EventLog>>(batchToSend);
            service.SendCompressedLogs(Utilities.ConfigurationData.UserName, message);
        }

        protected override List<EventLog> GetDataToSend()
        {
            var proxy = Proxy.Current.Factory.CreateProxy<IEventLogProcess>();
            _logs = proxy.Call(x => x.GetNewLogs());

            return new List<EventLog>(_logs.Select(x => x.ToServiceEntity()));
        }

        protected override void MarkSentItemsAsProcessed()
        {
            // With _logs still null, ToList throws ArgumentNullException; entries logged after the
            // fetch are not in _logs and stay unsynced.
            Proxy.Current.Factory.CreateProxy<IEventLogProcess>().Call(x => x.SetAsSynced(_logs.ToList()));
        }
    }
}
