/*
 * Downloads service sub-types from the in-field automation service in batches and applies them to
 * the local store, resuming from the sequence number kept in the local data-update-tracking entry
 * for "ServiceSubType". Start reads that stored number, then calls Get repeatedly; each call
 * fetches the next batch after the number, saves it through SaveServiceSubTypes and advances the
 * number by reference. SaveServiceSubTypes applies deletes or add/updates and rewrites the
 * tracking entry inside one local transaction, so a batch and its sequence marker are committed or
 * rolled back together. The loop ends on an empty or short batch or on a lost connection, and the
 * outcome is reported through the base-class events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;

namespace DSMSync.Processes.Data
{
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    internal class ServiceSubTypeDownloadProcess : DataProcessBase
    {
        public ServiceSubTypeDownloadProcess()
            : base(ServiceLifeStyle.NoCache) { }

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_SERVICESUBTYPE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType { get { return ProcessTypes.ServiceSubTypeDownload; } }
        /// <summary>
        /// Declares the assignment download as the only process that must run before this one.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies { get { return new List<ProcessTypes> { ProcessTypes.AssignmentDownload }; } }

        public override void Start(int count)
        {
            // The flag stays false for a run with nothing to download and is set true only once a
            // download will actually be attempted.
            UpdatedDatabase = false;
            if (count == 0)
            {
                // A zero count ends the process at once, without contacting the service.
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_SERVICESUBTYPE") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_SERVICESUBTYPE") + "(s)");

            var service = this.InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                // Reads the last stored sequence number for this data type; when there is no
                // tracking entry yet, downloading starts from 0.
                var dataUpdateTracking = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>()
                    .Call(x => x.GetByTypeAndServiceTool("ServiceSubType", null)).FirstOrDefault();
                int current = 0;
                // Seeded with 1 so the while condition passes on the first pass.
                int recordsReceived = 1;
                int sequenceNumber = dataUpdateTracking == null ? 0 : dataUpdateTracking.SequenceNumber;

                // Example: with BatchDownloadSize 100 and 250 items, the batches return 100, 100
                // and 50; the 50 is short, so the loop breaks with current at 250. A full batch
                // followed by an empty one also stops, because recordsReceived becomes 0. count is
                // never decremented, so it only matters at entry.
                while (recordsReceived > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // sequenceNumber comes back as the highest number in the batch, so the next
                    // call asks for records after it.
                    recordsReceived = Get(current, count, ref sequenceNumber, service);
                    current += recordsReceived;
                    if (recordsReceived < BatchDownloadSize)
                        break;
                }

                // Batches saved before a lost connection stay committed, but the run still ends in
                // an error.
                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_SERVICESUBTYPE") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception ex)
            {
                // Reports the failure and rethrows, so the caller also sees the exception; batches
                // already committed are not undone.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SERVICESUBTYPE") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Fetches one batch after sequenceNumber, saves it, raises progress and returns the batch
        /// size. The caller adds that size to its own total, because the local current is advanced
        /// only for the progress message. Example: current 100 and a batch of 40 show
        /// 140/totalCount and return 40.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var serviceSubTypes = service.GetServiceSubTypes(sequenceNumber, BatchDownloadSize);
            if (serviceSubTypes.Any())
            {
                SaveServiceSubTypes(serviceSubTypes);
                // Max rather than the last element, so the next request starts after the highest
                // number even if the batch arrives unordered.
                sequenceNumber = serviceSubTypes.Max(x => x.SequenceNumber);
                current += serviceSubTypes.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + @"/" + totalCount + " " + TranslationDictionary.GetText("SYNC_SERVICESUBTYPE") + "(s)");
            }
            return serviceSubTypes.Count;
        }

        /// <summary>
        /// All records and the tracking update share one transaction; any failure rolls back the
        /// whole batch and rethrows.
        /// </summary>
        private void SaveServiceSubTypes(IEnumerable<ServiceSubType> serviceSubTypes)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITransactionProcess>();
            var serviceSubTypeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceSubTypeProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>();

            try
            {
                int sequenceNumber = 0;
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var serviceSubType in serviceSubTypes)
                {
                    if (serviceSubType.Deleted)
                        serviceSubTypeProcess.Call(x => x.DeleteServiceSubType(serviceSubType.Code));
                    else
                        serviceSubTypeProcess.Call(x => x.AddUpdateServiceSubTypeDownload(new Tuple<string, bool, int, bool, bool>(serviceSubType.Code, serviceSubType.BreakFixEnabled, serviceSubType.Order, serviceSubType.Hourly, serviceSubType.CanBeAddedToPostPaid)));
                    // Keeps the sequence number of the last item enumerated, which is the value
                    // written to the tracking entry.
                    sequenceNumber = serviceSubType.SequenceNumber;
                }

                // Reuses the existing tracking entry or creates one on the first download.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ServiceSubType", null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "ServiceSubType";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
