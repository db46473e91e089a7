/*
 * Runs the customer download of EvnovikCustomerDownloadProcess with sequence numbers handed in by
 * the caller instead of ones the base would produce. The constructor stores that list and passes
 * the other settings to the base, along with a true flag and ServiceLifeStyle.Recreate;
 * GetSequenceNumber then returns the stored list.
 */
namespace DSMSync.Processes.iBaseSearch
{
    using System.Collections.Generic;

    using DSMSync.Processes.Data;
    using DSMSync.Processes.Data.Translations;

    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

    public class IBaseSearchCustomerDownloadProcess : EvnovikCustomerDownloadProcess
    {
        private IList<EvnovikSequenceNumberData> sequenceNumbers;

        public IBaseSearchCustomerDownloadProcess(
            IList<EvnovikSequenceNumberData> sequenceNumbers,
            int startBatchSize,
            int maxNegotiationAttempts,
            int saveItemInLocalDbTransactionSize,
            string technicianNumber,
            bool shouldFilterDivisions)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, technicianNumber, shouldFilterDivisions, true, DSMApplication.Service.Utilities.ServiceLifeStyle.Recreate)
        {
            this.sequenceNumbers = sequenceNumbers;
        }

        /// <summary>
        /// Always true in this subclass, whatever the settings passed in.
        /// </summary>
        protected override bool UpdateDataTrackingTimeStamp
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns a new empty list, so no process types are declared as dependencies.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> { };

        /// <summary>
        /// Returns the same list reference the constructor received, not a copy, so later changes
        /// the caller makes to it are visible here.
        /// </summary>
        public override IList<EvnovikSequenceNumberData> GetSequenceNumber()
        {
            return this.sequenceNumbers;
        }
    }
}
