/*
 * Runs the device download of EvnovikDeviceDownloadProcess with sequence numbers chosen by the
 * caller rather than by the base. The constructor stores the list and forwards the remaining
 * settings with a true flag, and GetSequenceNumber returns it.
 */
namespace DSMSync.Processes.iBaseSearch
{
    using System.Collections.Generic;

    using DSMSync.Processes.Data;
    using DSMSync.Processes.Data.Translations;

    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

    public class IBaseSearchDeviceDownloadProcess : EvnovikDeviceDownloadProcess
    {
        private IList<EvnovikSequenceNumberData> sequenceNumbers;

        public IBaseSearchDeviceDownloadProcess(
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
        /// Depends on CustomerDownload, not on DeviceDownload as the configuration downloads here
        /// do.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
                                                                          {
                                                                              ProcessTypes.CustomerDownload
                                                                          };

        /// <summary>
        /// Returns the list reference stored at construction, without copying it.
        /// </summary>
        public override IList<EvnovikSequenceNumberData> GetSequenceNumber()
        {
            return this.sequenceNumbers;
        }
    }
}
