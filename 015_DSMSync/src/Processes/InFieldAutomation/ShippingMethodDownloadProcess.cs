/*
 * Downloads shipping methods for the user's default service provider in batches and mirrors each
 * addition, update or deletion into the local store. CallWebService sends the first list entry's
 * sequence number, the batch size and the provider. ProcessReceivedData decompresses the reply,
 * saves it, and replaces the sequence list with the batch's highest sequence number. Save
 * processes items in ascending sequence order, one transaction per item, and reports progress
 * after each.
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
    internal class ShippingMethodDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ShippingMethod>>>
    {
        #region "Constructors"
        public ShippingMethodDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize)
        {
        }
        #endregion

        #region Properties
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ShippingMethodDownload; }
        }

        protected override SyncProcess SyncProcessType
        {
            get { return SyncProcess.ShippingMethod; }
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
        /// The list names only the ship-to type localization download as a dependency, and a fresh
        /// list is returned on each read.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>() { ProcessTypes.ShipToTypeLocalizationDownload }; }
        }
        #endregion
        #region Methods

        protected override CompressedMessage<IEnumerable<ShippingMethod>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // The provider comes from the current user information on every call, so each batch is
            // requested for that user's default service provider.
            return service.GetShippingMethods(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload, DSMUtilities.Utilities.GetUserInformation().DefaultServiceProvider);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ShippingMethod>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // Decompressed once into a list so the emptiness check, Save and Max see the same
            // items.
            var types = serviceResponse.DecompressData().ToList();
            // With no items, false is returned and neither the sequence list nor progress changes.
            if (!types.Any())
            {
                return false;
            }
            Save(types, ref progress, totalNumberOfItemsToDownload);
            // Set only after Save finishes without throwing. For example, methods numbered 4, 8
            // and 6 leave a single entry of 8.
            sequenceNumbers = new List<SequenceNumberData>() { new SequenceNumberData() { SequenceNumber = types.Max(x => x.SequenceNumber) } };

            return true;
        }

        private void Save(List<ShippingMethod> types, ref int progress, int totalNumberOfItemsToDownload)
        {
            var process = DSMUtilities.Proxy.Current.Factory.CreateProxy<IShippingMethodProcess>();

            int totalItemsToRead = types.Count;
            int currentReadItem = 0;

            try
            {
                // Sorting by sequence number makes 4, 8, 6 apply as 4, 6, 8; equal numbers keep
                // their received order because OrderBy is stable.
                foreach (var type in types.OrderBy(x => x.SequenceNumber))
                {
                    currentReadItem++;

                    // Each item gets its own Begin and Commit pair, passing the batch total and
                    // then the item's 1-based position.
                    BeginTransaction(totalItemsToRead);

                    if (type.Deleted)
                    {
                        process.Call(m => m.DeleteFromSync(type.Code));
                    }
                    else
                    {
                        process.Call(m => m.AddUpdateFromSync(type.Code));

                        // Deleted methods do not touch the tracking data; only added or updated
                        // ones record their sequence number.
                        UpdateDataTrackingData(type.SequenceNumber, null);
                    }

                    CommitTransaction(currentReadItem);

                    progress++;
                    // progress is shared with the caller through ref, so starting at 0 with three
                    // items raises 1, 2 and 3.
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving shipping methods", e);
                // Rollback follows the log entry, and the rethrow lets the caller see the failure
                // with progress already advanced for items saved before it.
                RollbackTransaction();
                throw;
            }


        }

        #endregion
    }
}
