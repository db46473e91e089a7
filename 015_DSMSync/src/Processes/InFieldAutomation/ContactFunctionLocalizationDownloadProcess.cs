/*
 * Downloads localized contact function descriptions from the in-field automation service in
 * batches and writes them locally through the contact function process proxy. The overrides plug
 * into NegotiableDataDownloadProcess. CallWebService requests a batch from the current sequence
 * number. ProcessReceivedData decompresses that batch, saves each item in sequence order, and sets
 * the sequence number list to the batch maximum for the following request. Each localization is
 * addressed by its LocalizedEntityCode together with its three-letter language code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMSync.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using DSMUtilities;
using Microsoft.Practices.ServiceLocation;

namespace DSMSync.Processes.InFieldAutomation
{
    class ContactFunctionLocalizationDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ContactFunctionLocalization>>>
    {
        public ContactFunctionLocalizationDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, DSMApplication.Service.Utilities.ServiceLifeStyle.Reuse)
        { }
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ContactFunctionLocalizationDownload; }
        }
        protected override SyncProcess SyncProcessType
        {
            get
            {
                return SyncProcess.ContactFunctionLocalization;
            }
        }
        protected override bool VerifyCountOnStart { get { return false; } }
        protected override bool CollectSequenceNumberForMultipleTerritories
        {
            get
            {
                return false;
            }
        }
        protected override bool ManageUpdatedDatabaseFlag
        {
            get { return false; }
        }
        /// <summary>
        /// Declares ContactFunctionDownload as the single prerequisite process type; a new list is
        /// built on each read.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>() { ProcessTypes.ContactFunctionDownload };
            }
        }


        protected override CompressedMessage<IEnumerable<ContactFunctionLocalization>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Only the first entry of the sequence number list is used, paired with the requested
            // batch size.
            return service.GetContactFunctionsLocalizations(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ContactFunctionLocalization>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            var localizations = serviceResponse.DecompressData().ToList();

            // An empty batch returns false with nothing saved and the sequence number list
            // unchanged.
            if (!localizations.Any())
            {
                return false;
            }

            Save(localizations, ref progress, totalNumberOfItemsToDownload);

            // The next request starts from the highest sequence number seen; for a batch numbered
            // 12, 15 and 14 it uses 15.
            sequenceNumbers = new List<SequenceNumberData>()
                {
                    new SequenceNumberData()
                          {
                              SequenceNumber = localizations.Max(x => x.SequenceNumber)
                          }
                };
            return true;
        }

        private void Save(List<ContactFunctionLocalization> localizations, ref int progress, int totalNumberOfItemsToDownload)
        {
            // The proxy targets IContactFunctionProcess; both the delete and the add/update
            // localization calls go through it.
            var proxyContractCoverageProcess = Proxy.Current.Factory.CreateProxy<IContactFunctionProcess>();

            int total = localizations.Count;
            int saveTransactionCounter = 0;
            try
            {
                // Sorting by sequence number applies the items, and their tracking updates, in
                // ascending order regardless of the order the service returned.
                foreach (var local in localizations.OrderBy(x => x.SequenceNumber))
                {
                    saveTransactionCounter++;
                    BeginTransaction(total);
                    if (local.Deleted)
                    {
                        // A deletion is identified by entity code and language only; the
                        // description is sent only when adding or updating.
                        proxyContractCoverageProcess.Call(x => x.DeleteLocalizationFromSync(local.LocalizedEntityCode, local.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        proxyContractCoverageProcess.Call(x => x.AddUpdateLocalizationFromSync(local.LocalizedEntityCode, local.Description, local.ThreeLetterLanguageCode));
                        // Only non-deleted items record their sequence number through
                        // UpdateDataTrackingData.
                        UpdateDataTrackingData(local.SequenceNumber);
                    }

                    // The running one-based item count goes to CommitTransaction, while
                    // BeginTransaction received the batch size.
                    CommitTransaction(saveTransactionCounter);
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, the current transaction is rolled back, and the exception
                // propagates to the caller.
                ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>().Error("Error while saving contact function localization download data", ex);
                RollbackTransaction();
                throw;
            }
        }
    }
}
