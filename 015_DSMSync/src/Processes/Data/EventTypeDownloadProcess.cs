/*
 * Downloads event type records from the sync service in batches and stores them in the client
 * database. Start reads the last stored sequence number from the "EventType" tracking entry, then
 * calls Get repeatedly. Get fetches the batch after that number and hands it to SaveEventType.
 * SaveEventType writes each name and the tracking entry in one transaction and passes the new
 * sequence number back by ref, so the next request resumes after it. The loop ends on a short or
 * empty batch or when the connection is lost. Progress, completion and errors are reported through
 * the base class events.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;

namespace DSMSync.Processes.Data
{
    class EventTypeDownloadProcess : DataProcessBase
    {
        #region Constructor
        public EventTypeDownloadProcess() : base(DSMApplication.Service.Utilities.ServiceLifeStyle.NoCache)
        {
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the sequence number from the first "EventType" tracking entry, or 0 when there
        /// is no entry, so a first sync starts from the beginning.
        /// </summary>
        private static int GetSequenceNumberData()
        {
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("EventType", null)).FirstOrDefault()?.SequenceNumber ?? 0;
        }

        #endregion

        #region Process Overrides
        public override string MessageKey => TranslationDictionary.GetText("SYNC_EVENTTYPE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");
        public override ProcessTypes ProcessType => ProcessTypes.EventTypeDownload;

        /// <summary>
        /// count feeds the messages and the progress total, and when it is zero no service call is
        /// made; it does not cap how many records the loop fetches.
        /// </summary>
        public override void Start(int count)
        {
            // Check to see if we have any database updates to process
            if (count == 0)
            {
                OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_EVENTTYPE")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}");
                return;
            }

            OnStarted($"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {TranslationDictionary.GetText("SYNC_EVENTTYPE")}(s)");

            // Despite its name this holds the running total of records downloaded, which drives
            // progress and the completion message; the service position is kept in currentCount.
            var sequenceNumber = 0;
            // Starts at 1 only so the loop runs at least once; afterwards it holds the size of the
            // last batch.
            var next = 1;
            var batchSize = BatchDownloadSize;
            var serviceClient = InitializeServiceClient<IServiceEventService>();
            
            try
            {
                // Position to resume from; Get updates it by ref after each saved batch.
                long currentCount = GetSequenceNumberData();
                
                // Need to loop so we can download by way of batches
                while (next > 0 && count > 0 && !DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
                {
                    // Get a batch of records from the service by sequence number
                    next = Get(sequenceNumber, count, batchSize, ref currentCount, serviceClient);

                    // Example with a batch size of 100 and 250 new records: batches of 100, 100
                    // and 50 give totals of 100, 200 and 250, and the 50 ends the loop below. With
                    // exactly 200 records, a third call returns 0, which also ends it.
                    sequenceNumber += next;

                    // no need to keep calling if last batchsize was less than batch download size
                    if (next < batchSize)
                    {
                        break;
                    }
                }

                // Check for connection loss
                if (DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
                {
                    // A lost connection is reported without throwing, whereas an exception is
                    // reported and then rethrown to the caller.
                    OnError($"{TranslationDictionary.GetText("SYNC_CONNECTIONLOST")}");
                }
                else
                {
                    // Show download complete
                    OnCompleted($"{sequenceNumber} {TranslationDictionary.GetText("SYNC_EVENTTYPE")}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
                }
            }
            catch (Exception ex)
            {
                OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_EVENTTYPE")}s", ex);
                throw;
            }
        }    
        
        /// <summary>
        /// Fetches one batch after sequenceNumber, saves it and returns its size; an empty batch
        /// saves nothing, leaves sequenceNumber unchanged and returns 0.
        /// </summary>
        private int Get(int progress, int totalCount, int batchSize, ref long sequenceNumber, IServiceEventService service)
        {
            // Get the download data
            var download = service.GetBatchEventTypeData(sequenceNumber, batchSize);

            // Check for data
            if (download.Any())
            {
                // Save data
                SaveEventType(download, ref sequenceNumber);

                // progress is a copy of the caller's total, so this addition only affects the
                // progress message; Start adds the returned count itself.
                progress += download.Count;

                // Progress
                OnProgress(progress, totalCount, $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {progress}/{totalCount} {TranslationDictionary.GetText("SYNC_EVENTTYPE")}(s)");
            }

            return download.Count;
        }

        /// <summary>
        /// Saves one batch atomically: every name and the tracking update either commit together or
        /// roll back together, and the exception is then rethrown.
        /// </summary>
        private void SaveEventType(IEnumerable<EventType> eventType, ref long sequenceNumber)
        {
            #region Var Init

            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITransactionProcess>();
            var eventTypeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IEventTypeProcess>();
            var trackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>();
            #endregion

            try
            {
                long size = 0;

                #region Start Transaction
                // Start transaction so we only save all of the data or none of it
                transactionProcess.Call(x => x.BeginTransaction());
                #endregion

                #region Save EventTypes to client database
                foreach (var item in eventType)
                {
                    eventTypeProcess.Call(x => x.AddUpdateEventTypeDownload(item.Name));
                    // Keeps the last item's number rather than the largest, so the saved position
                    // follows the order in which the service returns items.
                    size = item.SequenceNumber;
                }
                #endregion

                #region Save Sequence Number to tracker
                // Find last record
                var lastSequenceUpdate = trackingProcess.Call(x => x.GetByTypeAndServiceTool("EventType", null)).FirstOrDefault();

                // Check to see if last exists - create if needed
                var dataUpdateTracking = lastSequenceUpdate ?? trackingProcess.Call(x => x.InitializeDataUpdateTracking());

                // Set properties
                dataUpdateTracking.DataType = "EventType";
                // The tracking entry holds an int, so the long value is narrowed here.
                dataUpdateTracking.SequenceNumber = (int)size;

                // Save last send first
                trackingProcess.Call(x => x.SaveDataUpdateTracking(dataUpdateTracking));

                // Update Parameter
                sequenceNumber = size;

                // Transaction save
                transactionProcess.Call(x => x.Commit());
                #endregion
            }
            catch
            {
                // Transaction rollback
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
        #endregion
    }
}
