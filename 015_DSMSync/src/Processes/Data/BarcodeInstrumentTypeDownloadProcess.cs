/*
 * Downloads barcode instrument types from the server in batches and applies them locally, resuming
 * from a sequence number kept in a data update tracking record. Start reads that number and calls
 * Get repeatedly; each call fetches one batch, passes it to SaveBarcodeInstrumentTypes, then
 * advances the number for the next request. SaveBarcodeInstrumentTypes applies the batch and
 * rewrites the tracking record in one transaction, so a failed batch rolls back both and a later
 * run requests it again. Progress, completion and errors are reported through the base class.
 */
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
    public class BarcodeInstrumentTypeDownloadProcess : DataProcessBase
    {
        private const string SYNC_MESSAGE = "SYNC_BARCODEINSTRUMENTTYPE";

        #region Public Properties

        public override string MessageKey => $"{TranslationDictionary.GetText(SYNC_MESSAGE)} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}";
        public override ProcessTypes ProcessType => ProcessTypes.BarcodeInstrumentTypeDownload;

        #endregion

        #region Construction

        public BarcodeInstrumentTypeDownloadProcess()
            : base(ServiceLifeStyle.Reuse)
        {
        }

        #endregion

        #region Public Methods

        public override void Start(int count)
        {
            //Only do the rest of this if there are new items to download
            UpdatedDatabase = false;
            // A count of zero means nothing is pending, so completion is reported with false and
            // the method returns before any service client is created, leaving UpdatedDatabase
            // false.
            if (count == 0)
            {
                base.OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText(SYNC_MESSAGE)}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}", false);
                return;
            }
            UpdatedDatabase = true;
            base.OnStarted($"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count.ToString()} {TranslationDictionary.GetText(SYNC_MESSAGE)}(s)");

            var barcodeInstrumentTypeService = InitializeServiceClient<IBarcodeInstrumentTypeService>();
            try
            {
                //Get last updated sequence number from tracking table
                IDataUpdateTracking sequenceUpdates = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                    .Call(x => x.GetByTypeAndServiceTool("BarcodeInstrumentType", default)).FirstOrDefault();
                
                var currentCount = 0;
                var rowsReceived = 1; //Initial value
                // With no tracking record yet, the first request uses sequence number 0.
                var lastSequenceNumber = sequenceUpdates?.SequenceNumber ?? 0;

                //Loop until all are downloaded (or less rows are returned than the batch size, which will indicate the end)
                while (rowsReceived > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    //Call service method to get items
                    rowsReceived = Get(currentCount, count, ref lastSequenceNumber, barcodeInstrumentTypeService);

                    //count the amount received
                    currentCount += rowsReceived;
                    // Example: with a batch size of 100 and 250 pending rows, the batches return
                    // 100, 100 and 50; the 50 ends the loop and currentCount is 250. If the rows
                    // are an exact multiple of the batch size, one more call returns 0 and the
                    // while condition stops.
                    if (rowsReceived < BatchDownloadSize) break;
                }

                // A lost connection is reported as an error even when earlier batches were saved;
                // those stay, because each batch was committed separately.
                if (ServiceAccess.ConnectionLost)
                    base.OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    base.OnCompleted($"{currentCount} {TranslationDictionary.GetText(SYNC_MESSAGE)}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
            }
            catch (Exception e)
            {
                // Failures from Get or the save, including those rethrown after a rollback, are
                // reported and then rethrown to the caller.
                base.OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText(SYNC_MESSAGE)}s", e, true);
                throw;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Get the items
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IBarcodeInstrumentTypeService service)
        {
            var barcodeInstrumentTypes = service.GetBarcodeInstrumentTypes(sequenceNumber, BatchDownloadSize);
            // An empty batch skips saving and progress and returns 0, which ends the loop in
            // Start.
            if (barcodeInstrumentTypes.Any())
            {
                // The save comes before the cursor moves, so if it throws, sequenceNumber keeps
                // its old value.
                SaveBarcodeInstrumentTypes(barcodeInstrumentTypes);

                //Get the last sequence number returned from the service and set it to lastSequencenumber
                sequenceNumber = barcodeInstrumentTypes.Max(x => x.SequenceNumber);

                //Increment the count
                current += barcodeInstrumentTypes.Count;
                // current is a copy of the caller's count, so this sum only feeds the progress
                // text; Start adds the returned count itself.
                OnProgress(current, totalCount, $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current}/{totalCount} {TranslationDictionary.GetText("SYNC_BarcodeInstrumentType")}(s)");
            }

            return barcodeInstrumentTypes.Count;
        }

        private void SaveBarcodeInstrumentTypes(IEnumerable<BarcodeInstrumentType> barcodeInstrumentTypes)
        {
            //pools
            var transactionPool = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var barcodeInstrumentTypePool = DSMUtilities.Proxy.Current.Factory.CreateProxy<IBarcodeInstrumentTypeProcess>();
            var sequenceNumberPool = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                // This stays 0 only for an empty batch, which Get never passes in.
                int lastSequenceNumberUpdate = 0;

                //start transaction
                transactionPool.Call(x => x.BeginTransaction());

                //for each barcode instrument type returned delete or save it
                foreach (var barcodeInstrumentType in barcodeInstrumentTypes)
                {
                    // Items flagged Deleted are removed by their code; every other item goes
                    // through add/update with only its code.
                    if (barcodeInstrumentType.Deleted)
                    {
                        barcodeInstrumentTypePool.Call(x => x.DeleteBarcodeInstrumentType(barcodeInstrumentType.BarcodeInstrumentTypeCode));
                    }
                    else
                    {
                        barcodeInstrumentTypePool.Call(x => x.AddUpdateBarcodeInstrumentTypeDownload(barcodeInstrumentType.BarcodeInstrumentTypeCode));
                    }
                    // After the loop this holds the sequence number of the last item enumerated,
                    // and that value goes into the tracking record.
                    lastSequenceNumberUpdate = barcodeInstrumentType.SequenceNumber;
                }

                //Get data update tracking entity
                var lastSequenceUpdate = sequenceNumberPool.Call(x => x.GetByTypeAndServiceTool("BarcodeInstrumentType", default)).FirstOrDefault()
                                                      ?? sequenceNumberPool.Call(x => x.InitializeDataUpdateTracking());

                //update last sequence number
                lastSequenceUpdate.DataType = "BarcodeInstrumentType";
                // The tracking record is fetched, or created through InitializeDataUpdateTracking
                // on the first run, so Start finds it on the next run.
                lastSequenceUpdate.SequenceNumber = lastSequenceNumberUpdate;
                sequenceNumberPool.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));
                // The item changes and the new sequence number are committed in the same
                // transaction.
                transactionPool.Call(x => x.Commit());
            }
            catch
            {
                // Any failure rolls back the whole batch, including the tracking update, then
                // rethrows through Get to Start.
                transactionPool.Call(x => x.Rollback());
                throw;
            }
        }

        #endregion
    }
}
