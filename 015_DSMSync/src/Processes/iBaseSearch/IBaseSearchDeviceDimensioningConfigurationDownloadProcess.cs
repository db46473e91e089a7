/*
 * Runs the dimensioning configuration download of
 * EvnovikDeviceDimensioningConfigurationDownloadProcess over a sequence number list the caller
 * supplies. The constructor saves the list and passes the batch, negotiation, transaction,
 * technician and division settings, plus a true flag, to the base; GetSequenceNumber returns the
 * saved list.
 */
namespace DSMSync.Processes.iBaseSearch
{
    using System.Collections.Generic;

    using DSMSync.Processes.Data;
    using DSMSync.Processes.Data.Translations;

    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

    public class IBaseSearchDeviceDimensioningConfigurationDownloadProcess
        : EvnovikDeviceDimensioningConfigurationDownloadProcess
    {
        private IList<EvnovikSequenceNumberData> sequenceNumbers;

        public IBaseSearchDeviceDimensioningConfigurationDownloadProcess(
            IList<EvnovikSequenceNumberData> sequenceNumbers,
            int startBatchSize,
            int maxNegotiationAttempts,
            int saveItemInLocalDbTransactionSize,
            string technicianNumber,
            bool shouldFilterDivisions)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, technicianNumber, shouldFilterDivisions, true)
        {
            this.sequenceNumbers = sequenceNumbers;
        }

        /// <summary>
        /// Depends on DeviceDownload alone.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
                                                                          {
                                                                              ProcessTypes.DeviceDownload
                                                                          };

        /// <summary>
        /// Gives back the constructor's list unchanged and uncopied, null included.
        /// </summary>
        public override IList<EvnovikSequenceNumberData> GetSequenceNumber()
        {
            return this.sequenceNumbers;
        }
    }
}
