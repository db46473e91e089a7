/*
 * Downloads service sub status change reasons from the in-field automation service in batches and
 * applies each one to the local store. CallWebService requests a batch using the sequence number
 * in the first entry of the list. ProcessReceivedData decompresses the reply, passes the items to
 * Save, and then replaces that list with one entry holding the highest sequence number received.
 * Save applies the items one at a time in ascending sequence order, each inside its own
 * BeginTransaction and CommitTransaction pair, and reports progress after every item.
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
    internal class ServiceSubStatusChangeReasonDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ServiceSubStatusChangeReason>>>
    {
        #region "Constructors"
        public ServiceSubStatusChangeReasonDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize)
        {
        }
        #endregion

        #region Properties
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ServiceSubStatusChangeReasonDownload; }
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
        /// A new one-item list is built on every read, naming the contract type localization
        /// download as this process's only dependency.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>() { ProcessTypes.ContractTypeLocalizationDownload }; }
        }

        protected override SyncProcess SyncProcessType
        {
            get { return SyncProcess.ServiceSubStatusChangeReason; }
        }

        protected override bool VerifyCountOnStart
        {
            get { return false; }
        }
        #endregion

        # region Methods


        /// <summary>
        /// Only the first entry's sequence number is sent, together with the requested batch size;
        /// ProcessReceivedData leaves exactly one entry after each non-empty batch.
        /// </summary>
        protected override CompressedMessage<IEnumerable<ServiceSubStatusChangeReason>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            return service.GetServiceSubStatusChangeReasons(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ServiceSubStatusChangeReason>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // ToList decompresses the items once, so the emptiness check, Save and Max all work on
            // the same list.
            var serviceSubStatusReasons = serviceResponse.DecompressData().ToList();
            // An empty batch returns false and leaves both sequenceNumbers and progress as they
            // were.
            if (!serviceSubStatusReasons.Any())
            {
                return false;
            }
            Save(serviceSubStatusReasons, ref progress, totalNumberOfItemsToDownload);
            // This runs only after Save returns, so if Save throws, sequenceNumbers keeps its old
            // value. For example, a batch with sequence numbers 7, 3 and 9 leaves one entry
            // holding 9.
            sequenceNumbers = new List<SequenceNumberData>() { new SequenceNumberData() { SequenceNumber = serviceSubStatusReasons.Max(x => x.SequenceNumber) } };

            return true;
        }

        private void Save(List<ServiceSubStatusChangeReason> serviceSubStatusReasons, ref int progress, int totalNumberOfItemsToDownload)
        {
            var process = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceSubStatusChangeReasonProcess>();

            int totalItemsToRead = serviceSubStatusReasons.Count;
            int currentReadItem = 0;

            try
            {
                // Items are applied in the order of their sequence numbers, so the 7, 3, 9 batch
                // is applied as 3, 7, 9; OrderBy is stable, so equal numbers keep the order they
                // were received in.
                foreach (var serviceSubStatusChangeReason in serviceSubStatusReasons.OrderBy(x => x.SequenceNumber))
                {
                    currentReadItem++;

                    // Each item opens a transaction with the batch total and commits with its
                    // 1-based position, so the second of three items calls BeginTransaction(3) and
                    // then CommitTransaction(2).
                    BeginTransaction(totalItemsToRead);

                    if (serviceSubStatusChangeReason.Deleted)
                    {
                        process.Call(m => m.DeleteFromSync(serviceSubStatusChangeReason.Code));
                    }
                    else
                    {
                        process.Call(m => m.AddUpdateFromSync(serviceSubStatusChangeReason.Code));

                        // Only added or updated reasons record their sequence number in the
                        // tracking data; deletions skip this step.
                        UpdateDataTrackingData(serviceSubStatusChangeReason.SequenceNumber, null);
                    }

                    CommitTransaction(currentReadItem);

                    // progress is passed by ref, so each increment reaches the caller: entering
                    // with 40 and saving three items reports 41, 42 and 43 against the total.
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception e)
            {
                // The error is logged, the open transaction is rolled back and the exception is
                // rethrown; increments already made to progress for earlier items remain in the
                // caller's variable.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving service sub status change reasons", e);
                RollbackTransaction();
                throw;
            }


        }

        #endregion
    }
}
