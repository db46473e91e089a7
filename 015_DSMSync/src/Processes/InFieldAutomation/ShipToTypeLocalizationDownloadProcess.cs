/*
 * Downloads ship-to type localizations from the in-field automation service in batches and writes
 * them through the local ship-to type process. Each round, CallWebService sends the first stored
 * sequence number and the batch size. ProcessReceivedData then decompresses the reply and saves
 * every localization in ascending sequence order, one transaction step per item. It then keeps
 * only the batch's highest sequence number for the next request. Deleted entries remove the text
 * for one entity and language; others add or update it and are recorded in data tracking.
 */
namespace DSMSync.Processes.InFieldAutomation
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Castle.Core.Logging;
    using DSMApplication.Service.Utilities;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using Microsoft.Practices.ServiceLocation;

    #endregion

    /// <summary>
    /// Declares ShipToTypeDownload as its one dependency and turns off the start count check,
    /// multi-territory sequence collection and updated-database flag handling.
    /// </summary>
    internal class ShipToTypeLocalizationDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ShipToTypeLocalization>>>
    {
        /// <summary>
        /// The sizes are passed through unchanged, with ServiceLifeStyle.NoCache chosen for the
        /// service.
        /// </summary>
        public ShipToTypeLocalizationDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, ServiceLifeStyle.NoCache)
        {
        }

        public override ProcessTypes ProcessType
        {
            get
            {
                return ProcessTypes.ShipToTypeLocalizationDownload;
            }
        }

        protected override SyncProcess SyncProcessType
        {
            get
            {
                return SyncProcess.ShipToTypeLocalization;
            }
        }

        protected override bool VerifyCountOnStart
        {
            get
            {
                return false;
            }
        }

        protected override bool CollectSequenceNumberForMultipleTerritories
        {
            get
            {
                return false;
            }
        }

        protected override bool ManageUpdatedDatabaseFlag
        {
            get
            {
                return false;
            }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // A new one-item list is built on each read, naming the ship-to type download as
                // the process this one depends on.
                return new List<ProcessTypes> { ProcessTypes.ShipToTypeDownload };
            }
        }

        #region Overrides of NegotiableDataDownloadProcess<IInFieldAutomationService,CompressedMessage<IEnumerable<ShipToTypeLocalization>>>

        /// <summary>
        /// Calls the web service.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="sequenceNumbers">The sequence numbers.</param>
        /// <param name="batchSizeToDownload">The batch size to download.</param>
        /// <returns></returns>
        protected override CompressedMessage<IEnumerable<ShipToTypeLocalization>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Only the first entry's sequence number is sent; after any saved batch the list holds
            // a single entry, the previous maximum.
            return service.GetShipToTypesLocalizations(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
        }

        /// <summary>
        /// Processes the received data.
        /// </summary>
        /// <param name="serviceResponse">The service response.</param>
        /// <param name="sequenceNumbers">The sequence numbers.</param>
        /// <returns></returns>
        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ShipToTypeLocalization>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // Decompressed into one list so the emptiness check, the save loop and the maximum all
            // use the same items.
            var localizations = serviceResponse.DecompressData().ToList();

            // With nothing received, false is returned before any save and sequenceNumbers is left
            // untouched.
            if (!localizations.Any())
            {
                return false;
            }

            Save(localizations, ref progress, totalNumberOfItemsToDownload);

            // The maximum covers deleted entries as well: a batch with sequence numbers 40, 42 and
            // 41 makes the next request start from 42.
            sequenceNumbers = new List<SequenceNumberData>
              {
                  new SequenceNumberData { SequenceNumber = localizations.Max(x => x.SequenceNumber) }
              };

            return true;
        }

        private void Save(List<ShipToTypeLocalization> localizations, ref int progress, int totalNumberOfItemsToDownload)
        {
            var proxyShipToType = DSMUtilities.Proxy.Current.Factory.CreateProxy<IShipToTypeProcess>();
            var itemsToSaveCount = localizations.Count;
            var itemsCounter = 0;
            try
            {
                // Ordered by sequence number so data tracking is written lowest first.
                foreach (var local in localizations.OrderBy(x => x.SequenceNumber))
                {
                    itemsCounter++;
                    // The transaction is opened with the batch count for each item and committed
                    // with the item's 1-based position.
                    BeginTransaction(itemsToSaveCount);

                    // A localization is keyed by its entity code plus its three-letter language
                    // code; deletes use only that key and skip data tracking.
                    if (local.Deleted)
                    {
                        proxyShipToType.Call(x => x.DeleteLocalizationFromSync(local.LocalizedEntityCode, local.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        // Add or update also carries the description, and only this path records
                        // the sequence number in data tracking.
                        proxyShipToType.Call(x => x.AddUpdateLocalizationFromSync(local.LocalizedEntityCode, local.Description, local.ThreeLetterLanguageCode));
                        UpdateDataTrackingData(local.SequenceNumber);
                    }

                    CommitTransaction(itemsCounter);

                    // progress is a ref value, so it counts items across every batch of the run.
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception err)
            {
                // On any error, it logs, rolls back the current transaction and rethrows, so the
                // caller still sees the failure.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving ship to type localizations", err);
                RollbackTransaction();
                throw;
            }
        }
        #endregion
    }
}
