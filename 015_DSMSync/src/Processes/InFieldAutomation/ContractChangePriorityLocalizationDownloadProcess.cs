/*
 * Downloads contract change priority localizations in batches from the in-field automation service
 * and applies each one locally through the contract change priority process proxy. CallWebService
 * asks for up to a batch of items starting at the held sequence number. ProcessReceivedData
 * decompresses the reply, saves it item by item, then replaces the sequence number list with the
 * batch's highest value so the next request resumes from there. An empty reply returns false and
 * leaves everything unchanged.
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
    /// The response type is a CompressedMessage of localizations, so every batch has to be
    /// decompressed before its items can be read.
    /// </summary>
    internal class ContractChangePriorityLocalizationDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ContractChangePriorityLocalization>>>
    {
        /// <summary>
        /// The batch settings go straight to the base, and the service lifestyle is fixed to
        /// NoCache; this class keeps no other state.
        /// </summary>
        public ContractChangePriorityLocalizationDownloadProcess(
            int startBatchSize,
            int maxNegotiationAttempts,
            int saveItemInLocalDbTransactionSize) :
            base(
                startBatchSize,
                maxNegotiationAttempts,
                saveItemInLocalDbTransactionSize,
                ServiceLifeStyle.NoCache)
        { }

        public override ProcessTypes ProcessType => ProcessTypes.ContractChangePriorityLocalizationDownload;

        protected override SyncProcess SyncProcessType => SyncProcess.ContractChangePriorityLocalization;

        protected override bool VerifyCountOnStart => false;

        protected override bool CollectSequenceNumberForMultipleTerritories => false;

        protected override bool ManageUpdatedDatabaseFlag => false;

        /// <summary>
        /// A new list is built on each read, naming the contract change priority download as the
        /// one dependency of this process.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
        {
            ProcessTypes.ContractChangePriorityDownload
        };

        /// <summary>
        /// Only the first sequence number entry is read, which matches ProcessReceivedData
        /// replacing the list with a single entry after each non-empty batch.
        /// </summary>
        protected override CompressedMessage<IEnumerable<ContractChangePriorityLocalization>> CallWebService(
            IInFieldAutomationService service,
            IList<SequenceNumberData> sequenceNumbers,
            int batchSizeToDownload) => service
                .GetContractChangePriorityLocalizations(
                    sequenceNumbers.FirstOrDefault().SequenceNumber,
                    batchSizeToDownload);

        protected override bool ProcessReceivedData(
            CompressedMessage<IEnumerable<ContractChangePriorityLocalization>> serviceResponse,
            ref IList<SequenceNumberData> sequenceNumbers,
            ref int progress,
            int totalNumberOfItemsToDownload)
        {
            // ToList materializes the decompressed items once, so Any, Save and Max all work on
            // the same list.
            var localizations = serviceResponse
                .DecompressData()
                .ToList();

            // On an empty batch nothing is saved and the sequence numbers stay as they were.
            if (!localizations.Any()) return false;

            // Save runs before the sequence number moves, so if it throws, the held sequence
            // number is not advanced past unsaved items.
            Save(
                localizations,
                ref progress,
                totalNumberOfItemsToDownload);

            sequenceNumbers = new List<SequenceNumberData>
            {
                new SequenceNumberData
                {
                    // Example: a batch with sequence numbers 7, 12 and 9 leaves a single entry of
                    // 12 for the next CallWebService.
                    SequenceNumber = localizations
                        .Max(x => x.SequenceNumber)
                }
            };

            return true;
        }

        private void Save(
            List<ContractChangePriorityLocalization> localizations,
            ref int progress,
            int totalNumberOfItemsToDownload)
        {
            var processProxy = Proxy
                .Current
                .Factory
                .CreateProxy<IContractChangePriorityProcess>();

            // totalTransactionCount is the batch size handed to every BeginTransaction;
            // transactionCounter counts the items handled so far and goes to CommitTransaction.
            var totalTransactionCount = localizations.Count;
            var transactionCounter = 0;

            try
            {
                // Ascending sequence order means a later change to the same entity code and
                // language is applied after an earlier one.
                foreach (var localization in localizations.OrderBy(x => x.SequenceNumber))
                {
                    transactionCounter++;
                    BeginTransaction(totalTransactionCount);

                    // Deleted items are removed by entity code and three-letter language code; all
                    // others are added or updated with their description.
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

                        // Tracking data is recorded with the item's sequence number only on the
                        // add or update path.
                        UpdateDataTrackingData(
                            localization.SequenceNumber,
                            null);
                    }

                    CommitTransaction(transactionCounter);
                    // progress is a ref parameter, so the caller sees it rise by one per item;
                    // starting at 40 with three items, it ends at 43.
                    progress += 1;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception e)
            {
                // On any failure the error is logged, the open transaction is rolled back, and the
                // exception is rethrown to the caller with its stack trace intact.
                ServiceLocator
                    .Current
                    .GetInstance<Castle.Core.Logging.ILogger>()
                    .Error("Error while saving contract change priority localization download data", e);

                RollbackTransaction();
                throw;
            }
        }
    }
}
