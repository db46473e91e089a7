/*
 * Downloads localized descriptions of service sub status change reasons in batches and writes them
 * through the reason business process, keyed by entity code and three-letter language code.
 * CallWebService sends the sequence number in the first list entry along with the batch size.
 * ProcessReceivedData decompresses the reply, saves it, and narrows the list to a single entry
 * with the highest sequence number in the batch. Save walks the batch in ascending sequence order,
 * wrapping each item in its own transaction and raising progress after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using BELDAVIK.EVNOVIK;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using Microsoft.Practices.ServiceLocation;

namespace DSMSync.Processes.InFieldAutomation
{
    internal class ServiceSubStatusChangeReasonLocalizationDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ServiceSubStatusChangeReasonLocalization>>>
    {
        #region Constructors

        public ServiceSubStatusChangeReasonLocalizationDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize)
        {
        }
        #endregion
        #region Properties
        
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ServiceSubStatusChangeReasonLocalizationDownload; }
        }

        protected override SyncProcess SyncProcessType
        {
            get { return SyncProcess.ServiceSubStatusChangeReasonLocalization; }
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
        /// The only dependency is the reason download itself, so the localization rows are tied to
        /// reasons that process handles.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>() { ProcessTypes.ServiceSubStatusChangeReasonDownload }; }
        }
        #endregion
        #region Methods

        protected override CompressedMessage<IEnumerable<ServiceSubStatusChangeReasonLocalization>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Only the first list entry is read; any later entries are ignored by this call.
            return service.GetServiceSubStatusChangeReasonLocalizations(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ServiceSubStatusChangeReasonLocalization>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // Materialising once lets the emptiness test, Save and Max share a single decompressed
            // list.
            var localizations = serviceResponse.DecompressData().ToList();
            if (!localizations.Any())
            {
                // False is returned for an empty batch without saving anything or changing the
                // sequence list.
                return false;
            }
            Save(localizations, ref progress, totalNumberOfItemsToDownload);
            // This is reached only when Save completes, so a failed save leaves the previous
            // sequence number in place. For example, localizations numbered 12, 15 and 14 produce
            // a single entry of 15.
            sequenceNumbers = new List<SequenceNumberData>() { new SequenceNumberData() { SequenceNumber = localizations.Max(x => x.SequenceNumber) } };

            return true;
        }

        private void Save(List<ServiceSubStatusChangeReasonLocalization> localizations, ref int progress, int totalNumberOfItemsToDownload)
        {
            // The same business process interface used for the reasons also handles their
            // localizations.
            var process = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceSubStatusChangeReasonProcess>();

            int totalItemsToRead = localizations.Count;
            int currentReadItem = 0;

            try
            {
                // Ascending order applies changes in the order they were numbered; 12, 15, 14 is
                // written as 12, 14, 15.
                foreach (var local in localizations.OrderBy(x => x.SequenceNumber))
                {
                    currentReadItem++;

                    // The batch count goes to BeginTransaction and the item's 1-based index goes
                    // to CommitTransaction, so the third of three items commits with 3.
                    BeginTransaction(totalItemsToRead);

                    if (local.Deleted)
                    {
                        // A deletion is identified only by entity code and language code; no
                        // description is needed.
                        process.Call(m => m.DeleteLocalizationFromSync(local.LocalizedEntityCode, local.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        process.Call(m => m.AddUpdateLocalizationFromSync(local.LocalizedEntityCode, local.Description, local.ThreeLetterLanguageCode));

                        // Only non-deleted localizations update the tracking data with their
                        // sequence number.
                        UpdateDataTrackingData(local.SequenceNumber, null);
                    }

                    CommitTransaction(currentReadItem);

                    progress++;
                    // Because progress is a ref parameter, the caller sees each step; starting at
                    // 10 with three items reports 11, 12 and 13.
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception e)
            {
                // Rolls back the current transaction and rethrows after logging, so the failure
                // reaches the caller while earlier progress increments stay applied.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving service sub status change reason localizations", e);
                RollbackTransaction();
                throw;
            }
        }

        #endregion
    }
}
