/*
 * Downloads certification cases for the configured user name in batches, starting from the
 * sequence number kept in a local tracking record of type CertificationCase. Start calls Get
 * repeatedly until a batch comes back short or empty or the connection is lost. Get fetches one
 * batch and reports progress, and SaveEquipment writes that batch inside one local transaction,
 * storing each case or queueing it for deletion, then saves the last sequence number seen. The
 * sequence number travels by ref through Get and SaveEquipment, so each next request starts where
 * the saved batch ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data
{
    public class CertificationCaseDownloadProcess : DataProcessBase
    {
        #region Methods
        /// <summary>
        /// Returns 0 when no tracking record exists yet, so a first download asks from sequence 0.
        /// </summary>
        private static int GetSequenceNumberData()
        {
            var proc = Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>();
            var trackingData = proc.Call(x => x.GetByTypeAndServiceTool("CertificationCase", null)).FirstOrDefault();
            return trackingData?.SequenceNumber ?? 0;
        }
        #endregion

        #region Public Properties
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_CERTIFICATION_CASE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.CertificationCaseDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes> { ProcessTypes.CertificationCaseUpload };
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// count is the number of cases expected; zero ends at once with a "none available" message
        /// and makes no server call.
        /// </summary>
        public override void Start(int count)
        {
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_CERTIFICATION_CASE") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING")
                + " " + count + " "
                + TranslationDictionary.GetText("SYNC_CERTIFICATION_CASE") + "(s)");
            var progress = 0;
            // Starting at 1 lets the loop make its first request.
            var currentCount = 1;
            var downloadSize = BatchDownloadSize;
            var service = InitializeServiceClient<VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.ICertificationCaseService>();
            // while there is stuff and we don't have connection problems ... keep doing.
            try
            {
                var technicianNumber = DSMUtilities.Utilities.ConfigurationData.UserName;
                var sequenceNumber = GetSequenceNumberData();
                // A batch smaller than downloadSize is taken as the last one. E.g. 250 cases with
                // a batch size of 100 give 100, 100 and 50, stopping after the third call at
                // progress 250; with exactly 200 a third call returns 0 and the loop ends on
                // currentCount.
                while (currentCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    currentCount = Get(progress, count, downloadSize, ref sequenceNumber, technicianNumber, service);
                    progress += currentCount;
                    if (currentCount < downloadSize)
                        break;
                }
                // A lost connection reports an error and returns without the completion message,
                // even when earlier batches were already saved.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    return;
                }

                OnCompleted(
                    progress + " " + TranslationDictionary.GetText("SYNC_CERTIFICATION_CASE") 
                    + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception ex)
            {
                // The error is reported and then rethrown, so the caller also receives the
                // exception.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_CERTIFICATION_CASE") + "s", ex, true);
                throw;
            }
        }

        #endregion

        #region Private Methods

        private void AddToDeleteQueue(CertificationCase certificationCase)
        {
            DeleteDataProcess.DataToBeDeleted.Add(
                new DeleteData
                {
                    EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType.CertificationCase,
                    ServerId = certificationCase.ServerId.Value
                });
        }

        /// <summary>
        /// progress is a copy here and only builds the progress message; Start adds the returned
        /// count to its own total.
        /// </summary>
        private int Get(int progress, int totalCount, int batchSize, ref int sequenceNumber, string technicianNumber, VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.ICertificationCaseService service)
        {
            var certi = service.GetBatchCertificationCaseData(technicianNumber, sequenceNumber, batchSize);
            if (!certi.Any())
                return certi.Count();
            // SaveEquipment advances sequenceNumber by ref, so Start's next call asks from the
            // last saved case.
            SaveEquipment(certi, ref sequenceNumber);
            progress += certi.Count();
            OnProgress(progress, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + progress + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_CERTIFICATION_CASE") + "(s)");
            return certi.Count();
        }

        private void SaveEquipment(IEnumerable<CertificationCase> certiCaseses, ref int sequenceNumber)
        {
            var proc = Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITransactionProcess>();
            var certiProc = Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICertificationCaseProcess>();
            var dtProc = Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>();
            try
            {
                // All writes of a batch and its tracking update share one transaction; any failure
                // rolls them back and rethrows.
                proc.Call(x => x.BeginTransaction());
                foreach (var cac in certiCaseses)
                {
                    // Deleted cases are not removed here but added by server id to the shared
                    // DeleteDataProcess list.
                    if (cac.IsDeleted)
                    {
                        AddToDeleteQueue(cac);
                    }
                    else
                    {
                        var certiCase = new VALTEMEX.Client.BELDAVIK.Business.Entities.CertificationCase
                        {
                            CaseNumber = cac.CaseNumber,
                            IsDefault = cac.IsDefault,
                            ServerId = cac.ServerId
                        };

                        certiProc.Call(x => x.AddUpdateCertificationCase(certiCase));
                    }

                    // Set for every case, deleted or not, so the value kept is that of the last
                    // case in the batch's order, not necessarily the highest.
                    sequenceNumber = (int)cac.SequenceNumber.Value;
                }

                // Reuses the existing tracking record, or initialises a new one on the first
                // download.
                var lastSequenceUpdate = dtProc.Call(x => x.GetByTypeAndServiceTool("CertificationCase", null)).FirstOrDefault()
                    ?? dtProc.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "CertificationCase";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;

                dtProc.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));
                proc.Call(x => x.Commit());
            }
            catch
            {
                proc.Call(x => x.Rollback());
                throw;
            }
        }
        #endregion
        
        public CertificationCaseDownloadProcess() : base(ServiceLifeStyle.Reuse)
        {
        }
    }
}
