/*
 * Downloads spare parts for the current user's plant in batches and writes them to the local
 * store, resuming from the sequence number saved in the "SparePart" data-update-tracking entry.
 * Start resolves the plant and reads the stored number, then loops over Get; each call requests
 * the next batch after that number, saves it with SaveSpareParts and advances the number by
 * reference. SaveSpareParts deletes, adds or updates each part and rewrites the tracking entry
 * within a single local transaction. The loop stops on an empty or short batch or on a lost
 * connection, and the result is reported through the base-class started, progress, completed and
 * error events.
 */
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;

namespace DSMSync.Processes.Data
{
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using System;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    internal class SparePartDownloadProcess : DataProcessBase
    {
        public SparePartDownloadProcess()
            : base(ServiceLifeStyle.NoCache) { }

        public override string MessageKey
        {
            get
            {
                return TranslationDictionary.GetText("SYNC_SPAREPART") +
                           " " +
                       TranslationDictionary.GetText("SYNC_DOWNLOAD");
            }
        }

        public override ProcessTypes ProcessType {
            get { return ProcessTypes.SparePartDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies {
            // Returns an empty list, so no other download has to run first.
            get { return new List<ProcessTypes>(); }
        }

        public override void Start(int count)
        {
            // UpdatedDatabase stays false when nothing is available and becomes true just before
            // downloading begins.
            UpdatedDatabase = false;
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") +
                            " " +
                            TranslationDictionary.GetText("SYNC_SPAREPART") +
                            "s " +
                            TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") +
                      " " +
                      count +
                      " " +
                      TranslationDictionary.GetText("SYNC_SPAREPART") +
                      "(s)");

            var service = this.InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                // With no tracking entry, the download starts at sequence number 0.
                var dataUpdateTracking = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>()
                    .Call(x => x.GetByTypeAndServiceTool("SparePart", null)).FirstOrDefault();
                int current = 0;
                // Starts at 1 so the loop body runs at least once.
                int recordsReceived = 1;
                int sequenceNumber = dataUpdateTracking == null ? 0 : dataUpdateTracking.SequenceNumber;
                // The plant filters which parts the service returns; when Plant is null, empty or
                // whitespace, the sales organisation is sent instead. Example: Plant "" and
                // SalesOrg "X1" sends "X1".
                var userInformation = DSMUtilities.Utilities.GetUserInformation(DSMUtilities.Utilities.GetDsmUserName());
                var plant = !string.IsNullOrWhiteSpace(userInformation.Plant)
                    ? userInformation.Plant
                    : userInformation.SalesOrg;

                // Ends when a batch comes back smaller than BatchDownloadSize, including an empty
                // one, or when the connection drops; count is checked only for zero at entry.
                while (recordsReceived > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // sequenceNumber comes back as the highest sequence number in the batch, so
                    // the next request continues after it.
                    recordsReceived = Get(current, count, ref sequenceNumber, service, plant);
                    current += recordsReceived;
                    if (recordsReceived < BatchDownloadSize)
                        break;
                }

                // Batches saved before a lost connection stay saved, but the process still ends in
                // an error.
                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted(current +
                                " " +
                                TranslationDictionary.GetText("SYNC_SPAREPART") +
                                "(s) " +
                                TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") +
                        " " +
                        TranslationDictionary.GetText("SYNC_DOWNLOADING") +
                        " " +
                        TranslationDictionary.GetText("SYNC_SPAREPART") +
                        "s", ex, true);
                // Rethrows after reporting, so the exception also reaches the caller.
                throw;
            }
        }

        /// <summary>
        /// Returns the number of items in the batch, which the caller accumulates. The local
        /// current is advanced only to build the progress text; for example, current 200 with 35
        /// items shows 235/totalCount.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service, string plant)
        {
            var spareParts = service.GetSpareParts(sequenceNumber, BatchDownloadSize, plant);
            if (spareParts.Any())
            {
                SaveSpareParts(spareParts);
                // Max keeps the marker at the highest sequence number even if the service returns
                // items out of order.
                sequenceNumber = spareParts.Max(x => x.SequenceNumber);
                current += spareParts.Count;
                OnProgress(current,
                    totalCount,
                    TranslationDictionary.GetText("SYNC_DOWNLOADED") +
                    " " +
                    current +
                    @"/" +
                    totalCount +
                    " " +
                    TranslationDictionary.GetText("SYNC_SPAREPART") + "(s)");
            }
            return spareParts.Count;
        }

        /// <summary>
        /// Applies one batch atomically. On any exception the transaction is rolled back and the
        /// exception rethrown, which leaves the stored sequence marker at the previous batch.
        /// </summary>
        private void SaveSpareParts(IEnumerable<SparePart> spareParts)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITransactionProcess>();
            var sparePartProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISparePartProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>();

            try
            {
                long sequenceNumber = 0L;
                transactionProcess.Call(x => x.BeginTransaction());

                foreach (var sparePart in spareParts)
                {
                    if (sparePart.Deleted)
                        sparePartProcess.Call(x => x.DeleteSparePart(sparePart.PartNumber));
                    else
                    {
                        var clientSparePart = sparePart.PartNumber;
                        // A null or empty unit of measure is stored as an empty string.
                        string uom = string.IsNullOrEmpty(sparePart.UnitOfMeasure) ? string.Empty : sparePart.UnitOfMeasure;
                        // A missing RecommendedCarry value is treated as false.
                        bool recommendedCarry = sparePart.RecommendedCarry.HasValue && sparePart.RecommendedCarry.Value;
                        // Parts are always stored as not serialized here, whatever the service
                        // sends.
                        bool isSerialized = false;
                        bool isNLag = sparePart.IsNLag;

                        sparePartProcess.Call(x => x.AddUpdateSparePartDownload(
                            clientSparePart, uom, recommendedCarry, isSerialized, isNLag));
                    }
                    // Holds the sequence number of the last part enumerated; that value becomes
                    // the stored marker.
                    sequenceNumber = sparePart.SequenceNumber;
                }

                // Reuses the tracking entry for spare parts, or creates a new one on the first
                // download.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("SparePart", null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "SparePart";
                // The marker is held as a long in the loop and narrowed to int for the tracking
                // entry.
                lastSequenceUpdate.SequenceNumber = (int)sequenceNumber;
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
