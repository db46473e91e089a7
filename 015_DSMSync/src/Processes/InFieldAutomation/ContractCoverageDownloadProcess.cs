/*
 * Downloads contract coverage records from the in-field automation service and stores them
 * locally. It resumes from the sequence number kept in the data update tracking row of type
 * "ContractCoverage". Start reads that number, then calls Get repeatedly; each call fetches one
 * batch of up to BatchDownloadSize items, saves it through SaveContractCoverage and advances the
 * sequence number to the batch maximum. SaveContractCoverage writes the records and the new
 * tracking value inside one transaction, so the next run begins where this one ended. Progress and
 * outcome are reported through OnStarted, OnProgress, OnCompleted and OnError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMSync.Processes.Data;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.InFieldAutomation
{
    class ContractCoverageDownloadProcess : DataProcessBase
    {
        public ContractCoverageDownloadProcess()
            : base(DSMApplication.Service.Utilities.ServiceLifeStyle.Reuse)
        { }

        public override string MessageKey
        {
            get
            {
                return TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGELOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");
            }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ContractCoverageDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>(); }
        }

        /// <summary>
        /// A zero count completes at once with UpdatedDatabase left false and no service call; any
        /// other count sets UpdatedDatabase to true before downloading.
        /// </summary>
        public override void Start(int count)
        {
            UpdatedDatabase = false;
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGE") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGE") + "(s)");

            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();
            try
            {
                var proxyDataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
                // Without a tracking row the download starts from sequence number 0.
                var lastSequenceUpdate = proxyDataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ContractCoverage", null)).FirstOrDefault();

                // currentSequence counts downloaded items rather than sequence numbers and
                // supplies the total in the completion message.
                int currentSequence = 0;
                int sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;
                // Starting at 1 lets the first loop test pass; afterwards it holds the size of the
                // most recent batch, and zero ends the loop.
                int itemCount = 1;
                while (itemCount > 0 && count > 0 && !DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
                {
                    itemCount = Get(currentSequence, count, ref sequenceNumber, service);
                    currentSequence += itemCount;
                    // A batch smaller than BatchDownloadSize ends the loop; with a batch size of
                    // 100 and 250 items, batches of 100, 100 and 50 are fetched and the loop stops
                    // after the third.
                    if (itemCount < BatchDownloadSize)
                    {
                        break;
                    }
                }

                // A lost connection is reported as an error even when earlier batches were saved;
                // those batches were already committed by SaveContractCoverage.
                if (DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(currentSequence + " " + TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGE") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                // Errors are reported through OnError and then rethrown.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGE"), ex, true);
                throw;
            }
        }

        /// <summary>
        /// Returns the batch size. An empty batch leaves sequenceNumber unchanged. Because current
        /// is passed by value, Start adds the returned count to its own total.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var contractCoverages = service.GetContractCoverages(sequenceNumber, BatchDownloadSize);

            if (contractCoverages.Any())
            {
                SaveContractCoverage(contractCoverages);
                // The next request uses the highest sequence number in this batch.
                sequenceNumber = (int)contractCoverages.Max(x => x.SequenceNumber);
                current += contractCoverages.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGE") + "(s)");
            }

            return contractCoverages.Count;
        }


        private void SaveContractCoverage(IEnumerable<ContractCoverage> contractCoverages)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var contractCoverageProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IContractCoverageProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                var sequenceUpdate = 0;
                // Every record in the batch and the tracking update share this one transaction;
                // any exception rolls it back and is rethrown.
                transactionProcess.Call(x => x.BeginTransaction());

                foreach (var contract in contractCoverages)
                {
                    contractCoverageProcess.Call(x => x.AddUpdateContractCoverageDownload(new Tuple<string>(
                            contract.Code
                            )));
                    // After the loop this holds the sequence number of the last item enumerated,
                    // which equals the maximum used by Get when the batch is in ascending order.
                    sequenceUpdate = (int)contract.SequenceNumber;
                }

                // Reuses the existing tracking row or initializes a new one, then sets its type
                // and sequence number before saving.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ContractCoverage", null)).FirstOrDefault()
                                            ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "ContractCoverage";
                lastSequenceUpdate.SequenceNumber = sequenceUpdate;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
