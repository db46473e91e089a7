using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;

using DSMUtilities;

using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

using System;

namespace DSMSync
{
    /// <summary>
    /// Defines base class for sync processes that download/upload data from server based on group by assigned location number, but
    /// have the ability to control batch size and then process batch one by one
    /// </summary>
    /// <typeparam name="TServiceContractType">Type of data that service call returns</typeparam>
    public abstract class NegotiableDataSizeProcess<TServiceContractType> : Processes.Data.DataProcessBase
        where TServiceContractType : IServiceContractBase
    {
        #region Fields

        protected readonly int MaxNegotiationAttempts;

        protected readonly int StartBatchSize;

        #endregion Fields

        #region Constructors

        protected NegotiableDataSizeProcess(
            int startBatchSize,
            int maxNegotiationAttempts,
            ServiceLifeStyle serviceLifeStyle = ServiceLifeStyle.Reuse)
            : base(serviceLifeStyle)
        {
            StartBatchSize = startBatchSize;
            MaxNegotiationAttempts = maxNegotiationAttempts;
        }

        #endregion Constructors

        #region Properties

        public int BatchSize { get; private set; }

        public override string MessageKey
        {
            get
            {
                return $"{TranslationDictionary.GetText(ProcessNameTranslationKey)} {TranslationDictionary.GetText(ProcessTypeTranslationKey)}";
            }
        }

        protected abstract string AvailableItemsTranslationKey { get; }

        /// <summary>
        /// RaiseOnProgress reports only when the running count is an exact multiple of this value,
        /// so counts that step past a multiple produce no report for that batch.
        /// </summary>
        protected virtual int UiProgressUpdateStep
        {
            get { return 10; }
        }

        protected abstract string PerformedOperationTranslationKey { get; }

        protected abstract string PerformingOperationTranslationKey { get; }

        protected virtual double ServiceExecutionTimePercentageThreshold
        {
            get { return 0.10d; }
        }

        private string ProcessNameTranslationKey
        {
            get { return $"SYNC_{SyncProcessType.ToString().ToUpperInvariant()}"; }
        }

        protected abstract string ProcessTypeTranslationKey { get; }

        protected abstract SyncProcess SyncProcessType { get; }

        protected abstract bool VerifyCountOnStart { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Determines the new batch size depending on <paramref name="lastAttemptSucceeded"/>, <paramref name="attemptsLeft"/>, <paramref name="failedAttempts"/>
        /// and <paramref name="previousProcessedProcessedTimeSpan"/> values
        /// </summary>
        /// <param name="lastAttemptSucceeded">Defines wether last attempt succeeded or not</param>
        /// <param name="attemptsLeft">Defines the number of negotiation attempts remaining</param>
        /// <param name="failedAttempts">Defines the total number of failed attempts</param>
        /// <param name="previousProcessedProcessedTimeSpan">Defines how long previous operation took</param>
        /// <returns>New batch size</returns>
        protected int DetermineBatchSize(bool? lastAttemptSucceeded, int attemptsLeft, int failedAttempts, TimeSpan previousProcessedProcessedTimeSpan)
        {
            // if this is first negotiation iteration we should use whatever we have as initial batch size
            if (BatchSize == 0 || !lastAttemptSucceeded.HasValue)
            {
                // BatchSize of zero means no negotiation has happened since construction, so a
                // null result or an unset size both fall back to the configured start size.
                BatchSize = StartBatchSize;
            }
            else
            {
                // take a look at previous attempt results and see whether we succeeded or not
                if (lastAttemptSucceeded.Value)
                {
                    var maxExecutionTimeInMilliseconds = DSMUtilities.Utilities.ConfigurationData.ServiceBindingTimeout.TotalMilliseconds;
                    var previousOperationExecutionTime = previousProcessedProcessedTimeSpan.TotalMilliseconds;
                    // Example: with a 60000 ms binding timeout and the default 0.10 threshold, the
                    // tolerated band is 6000 ms, so calls taking 54000 to 66000 ms keep the
                    // current size.
                    var optimalExecutionTimeInterval = maxExecutionTimeInMilliseconds * ServiceExecutionTimePercentageThreshold;

                    // if operation is executing in a 10% +/- range of optimal (used service execution timeout), we leave it like that; if it's performing faster
                    // or slower than this interval, we should tweak the batch size
                    if (Math.Abs(maxExecutionTimeInMilliseconds - previousOperationExecutionTime) <= optimalExecutionTimeInterval)
                    {
                        // The band is measured around the full timeout, not around half of it, so
                        // a call inside the band returns the size unchanged even though the
                        // recalculation below aims for about half the timeout.
                        return BatchSize;
                    }

                    // perform new calculation, assuming we should obtain optimal batch size
                    var newExecutionBatchSize = Math.Ceiling(BatchSize * maxExecutionTimeInMilliseconds / previousOperationExecutionTime / 2.0);

                    // make sure we are not overloading UI with progress notifications
                    BatchSize = newExecutionBatchSize > 50000 ? 50000 : (int)newExecutionBatchSize;
                }
                else
                {
                    // attemptsLeft is the configured maximum minus consecutive timeouts, so it
                    // reaches 1 or less on the final permitted retry. Example: 2000 becomes
                    // ceil(100.0) = 100; a size of 1 stays 1 and never drops to zero.
                    if (attemptsLeft <= 1)
                    {
                        // last attempt - reduce batch to 5 %
                        BatchSize = (int)Math.Ceiling(BatchSize * 0.05);
                    }
                    else
                    {
                        // we divide current batch size by 2 if there were no timeouts yet; otherwise divide by number of timeouts
                        var newExecutionBatchSize = (int)Math.Ceiling(BatchSize / 2.0 / (failedAttempts == 0 ? 1 : failedAttempts));

                        // make sure we are not overloading UI with progress notifications
                        BatchSize = newExecutionBatchSize > 50000 ? 50000 : newExecutionBatchSize;
                    }
                }
            }

            return BatchSize;
        }

        /// <summary>
        /// Gets service configured using custom timeouts
        /// </summary>
        protected virtual TServiceContractType GetService()
        {
            return InitializeServiceClient<TServiceContractType>();
        }

        /// <summary>
        /// Raises process <see cref="Completed"/> event with message that there was no entities to download
        /// </summary>
        protected void RaiseNoDataToProcess()
        {
            OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText(ProcessNameTranslationKey)}s {TranslationDictionary.GetText(AvailableItemsTranslationKey)}", false);
        }

        /// <summary>
        /// Raises process <see cref="Completed"/> event with message that defines how many entities was downloaded
        /// </summary>
        protected void RaiseOnComplete(int processedElements)
        {
            OnCompleted($"{processedElements} {TranslationDictionary.GetText(ProcessNameTranslationKey)}(s) {TranslationDictionary.GetText(PerformedOperationTranslationKey)}", true);
        }

        /// <summary>
        /// Raises process <see cref="Error"/> event with message that indicates that connection was lost during entity download
        /// </summary>
        protected void RaiseOnConnectionLost()
        {
            OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
        }

        /// <summary>
        /// Raises process <see cref="Error"/> event with message that contains the original <paramref name="exception"/>
        /// </summary>
        /// <param name="exception">Exception that occured during entity download</param>
        protected void RaiseOnError(Exception exception)
        {
            OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText(PerformingOperationTranslationKey)} {TranslationDictionary.GetText(ProcessNameTranslationKey)}s", exception, true);
        }

