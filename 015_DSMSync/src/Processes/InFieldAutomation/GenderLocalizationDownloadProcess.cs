/*
 * Pulls gender localizations from the in-field automation service in batches and writes them
 * locally through the gender process proxy. Each batch is requested from the held sequence number
 * and returned compressed. ProcessReceivedData unpacks it, applies every item in sequence order,
 * then keeps only the batch's highest sequence number as the starting point for the next request.
 * A batch with no items returns false and changes nothing.
 */
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.InFieldAutomation
{
    /// <summary>
    /// The service reply is a CompressedMessage, so batch items are available only after
    /// DecompressData.
    /// </summary>
    internal class GenderLocalizationDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<GenderLocalization>>>
    {
        /// <summary>
        /// The constructor only forwards the batch size, negotiation attempts and local transaction
        /// size, and pins the lifestyle to NoCache.
        /// </summary>
        public GenderLocalizationDownloadProcess(
            int startBatchSize,
            int maxNegotiationAttempts,
            int saveItemInLocalDbTransactionSize) :
                base(
                    startBatchSize,
                    maxNegotiationAttempts,
                    saveItemInLocalDbTransactionSize,
                    ServiceLifeStyle.NoCache)
        { }

        public override ProcessTypes ProcessType => ProcessTypes.GenderLocalizationDownload;

        protected override SyncProcess SyncProcessType => SyncProcess.GenderLocalization;

        protected override bool VerifyCountOnStart => false;

        protected override bool CollectSequenceNumberForMultipleTerritories => false;

        protected override bool ManageUpdatedDatabaseFlag => false;

        /// <summary>
        /// The gender download is listed as the one process this one depends on.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
        {
            ProcessTypes.GenderDownload
        };

        /// <summary>
        /// Reads only the first entry of sequenceNumbers, since after each non-empty batch
        /// ProcessReceivedData leaves exactly one.
        /// </summary>
        protected override CompressedMessage<IEnumerable<GenderLocalization>> CallWebService(
            IInFieldAutomationService service,
            IList<SequenceNumberData> sequenceNumbers,
            int batchSizeToDownload) => service
                .GetGenderLocalizations(
                    sequenceNumbers.FirstOrDefault().SequenceNumber,
                    batchSizeToDownload);

        protected override bool ProcessReceivedData(
            CompressedMessage<IEnumerable<GenderLocalization>> serviceResponse,
            ref IList<SequenceNumberData> sequenceNumbers,
            ref int progress,
            int totalNumberOfItemsToDownload)
        {
            // Materializing once lets the emptiness check, the save and the maximum share one
            // list.
            var localizations = serviceResponse
                .DecompressData()
                .ToList();

            // Returning false here skips both the save and the sequence number update.
            if (!localizations.Any()) return false;

            // The new sequence number is set only after Save returns, so a failed save keeps the
            // previous starting point.
            Save(
                localizations,
                ref progress,
                totalNumberOfItemsToDownload);

            sequenceNumbers = new List<SequenceNumberData>
                {
                    new SequenceNumberData
                    {
                        // The largest sequence number in the batch becomes the next start; for
                        // items 3, 5 and 4 the next request begins at 5.
                        SequenceNumber = localizations
                            .Max(x => x.SequenceNumber)
                    }
                };

            return true;
        }

        private void Save(
            List<GenderLocalization> localizations,
            ref int progress,
            int totalNumberOfItemsToDownload)
        {
            var processProxy = Proxy
                .Current
                .Factory
                .CreateProxy<IGenderProcess>();

            // The batch count is given to each BeginTransaction, and the running item count is
            // given to CommitTransaction.
            var totalTransactionCount = localizations.Count;
            var transactionCounter = 0;

            try
            {
                // Sorting by sequence number applies changes in the order they were numbered, so
                // the last change to an entity and language wins.
                foreach (var localization in localizations.OrderBy(x => x.SequenceNumber))
                {
                    transactionCounter++;
                    BeginTransaction(totalTransactionCount);

                    // Deletion is keyed by localized entity code and three-letter language code;
                    // an add or update also carries the description.
                    if (localization.Deleted)
                    {
                        processProxy
                            .Call(x => x
                                .DeleteLocalizationFromSync(
                                    localization.LocalizedEntityCode,
                                    localization.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        processProxy
                            .Call(x => x
                                .AddUpdateLocalizationFromSync(
                                    localization.LocalizedEntityCode,
                                    localization.Description,
                                    localization.ThreeLetterLanguageCode));

                        // Only added or updated items record tracking data against their sequence
                        // number.
                        UpdateDataTrackingData(
                            localization.SequenceNumber,
                            null);
                    }

                    CommitTransaction(transactionCounter);
                    // Each saved item adds one to the caller's progress before the progress event
                    // is raised with the download total.
                    progress += 1;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception e)
            {
                // Errors are logged, the current transaction is rolled back, and the original
                // exception is rethrown unchanged.
                ServiceLocator
                    .Current
                    .GetInstance<Castle.Core.Logging.ILogger>()
                    .Error("Error while saving gender localization download data", e);

                RollbackTransaction();
                throw;
            }
        }
    }
}
