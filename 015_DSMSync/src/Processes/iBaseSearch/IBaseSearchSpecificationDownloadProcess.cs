/*
 * Specializes the specification download to use a fixed list of sequence numbers supplied by the
 * caller, passing the remaining settings through to the base with its final flag set to true.
 * DeviceDownload is its only declared dependency.
 */
using DSMSync.Processes.Data;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using System.Collections.Generic;

namespace DSMSync.Processes.iBaseSearch
{
    public class IBaseSearchSpecificationDownloadProcess : EvnovikSpecificationDownloadProcess
    {
        private IList<EvnovikSequenceNumberData> sequenceNumbers;

        public IBaseSearchSpecificationDownloadProcess(IList<EvnovikSequenceNumberData> sequenceNumbers, int startBatchSize,
            int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize, string technicianNumber,
            bool shouldFilterDivisions)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize,
            technicianNumber, shouldFilterDivisions, true)
        {
            this.sequenceNumbers = sequenceNumbers;
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>
                {
                    ProcessTypes.DeviceDownload
                };
            }
        }

        public override IList<EvnovikSequenceNumberData> GetSequenceNumber()
        {
            // Returns the list given to the constructor as it is, with no copy or null check.
            return sequenceNumbers;
        }
    }
}
