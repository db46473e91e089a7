using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using DSMApplication.Service.Utilities;

using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync
{
    /// <summary>
    /// Defines base class for sync processes that upload data to server based on group by assigned location number, but
    /// have the ability to control batch size and then process batch one by one
    /// </summary>
    /// <typeparam name="TServiceContractType">Data sending service</typeparam>
    /// <typeparam name="TEnumerableContractsType">Enumerable collection of <typeparamref name="TContractTypeToSend"/> type</typeparam>
    /// <typeparam name="TContractTypeToSend">Type of data batch entities that service contract accepts</typeparam>
    public abstract class NegotiableDataUploadProcess<TServiceContractType, TEnumerableContractsType, TContractTypeToSend> : NegotiableDataSizeProcess<TServiceContractType>
        where TServiceContractType : IServiceContractBase
        where TEnumerableContractsType : IEnumerable<TContractTypeToSend>
    {
        #region Constructors

        protected NegotiableDataUploadProcess(int startBatchSize, int maxNegotiationAttempts, ServiceLifeStyle serviceLifeStyle = ServiceLifeStyle.Reuse)
            : base(startBatchSize, maxNegotiationAttempts, serviceLifeStyle)
        {
        }

        #endregion Constructors

        #region Properties

        protected override string AvailableItemsTranslationKey
        {
            get { return "SYNC_AVAILABLEFORUPLOAD"; }
        }

        protected override string PerformedOperationTranslationKey
        {
            get { return "SYNC_UPLOADED"; }
        }

        protected override string PerformingOperationTranslationKey
        {
            get { return "SYNC_UPLOADING"; }
        }

        protected override string ProcessTypeTranslationKey
        {
            get { return "SYNC_UPLOAD"; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Starts sync process
        /// </summary>
        /// <param name="count">Number of elements to process</param>
        public override void Start(int count)
        {
            // An empty upload is rejected only when the subclass asks for it; otherwise the count
            // argument is not used and the data is fetched anyway.
            if (VerifyCountOnStart && count == 0)
            {
                RaiseNoDataToProcess();
                return;
            }

            var service = GetService();

            try
            {
                // The enumerable is counted several times here and again in
                // ProcessWebServiceRequest; if it is lazy, each count reruns the query and could
                // see different data.
                var enumerableEntitiesToSend = GetDataToSend();
                RaiseOnStart(enumerableEntitiesToSend.Count());

                ProcessWebServiceRequest(
                    batchToSend => { CallWebService(service, batchToSend); },
                    enumerableEntitiesToSend);

                if (ServiceAccess.ConnectionLost)
                {
                    RaiseOnConnectionLost();
                }
                else
                {
                    // Items are marked processed only when the connection survived the whole loop;
                    // a lost connection leaves everything unmarked so it is uploaded again next
                    // time.
                    MarkSentItemsAsProcessed();
                    RaiseOnComplete(enumerableEntitiesToSend.Count());
                }
            }
            catch (Exception exception)
            {
                RaiseOnError(exception);
                // The error event fires before rethrowing, so callers receive both the event and
                // the exception.
                throw;
            }
        }

        protected abstract void CallWebService(TServiceContractType service, IEnumerable<TContractTypeToSend> batchToSend);

        protected abstract TEnumerableContractsType GetDataToSend();

        protected abstract void MarkSentItemsAsProcessed();

        /// <summary>
        /// Determine the batch size and return enumerable list of elements from <paramref name="elementsToSend"/> based on <paramref name="numberOfAlreadySentItems"/>
        /// and batch size
        /// </summary>
        /// <param name="lastAttemptSucceeded">Defines wether last attempt succeeded or not</param>
        /// <param name="elementsToSend">Elements to send</param>
        /// <param name="numberOfAlreadySentItems">Number of elements already sent and that should be skipped</param>
        /// <param name="timeoutsOccured">Number of times operation has timedout</param>
        /// <param name="previousOperationDuration">Represents total duration of last operation</param>
        private IList<TContractTypeToSend> GetBatchToSend(
            bool lastAttemptSucceeded,
            TEnumerableContractsType elementsToSend,
            int numberOfAlreadySentItems,
            int timeoutsOccured,
            TimeSpan previousOperationDuration)
        {
            // The upload loop passes a non-null success flag, so after ResetBatchSize the first
            // call only uses the start size because BatchSize is already non-zero and the previous
            // duration is zero; any later zero duration would hit the division in
            // DetermineBatchSize.
            var batchSize = DetermineBatchSize(lastAttemptSucceeded, MaxNegotiationAttempts - timeoutsOccured, timeoutsOccured, previousOperationDuration);
            return elementsToSend
                .Skip(numberOfAlreadySentItems)
                .Take(batchSize)
                .ToList();
        }

        /// <summary>
        /// Invokes <paramref name="webServiceOperation"/> by splitting <paramref name="elementsToSend"/> into batches of <see cref="BatchSize"/> size
        /// </summary>
        /// <param name="webServiceOperation">Operation that invokes web service method</param>
        /// <param name="elementsToSend">List of elements to split by batches and send it to server by invoking <paramref name="webServiceOperation"/></param>
        private void ProcessWebServiceRequest(
            Action<IEnumerable<TContractTypeToSend>> webServiceOperation,
            TEnumerableContractsType elementsToSend)
        {
            ResetBatchSize();

            var failedOperationsInRow = 0;
            var sentItems = 0;
            var totalEntitiesToSend = elementsToSend.Count();
            TimeSpan lastOperationDuration = new TimeSpan();

            var stopwatch = new Stopwatch();

            // The initial call passes true with a zero duration. This does not divide by zero
            // because ResetBatchSize has set BatchSize to the start size, which takes the first
            // branch.
            var batchToSend = GetBatchToSend(true, elementsToSend, 0, failedOperationsInRow, lastOperationDuration);
            while (batchToSend.Any())
            {
                // Checked before each batch, so a lost connection ends the loop quietly and Start
                // reports it instead of throwing.
                if (ServiceAccess.ConnectionLost)
                {
                    break;
                }

                bool lastAttemptSucceeded;
                try
                {
                    stopwatch.Restart();
                    webServiceOperation(batchToSend);
                    stopwatch.Stop();
                    lastOperationDuration = stopwatch.Elapsed;

                    // Only successful batches advance the skip offset, so a timed-out batch is
                    // retried from the same position with a smaller size.
                    sentItems += batchToSend.Count;
                    RaiseOnProgress(sentItems, totalEntitiesToSend);

                    lastAttemptSucceeded = true;
                    failedOperationsInRow = 0;
                }
                catch (TimeoutException exception)
                {
                    lastAttemptSucceeded = false;
                    failedOperationsInRow++;
                    if (Logger.IsWarnEnabled)
                    {
                        Logger.Warn($"Data send operation has timedout #{failedOperationsInRow} time for a batch size {BatchSize}; {MaxNegotiationAttempts - failedOperationsInRow} negotiation attempt(s) left", exception);
                    }

                    // Allows MaxNegotiationAttempts retries in a row; the timeout after the last
                    // retry is rethrown. Any exception other than a timeout ends the loop at once.
                    if (failedOperationsInRow > MaxNegotiationAttempts)
                    {
                        throw;
                    }
                }

                // A timeout leaves lastOperationDuration at the previous success's value, but the
                // failure branch of DetermineBatchSize does not read it.
                batchToSend = GetBatchToSend(lastAttemptSucceeded, elementsToSend, sentItems, failedOperationsInRow, lastOperationDuration);
            }
        }

        #endregion Methods
    }
}
