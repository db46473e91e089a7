/*
 * Downloads contract coverage localizations from the in-field automation service in batches and
 * stores them locally. Start reads the sequence number saved by the last run and calls Get
 * repeatedly. Each Get call fetches one batch after that number, saves it, moves the number
 * forward and reports progress. SaveContractCoverageLocalization writes a batch's items and the
 * tracking record in one transaction, so rows and checkpoint commit or roll back together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using DSMUtilities;

namespace DSMSync.Processes.InFieldAutomation
{
    internal class ContractCoverageLocalizationDownloadProcess : DataProcessBase
    {
        public ContractCoverageLocalizationDownloadProcess()
            : base(ServiceLifeStyle.NoCache)
        {
        }

        #region DataProcessBase Overrides

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGELOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ContractCoverageLocalizationDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            // Names contract coverage download as this process's dependency; a new list is built
            // on every read.
            get { return new List<ProcessTypes> { ProcessTypes.ContractCoverageDownload }; }
        }

        public override void Start(int count)
        {
            // Cleared first so a zero-count run reports no database change; set to true only once
            // there is something to fetch.
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGELOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGELOCALIZATION") + "(s)");

            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();
            try
            {
                // Resume point is the sequence number stored by the previous run.
                var lastSequence = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("ContractCoverageLocalization", null)).FirstOrDefault(); //using this method because this is the convention the others use (for possibly rewriting the Down/Up header later)
                var previous = 0;
                // Seeded with 1 so the loop body runs at least once.
                var result = 1;
                // With no tracking record yet this is 0, so a first run asks the service for
                // everything.
                var lastSequenceNumber = lastSequence == null ? 0 : lastSequence.SequenceNumber;
                // A full batch means more may remain, and a short or empty one ends the loop. With
                // a batch size of 100 and 250 pending, passes return 100, 100 and 50, leaving
                // previous at 250. A negative count skips the loop and completes with 0.
                while (result > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    result = Get(previous, count, ref lastSequenceNumber, service);
                    previous += result;
                    if (result < BatchDownloadSize)
                        break;
                }

                // Checked after the loop because a lost connection also ends it; batches already
                // committed stay saved and the next run resumes after them.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
                }
                else
                {
                    OnCompleted(previous + " " + TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGELOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"));
                }
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGELOCALIZATION"), ex);
                // Rethrown after reporting so the caller still sees the failure; the failing batch
                // was already rolled back by the save method.
                throw;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fetches up to BatchDownloadSize items after sequenceNumber, saves them, sets
        /// sequenceNumber to the batch's highest value for the next request, and returns the item
        /// count (0 when none came back).
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            IList<ContractCoverageLocalization> data = service.GetContractCoverageLocalizations(sequenceNumber, BatchDownloadSize);
            if (data.Any())
            {
                SaveContractCoverageLocalization(data);
                sequenceNumber = (int)data.Max(x => x.SequenceNumber);
                current += data.Count;
                // current is the running total including this batch, so progress reads 200/250
                // after the second of the example batches.
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_CONTRACTCOVERAGELOCALIZATION") + "(s)");
            }
            return data.Count;
        }

        private void SaveContractCoverageLocalization(IEnumerable<ContractCoverageLocalization> contractCoverageLocalizations)
        {
            IProxy<ITransactionProcess> transProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IContractCoverageProcess> contractCoverageLocalizationProcess = Proxy.Current.Factory.CreateProxy<IContractCoverageProcess>();
            IProxy<IDataUpdateTrackingProcess> dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                int lastSequenceNumber = 0;

                transProcess.Call(x => x.BeginTransaction());

                foreach (var contractCoverage in contractCoverageLocalizations)
                {
                    // Passed as a tuple of language code, description and coverage code, in that
                    // order.
                    var cLocalization = new Tuple<string, string, string>(contractCoverage.ThreeLetterLanguageCode, contractCoverage.Description, contractCoverage.ContractCoverageCode);
                    contractCoverageLocalizationProcess.Call(x => x.AddUpdateContractCoverageLocalizationDownload(cLocalization));
                    // Ends holding the sequence number of the last item in iteration order, which
                    // becomes the stored checkpoint.
                    lastSequenceNumber = (int)contractCoverage.SequenceNumber;
                }

                //First try to get tracking from database, there should only be one if its initialized.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ContractCoverageLocalization", null)).FirstOrDefault();

                //If it doesnt exist, create it.
                if (lastSequenceUpdate == null)
                    lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                // DataType is set every time so a freshly initialized record matches the lookup by
                // type on the next run.
                lastSequenceUpdate.DataType = "ContractCoverageLocalization";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumber;

                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate));

                transProcess.Call(x => x.Commit());
            }
            catch
            {
                transProcess.Call(x => x.Rollback());
                throw;
            }
        }

        #endregion
    }
}
