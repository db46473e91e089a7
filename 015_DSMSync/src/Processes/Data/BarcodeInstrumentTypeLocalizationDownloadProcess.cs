/*
 * Downloads barcode instrument type descriptions per language from the server in batches and adds
 * or updates them locally, resuming from its own tracking record kept separately from the
 * instrument type download. Start reads the stored sequence number and calls Get until a batch
 * comes back short or empty or the connection drops. Get fetches one batch through the barcode
 * instrument type service, saves it and moves the sequence number to the batch maximum.
 * SaveBarcodeInstrumentTypeLocalizations writes every row and the new sequence number inside one
 * transaction and rolls back on any failure.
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
    public class BarcodeInstrumentTypeLocalizationDownloadProcess : DataProcessBase
    {
        private const string SYNC_MESSAGE = "SYNC_BARCODEINSTRUMENTTYPELOCALIZATION";

        #region Public Properties

        public override string MessageKey => $"{TranslationDictionary.GetText(SYNC_MESSAGE)} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}";
        public override ProcessTypes ProcessType => ProcessTypes.BarcodeInstrumentTypeLocalizationDownload;
        /// <summary>
        /// The rows saved here carry a three-letter language code and a barcode instrument type
        /// code, the data the language and barcode instrument type downloads provide.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> { ProcessTypes.LanguageDownload, ProcessTypes.BarcodeInstrumentTypeDownload };

        #endregion

        #region Construction

        public BarcodeInstrumentTypeLocalizationDownloadProcess()
            : base(ServiceLifeStyle.Reuse)
        {
        }

        #endregion

        #region Public Methods

        public override void Start(int count)
        {
            //Only do the rest of this if there are new items to download
            UpdatedDatabase = false;
            // Zero pending rows ends the process at once with completion reported as false and
            // UpdatedDatabase left false.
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
                //Get what the last sequence number was the last time this was called
                IDataUpdateTracking sequenceUpdates = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                    .Call(x => x.GetByTypeAndServiceTool("BarcodeInstrumentTypeLocalization", default)).FirstOrDefault();
                
                var currentCount = 0;
                var rowsReceived = 1; //Initial value
                // Without a tracking record for this data type, requests start from sequence
                // number 0.
                var sequenceNumber = sequenceUpdates?.SequenceNumber ?? 0;
                
                //Loop until all are downloaded (or less rows are returned than the batch size, which will indicate the end)
                while (rowsReceived > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    //Call service method to get items
                    rowsReceived = Get(currentCount, count, ref sequenceNumber, barcodeInstrumentTypeService);

                    //count the amount received
                    currentCount += rowsReceived;
                    // Example: with a batch size of 100 and 130 pending rows, the batches return
                    // 100 then 30; the 30 ends the loop and the completion message reports 130.
                    if (rowsReceived < BatchDownloadSize)
                        break;
                }

                // Batches saved before the connection dropped remain committed; only the final
                // message changes to an error.
                if (ServiceAccess.ConnectionLost)
                    base.OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    base.OnCompleted($"{currentCount} {TranslationDictionary.GetText(SYNC_MESSAGE)}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
            }
            catch (Exception e)
            {
                // The error is reported and then rethrown, so the caller also sees the failure.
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
            // Up to BatchDownloadSize localizations are requested from the current sequence
            // number.
            var barcodeInstrumentTypeLocalizations = service.GetBarcodeInstrumentTypeLocalizations(sequenceNumber, BatchDownloadSize);
            if (barcodeInstrumentTypeLocalizations.Any())
            {
                // Saving first means a failed save leaves sequenceNumber unchanged for any retry.
                SaveBarcodeInstrumentTypeLocalizations(barcodeInstrumentTypeLocalizations);
                //Get the last sequence number returned from the service and set it to lastSequencenumber
                sequenceNumber = barcodeInstrumentTypeLocalizations.Max(x => x.SequenceNumber);

                //Increment the count
                current += barcodeInstrumentTypeLocalizations.Count;
                // Adding here changes only the local copy used for the progress text; Start keeps
                // its own total from the return value.
                OnProgress(current, totalCount, $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current}/{totalCount} {TranslationDictionary.GetText("SYNC_BarcodeInstrumentTypeLocalization")}(s)");
            }

            return barcodeInstrumentTypeLocalizations.Count;
        }

        /// <summary>
        /// Every row is added or updated and none is deleted; each is passed as a tuple of language
        /// code, description and type code, and because tuple items are read by position, that
        /// order has to match what AddUpdateBarcodeInstrumentTypeLocalizationDownload expects.
        /// </summary>
        private void SaveBarcodeInstrumentTypeLocalizations(IEnumerable<BarcodeInstrumentTypeLocalization> barcodeInstrumentTypeLocalizations)
        {
            //pools
            var transactionPool = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var barcodeInstrumentTypePool = DSMUtilities.Proxy.Current.Factory.CreateProxy<IBarcodeInstrumentTypeProcess>();
            var sequenceNumberPool = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                // This takes the sequence number of each row in turn, so the tracking record gets
                // the last row enumerated; it stays 0 only for an empty batch, which Get never
                // passes.
                var lastSequenceNumberUpdate = 0;

                //start transaction
                transactionPool.Call(x => x.BeginTransaction());

                //for each localization returned get details and save
                foreach (var barcodeInstrumentTypeLocalization in barcodeInstrumentTypeLocalizations)
                {
                    //get barcode intrument type and language codes to insert
                    var clientBarcodeInstrumentTypeLocalization = new Tuple<string, string, string>(barcodeInstrumentTypeLocalization.ThreeLetterLanguageCode, barcodeInstrumentTypeLocalization.Description, barcodeInstrumentTypeLocalization.BarcodeInstrumentTypeCode);

                    //add/update this barcode instrument type localization
                    barcodeInstrumentTypePool.Call(x => x.AddUpdateBarcodeInstrumentTypeLocalizationDownload(clientBarcodeInstrumentTypeLocalization));

                    //Update last sequence number that has been downloaded 
                    lastSequenceNumberUpdate = barcodeInstrumentTypeLocalization.SequenceNumber;
                }

                //Get data update tracking entity
                var lastSequenceUpdate = sequenceNumberPool.Call(x => x.GetByTypeAndServiceTool("BarcodeInstrumentTypeLocalization", default)).FirstOrDefault()
                                         ?? sequenceNumberPool.Call(x => x.InitializeDataUpdateTracking());

                //update last sequence number
                lastSequenceUpdate.DataType = "BarcodeInstrumentTypeLocalization";
                // The record is found by this data type's name, or created through
                // InitializeDataUpdateTracking when missing, so this cursor is independent of the
                // instrument type download's cursor.
                lastSequenceUpdate.SequenceNumber = lastSequenceNumberUpdate;
                // Saving the tracking record inside the transaction ties the cursor to the rows
                // written in this batch.
                sequenceNumberPool.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                //commit the transaction
                transactionPool.Call(x => x.Commit());
            }
            catch
            {
                // The rollback undoes both the localization writes and the tracking update before
                // the exception reaches Start.
                transactionPool.Call(x => x.Rollback());
                throw;
            }
        }

        #endregion
    }
}