        /// <summary>
        /// Raises process <see cref="Progress"/> event with message that defines how many entities processed
        /// when processing <paramref name="progress"/> out of <paramref name="totalNumberOfElementsToProcess"/> total entities
        /// </summary>
        protected void RaiseOnProgress(int progress, int totalNumberOfElementsToProcess)
        {
            // A step of zero makes this modulo throw DivideByZeroException.
            if (progress % UiProgressUpdateStep == 0)
            {
                OnProgress(progress, totalNumberOfElementsToProcess, $"{TranslationDictionary.GetText(PerformedOperationTranslationKey)} {progress}/{totalNumberOfElementsToProcess} {TranslationDictionary.GetText(ProcessNameTranslationKey)}(s)");
            }
        }

        /// <summary>
        /// Raises process <see cref="Started"/> event with message that contains how many entities are about to be processed
        /// </summary>
        protected void RaiseOnStart(int? numberOfItemsToProcess)
        {
            OnStarted(CreateOnStartMessage(numberOfItemsToProcess));
        }

        protected string CreateOnStartMessage(int? numberOfItemsToProcess)
        {
            return $"{TranslationDictionary.GetText(PerformingOperationTranslationKey)} {(numberOfItemsToProcess.HasValue ? numberOfItemsToProcess + " " : string.Empty)}{TranslationDictionary.GetText(ProcessNameTranslationKey)} (s)";
        }

        /// <summary>
        /// Called at the start of each run so a size negotiated in a previous run on the same
        /// instance is not carried over.
        /// </summary>
        protected void ResetBatchSize()
        {
            BatchSize = StartBatchSize;
        }

        #endregion Methods
    }
}
