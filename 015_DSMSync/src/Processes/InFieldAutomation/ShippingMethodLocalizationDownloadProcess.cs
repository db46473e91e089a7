/*
 * Downloads shipping method localizations for the user's default service provider in batches and
 * applies each one through the shipping method business process. Each localization is keyed by
 * entity code and three-letter language code. CallWebService sends the sequence number from the
 * first list entry, the batch size and the provider. ProcessReceivedData decompresses the reply,
 * saves it, and leaves the list holding only the highest sequence number received. Save walks
 * items in ascending sequence order, committing each in its own transaction and raising progress
 * after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using BELDAVIK.EVNOVIK;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using Microsoft.Practices.ServiceLocation;

namespace DSMSync.Processes.InFieldAutomation
{
    internal class ShippingMethodLocalizationDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ShippingMethodLocalization>>>
    {
        #region Constructors

        public ShippingMethodLocalizationDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize)
        {
        }
        #endregion
        #region Properties
        
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ShippingMethodLocalizationDownload; }
        }

        protected override SyncProcess SyncProcessType
        {
            get { return SyncProcess.ShippingMethodLocalization; }
        }

        protected override bool VerifyCountOnStart
        {
            get { return false; }
        }

        protected override bool CollectSequenceNumberForMultipleTerritories
        {
            get { return false; }
        }

        protected override bool ManageUpdatedDatabaseFlag
        {
            get { return false; }
        }

        /// <summary>
        /// The shipping method download is the only dependency listed, so localizations rely on
        /// that process's methods.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>() { ProcessTypes.ShippingMethodDownload }; }
        }
        #endregion
        #region Methods

        protected override CompressedMessage<IEnumerable<ShippingMethodLocalization>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Only the first sequence entry is used, and the user's default service provider is
            // read afresh for each request.
            return service.GetShippingMethodLocalizations(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload, DSMUtilities.Utilities.GetUserInformation().DefaultServiceProvider);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ShippingMethodLocalization>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // A single materialised list feeds the emptiness test, Save and the Max calculation.
            var localizations = serviceResponse.DecompressData().ToList();
            if (!localizations.Any())
            {
                // An empty reply returns false with no save, no progress change and the old
                // sequence list kept.
                return false;
            }
            Save(localizations, ref progress, totalNumberOfItemsToDownload);
            // Assigned only after Save succeeds, so an exception leaves the previous sequence
            // number. For example, localizations numbered 21, 20 and 23 become a single entry of
            // 23.
            sequenceNumbers = new List<SequenceNumberData>() { new SequenceNumberData() { SequenceNumber = localizations.Max(x => x.SequenceNumber) } };

            return true;
        }

        private void Save(List<ShippingMethodLocalization> localizations, ref int progress, int totalNumberOfItemsToDownload)
        {
            var process = DSMUtilities.Proxy.Current.Factory.CreateProxy<IShippingMethodProcess>();

            int totalItemsToRead = localizations.Count;
            int currentReadItem = 0;

            try
            {
                // Items are applied lowest sequence first, so 21, 20, 23 is written as 20, 21, 23.
                foreach (var local in localizations.OrderBy(x => x.SequenceNumber))
                {
                    currentReadItem++;

                    // The transaction call receives the batch count, and the later commit receives
                    // this item's 1-based index; the first of three items commits with 1.
                    BeginTransaction(totalItemsToRead);

                    if (local.Deleted)
                    {
                        process.Call(m => m.DeleteLocalizationFromSync(local.LocalizedEntityCode, local.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        // Add and update both pass the description along with the entity and
                        // language codes; deletion passes only the two codes.
                        process.Call(m => m.AddUpdateLocalizationFromSync(local.LocalizedEntityCode, local.Description, local.ThreeLetterLanguageCode));

                        // Tracking data is updated only for localizations that were added or
                        // updated, not for deletions.
                        UpdateDataTrackingData(local.SequenceNumber, null);
                    }

                    CommitTransaction(currentReadItem);

                    progress++;
                    // Each save advances the caller's progress by one; entering at 5 with three
                    // items reports 6, 7 and 8.
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception e)
            {
                // The error is logged, then the open transaction is rolled back before rethrowing,
                // and progress increments for items already saved are kept.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving shipping method localizations", e);
                RollbackTransaction();
                throw;
            }
        }

        #endregion
    }
}
