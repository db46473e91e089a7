/*
 * Downloads month records in batches from the in-field automation service and stores them through
 * the month process proxy, passing only each month's code. CallWebService requests items from the
 * held sequence number, and ProcessReceivedData decompresses the reply, saves each item in
 * sequence order, then keeps the batch's highest sequence number for the next call. An empty batch
 * returns false without saving or moving the sequence number. The process depends on the contact
 * function localization download.
 */
namespace DSMSync.Processes.InFieldAutomation
{
    using DSMApplication.Service.Utilities;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using Microsoft.Practices.ServiceLocation;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    /// <summary>
    /// Batches arrive as a CompressedMessage of Month items and must be decompressed before use.
    /// </summary>
    internal class MonthDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<Month>>>
    {
        /// <summary>
        /// Forwards the three batch settings to the base along with the NoCache service lifestyle.
        /// </summary>
        public MonthDownloadProcess(
            int startBatchSize,
            int maxNegotiationAttempts,
            int saveItemInLocalDbTransactionSize) :
                base(
                    startBatchSize,
                    maxNegotiationAttempts,
                    saveItemInLocalDbTransactionSize,
                    ServiceLifeStyle.NoCache)
        { }

        public override ProcessTypes ProcessType => ProcessTypes.MonthDownload;

        protected override bool CollectSequenceNumberForMultipleTerritories => false;

        protected override bool ManageUpdatedDatabaseFlag => false;

        /// <summary>
        /// The contact function localization download is named as the single dependency.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
        {
            ProcessTypes.ContactFunctionLocalizationDownload
        };

        protected override SyncProcess SyncProcessType => SyncProcess.Month;

        protected override bool VerifyCountOnStart => false;

        /// <summary>
        /// Only the first sequence number entry is used; ProcessReceivedData keeps the list at one
        /// entry after every non-empty batch.
        /// </summary>
        protected override CompressedMessage<IEnumerable<Month>> CallWebService(
            IInFieldAutomationService service,
            IList<SequenceNumberData> sequenceNumbers,
            int batchSizeToDownload) => service
                .GetMonths(
                    sequenceNumbers.FirstOrDefault().SequenceNumber,
                    batchSizeToDownload);

        protected override bool ProcessReceivedData(
            CompressedMessage<IEnumerable<Month>> serviceResponse,
            ref IList<SequenceNumberData> sequenceNumbers,
            ref int progress,
            int totalNumberOfItemsToDownload)
        {
            // ToList fixes the decompressed months in one list that the check, the save and Max
            // all reuse.
            var contactFuncs = serviceResponse
                .DecompressData()
                .ToList();

            // No months means false is returned, with nothing saved and the sequence number
            // unchanged.
            if (!contactFuncs.Any()) return false;

            Save(
                contactFuncs,
                ref progress,
                totalNumberOfItemsToDownload);

            sequenceNumbers = new List<SequenceNumberData>
                {
                    new SequenceNumberData
                    {
                        // The highest sequence number becomes the next starting point; months
                        // numbered 20, 18 and 22 leave 22.
                        SequenceNumber = contactFuncs
                            .Max(x => x.SequenceNumber)
                    }
                };

            return true;
        }

        private void Save(
            List<Month> contactFuncs,
            ref int progress,
            int totalNumberOfItemsToDownload)
        {
            var processProxy = Proxy
                .Current
                .Factory
                .CreateProxy<IMonthProcess>();

            // The batch size goes to every BeginTransaction, and the count of handled items goes
            // to CommitTransaction.
            var totalTransactionCount = contactFuncs.Count;
            var transactionCounter = 0;

            try
            {
                // Months are applied in ascending sequence number order, whatever order the
                // service returned them in.
                foreach (var cft in contactFuncs.OrderBy(x => x.SequenceNumber))
                {
                    transactionCounter++;
                    BeginTransaction(totalTransactionCount);

                    // Only the month code is passed, both to delete and to add or update.
                    if (cft.Deleted)
                    {
                        processProxy
                            .Call(x => x
                               .DeleteFromSync(cft.Code));
                    }
                    else
                    {
                        processProxy
                            .Call(x => x
                                .AddUpdateFromSync(cft.Code));

                        // Tracking data is updated only when a month is added or updated, not when
                        // it is deleted.
                        UpdateDataTrackingData(
                            cft.SequenceNumber,
                            null);
                    }

                    CommitTransaction(transactionCounter);
                    // Progress rises by one per month through the ref parameter, and each step is
                    // reported against the total.
                    progress += 1;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception e)
            {
                // A failure is logged, the transaction is rolled back, and the exception is
                // rethrown as is.
                ServiceLocator
                    .Current
                    .GetInstance<Castle.Core.Logging.ILogger>()
                    .Error("Error while saving months", e);

                RollbackTransaction();
                throw;
            }
        }
    }
}
