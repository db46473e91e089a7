/*
 * Downloads spare-part localizations, which are per-language descriptions of spare parts, as
 * compressed batches through the negotiable download base; that base owns the batching and the
 * transaction helpers. CallWebService asks the service for the batch after the first stored
 * sequence number, filtered by the user's plant or, when there is none, by the sales organisation.
 * ProcessReceivedData decompresses the batch, saves it and replaces the sequence list with the
 * highest number received, and it returns false on an empty batch. SaveSparePartLocalizations
 * applies each record in sequence order, recording its sequence number and reporting progress item
 * by item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using Microsoft.Practices.ServiceLocation;

namespace DSMSync.Processes.Data
{
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    public class SparePartLocalizationDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<SparePartLocalization>>>
    {
        /// <summary>
        /// Batch size, negotiation attempts and local transaction size are passed to the base
        /// unchanged.
        /// </summary>
        public SparePartLocalizationDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, ServiceLifeStyle.NoCache) { }

        public override ProcessTypes ProcessType { get { return ProcessTypes.SparePartLocalizationDownload; } }
        protected override bool CollectSequenceNumberForMultipleTerritories { get { return false; } }
        protected override bool ManageUpdatedDatabaseFlag { get { return true; } }
        /// <summary>
        /// Language and spare-part downloads run first, because each localization carries a spare
        /// part and a two-letter language code.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies { get { return new List<ProcessTypes> { ProcessTypes.LanguageDownload, ProcessTypes.SparePartDownload }; } }
        protected override SyncProcess SyncProcessType { get { return SyncProcess.SparePartLocalization; } }
        protected override bool VerifyCountOnStart { get { return true; } }

        protected override CompressedMessage<IEnumerable<SparePartLocalization>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            var userInformation = DSMUtilities.Utilities.GetUserInformation(DSMUtilities.Utilities.GetDsmUserName());
            var plant = !string.IsNullOrWhiteSpace(userInformation.Plant)
                ? userInformation.Plant
                : userInformation.SalesOrg;
            // Only the first entry of sequenceNumbers is used, which matches the single-entry list
            // built in ProcessReceivedData.
            return service.GetSparePartLocalizations(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload, plant);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<SparePartLocalization>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            var sparePartLocalizations = serviceResponse.DecompressData().ToList();

            // An empty batch returns false without saving anything or touching the sequence list.
            if (!sparePartLocalizations.Any())
                return false;

            SaveSparePartLocalizations(sparePartLocalizations, ref progress, totalNumberOfItemsToDownload);

            // The list is replaced with one entry holding the highest sequence number; for
            // example, a batch numbered 41 to 60 makes the next request start from 60.
            sequenceNumbers = new List<SequenceNumberData> { new SequenceNumberData { SequenceNumber = sparePartLocalizations.Max(x => x.SequenceNumber) } };
            return true;
        }

        private void SaveSparePartLocalizations(IList<SparePartLocalization> sparePartLocalizations, ref int progress, int totalNumberOfItemsToDownload)
        {
            var sparePartProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISparePartProcess>();
            var totalCount = sparePartLocalizations.Count;
            var batchCount = 0;

            try
            {
                // Ordering by sequence number makes the tracked sequence number only increase as
                // items are saved one by one.
                foreach (var sparePartLocalization in sparePartLocalizations.OrderBy(x => x.SequenceNumber))
                {
                    batchCount++;
                    // BeginTransaction and CommitTransaction come from the base class; on every
                    // item they receive the batch total and the running item count.
                    BeginTransaction(totalCount);

                    if (sparePartLocalization.Deleted)
                        sparePartProcess.Call(x => x.DeleteSparePartLocalization(sparePartLocalization.SparePart, sparePartLocalization.TwoLetterLanguageCode));
                    else
                    {
                        var clientSparePartLocalization = new Tuple<string, string, string>(
                            sparePartLocalization.TwoLetterLanguageCode,
                            sparePartLocalization.Description,
                            sparePartLocalization.SparePart);
                        sparePartProcess.Call(x => x.AddUpdateSparePartLocalizationDownload(clientSparePartLocalization));
                    }
                    UpdateDataTrackingData(sparePartLocalization.SequenceNumber, null);
                    CommitTransaction(batchCount);
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception ex)
            {
                // Logs the error, rolls back the open transaction and rethrows, so the download
                // fails upward.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving spare part localizations", ex);
                RollbackTransaction();
                throw;
            }
        }
    }
}
