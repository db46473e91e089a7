/*
 * Downloads gender records from the in-field automation service in batches and applies them
 * locally through the gender process proxy. Within NegotiableDataDownloadProcess, CallWebService
 * asks for a batch from the current sequence number. ProcessReceivedData decompresses that batch,
 * saves each item in its own begin/commit pair, and sets the sequence number list to the batch
 * maximum for the next request. Deleted items are removed by code; the others are added or updated
 * by code and recorded in the tracking data.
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
    class GenderDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<Gender>>>
    {
        public GenderDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, DSMApplication.Service.Utilities.ServiceLifeStyle.Reuse)
        { }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.GenderDownload; }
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
            get { return false; }
        }
        /// <summary>
        /// Declares ContactFunctionLocalizationDownload as the single prerequisite process type.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>() { ProcessTypes.ContactFunctionLocalizationDownload };
            }
        }

        protected override SyncProcess SyncProcessType
        {
            get
            {
                return SyncProcess.Gender;
            }
        }

        protected override bool VerifyCountOnStart { get { return false; } }

        protected override CompressedMessage<IEnumerable<Gender>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Only the first entry of the sequence number list is sent, together with the batch
            // size.
            return service.GetGenders(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<Gender>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            var localizations = serviceResponse.DecompressData().ToList();

            // An empty batch returns false, with nothing saved and the sequence number list
            // unchanged.
            if (!localizations.Any())
            {
                return false;
            }

            Save(localizations, ref progress, totalNumberOfItemsToDownload);

            // The list becomes one entry holding the batch maximum; for items numbered 3, 8 and 6
            // the next request uses 8.
            sequenceNumbers = new List<SequenceNumberData>()
                {
                    new SequenceNumberData()
                          {
                              SequenceNumber = localizations.Max(x => x.SequenceNumber)
                          }
                };
            return true;
        }
        private void Save(List<Gender> contactFuncs, ref int progress, int totalNumberOfItemsToDownload)
        {
            // The proxy targets IGenderProcess, and each item is passed to it by code alone.
            var proxyContactFunctionProcess = Proxy.Current.Factory.CreateProxy<IGenderProcess>();

            int total = contactFuncs.Count;
            int saveTransactionCounter = 0;
            try
            {
                // Items are applied in ascending sequence order, so the tracking updates also run
                // from lower to higher numbers.
                foreach (var type in contactFuncs.OrderBy(x => x.SequenceNumber))
                {
                    saveTransactionCounter++;
                    // BeginTransaction gets the batch size, and CommitTransaction gets the item's
                    // one-based position: 1, 2 and 3 for a three-item batch.
                    BeginTransaction(total);
                    if (type.Deleted)
                    {
                        proxyContactFunctionProcess.Call(x => x.DeleteFromSync(type.Code));
                    }
                    else
                    {
                        proxyContactFunctionProcess.Call(x => x.AddUpdateFromSync(
                            type.Code)
                            );
                        // Only added or updated items record their sequence number; deletions skip
                        // UpdateDataTrackingData.
                        UpdateDataTrackingData(type.SequenceNumber);
                    }

                    CommitTransaction(saveTransactionCounter);
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged, the open transaction is rolled back, and the exception is
                // rethrown.
                ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>().Error("Error while saving gender download data", ex);
                RollbackTransaction();
                throw;
            }
        }
    }
}
