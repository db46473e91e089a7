/*
 * Downloads service sub-status records from the remote in-field service in batches and mirrors
 * them into the local store. Start pages through the server by sequence number, starting from the
 * value in the local update-tracking record for "ServiceSubStatus". Get passes each batch to
 * SaveServiceSubStatuss. That method applies the deletes and upserts and moves the tracking record
 * forward, all inside one local transaction. Progress, completion and errors are reported through
 * the base class callbacks.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DSMSync.Processes;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;


namespace DSMSync.Processes.Data
{
    internal class ServiceSubStatusDownloadProcess : DataProcessBase
    {
        public override string MessageKey
        {
            get
            {
                return $"{TranslationDictionary.GetText("SYNC_SUBSTATUSLOCALIZATION")} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}";
            }
        }

        public override ProcessTypes ProcessType
        {
            get
            {
                return ProcessTypes.ServiceSubStatusDownload;
            }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // A new empty list is returned on every call, so this process declares no
                // dependencies.
                return new List<ProcessTypes>();
            }
        }

        public override void Start(int count)
        {
            UpdatedDatabase = false;
            // With nothing to download, completion is reported with false, UpdatedDatabase stays
            // false and no service client is created.
            if (count == 0)
            {
                OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_SUBSTATUS")}es {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}", false);
                return;
            }

            UpdatedDatabase = true;

            OnStarted($"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {TranslationDictionary.GetText("SYNC_SUBSTATUS")}(es)");





            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                var tracking = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("ServiceSubStatus", null)).FirstOrDefault();
                var cur = 0;
                var res = 1;
                // The first request continues after the last sequence number saved locally, or
                // starts at 0 when no tracking record exists yet.
                var sequenceNumber = tracking?.SequenceNumber ?? 0;
                
                // An empty batch sets res to 0 and ends the loop here.
                while (res > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {                    
                    res = Get(cur, count, ref sequenceNumber, service);
                    cur += res;

                    // A batch smaller than BatchDownloadSize is taken as the end of the data. For
                    // example, with a batch size of 100 and 250 pending records, the calls return
                    // 100, 100 and 50, and the loop exits with cur at 250.
                    if (res < BatchDownloadSize)
                    {
                        break;
                    }
                }

                if (ServiceAccess.ConnectionLost)
                {
                    OnError($"{TranslationDictionary.GetText("SYNC_CONNECTIONLOST")}", null, true);
                }
                else
                {
                    OnCompleted($"{cur} {TranslationDictionary.GetText("SYNC_SUBSTATUS")}(es) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
                }
            }
            catch( Exception ex )
            {
                OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_SUBSTATUS")}", ex, true);
                // The error is reported first and then rethrown, so the caller still receives the
                // exception.
                throw;
            }
        }

        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var serviceSubStatuses = service.GetServiceSubStatuses(sequenceNumber, BatchDownloadSize);
            if (serviceSubStatuses.Any())
            {
                SaveServiceSubStatuss(serviceSubStatuses);
                // Writes through the ref parameter, so the next call to Get asks the server for
                // records after the highest sequence number in this batch.
                sequenceNumber = (int)serviceSubStatuses.Max(x => x.SequenceNumber);
                current += serviceSubStatuses.Count;
                OnProgress(current, totalCount, $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current}/{totalCount} {TranslationDictionary.GetText("SYNC_SUBSTATUS")}(s)");
            }
            // The returned count is 0 for an empty batch, and Start relies on that to stop paging.
            return serviceSubStatuses.Count;
        }

        private void SaveServiceSubStatuss(IEnumerable<ServiceSubStatus> serviceSubStatuss)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var serviceSubStatusProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceSubStatusProcess>();

            var updateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {

                // Holds the sequence number of the last item iterated, and that value is what gets
                // persisted to the tracking record.
                var sequenceNumber = 0;

                transactionProcess.Call(x => x.BeginTransaction());

                foreach (var serviceSubStatus in serviceSubStatuss)
                {
                    // Deleted records are removed by SAPZCode. All other records are upserted from
                    // a tuple of their serviced flag, completed flag, code, priority and name.
                    if (serviceSubStatus.Deleted)
                    {
                        serviceSubStatusProcess.Call(x => x.DeleteServiceSubStatusByCode(serviceSubStatus.SAPZCode));
                    }
                    else
                    {
                        var clientServiceSubStatus = new Tuple<bool, bool, string, int, string>(serviceSubStatus.IsServiced, serviceSubStatus.IsCompleted, serviceSubStatus.SAPZCode, serviceSubStatus.Priority, serviceSubStatus.Name);
                        serviceSubStatusProcess.Call( x => { return x.AddUpdateServiceServiceSubStatusDownload(clientServiceSubStatus); });
                    }
                    sequenceNumber = (int)serviceSubStatus.SequenceNumber;
                }

                // Reuses the existing tracking row for this data type, or initializes a new one
                // when none is found.
                var lastSequenceUpdate = updateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ServiceSubStatus", null)).FirstOrDefault() ?? updateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "ServiceSubStatus";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                updateTrackingProcess.Call(x => { return x.SaveDataUpdateTracking(lastSequenceUpdate, true); });

                // The data changes and the tracking update are committed together, so the stored
                // sequence number only advances when the whole batch is saved.
                transactionProcess.Call(x => x.Commit());

            }
            catch
            {
                // Any failure rolls back the whole batch, including the tracking update. The
                // exception is then rethrown, which makes Start report the error.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
        
        public ServiceSubStatusDownloadProcess() : base(ServiceLifeStyle.Reuse)
        {
        }
    }
}
