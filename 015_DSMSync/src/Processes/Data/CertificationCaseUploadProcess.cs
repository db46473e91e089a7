/*
 * Uploads locally changed certification cases to a remote service in fixed-size batches. Start
 * fetches the changed cases once through a process proxy and slices them with GetBatch using a
 * running skip offset. For each batch it converts the cases to service entities, sends them
 * through Send, which reports cumulative progress, then clears the changed flag for that batch's
 * ids. A lost connection stops the loop and ends with an error; any exception is reported and
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMServiceDocuments;
using DSMUtilities;
using static DSMUtilities.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using DSMSync.Processes.Data.Translations;

namespace DSMSync.Processes.Data
{
    public class CertificationCaseUploadProcess : DataProcessBase
    {
        public CertificationCaseUploadProcess() : base(ServiceLifeStyle.Recreate)
        {
        }

        public override string MessageKey
        {
            get { return $"{TranslationDictionary.GetText("SYNC_CERTIFICATION_CASE")} {TranslationDictionary.GetText("SYNC_UPLOAD")}"; }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.CertificationCaseUpload; }
        }

        public override void Start(int count)
        {
            // A count of zero completes at once, before any service client is created or cases are
            // queried.
            if (count == 0)
            {
                OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_CERTIFICATION_CASE")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD")}", false);
                return;
            }

            var service = InitializeServiceClient<ICertificationCaseService>();
            try
            {
                var processProxy = Proxy.Current.Factory.CreateProxy<ICertificationCaseProcess>();
                var certiCases = processProxy.Call(x => x.GetChangedCertificationCases()).ToList();

                var currentUploaded = 0;
                var skip = 0;
                // Example: if BatchUploadSize were 100 and there were 250 cases, the batches would
                // hold 100, 100 and 50 cases, and the next empty batch ends the loop.
                var itemsToSend = GetBatch(certiCases, BatchUploadSize, skip);
                while (itemsToSend.Any())
                {
                    // Checked before each batch, so a loss mid-run leaves earlier batches uploaded
                    // with their flags reset and later ones still marked changed.
                    if (ServiceAccess.ConnectionLost)
                    {
                        break;
                    }


                    skip += itemsToSend.Count;
                    currentUploaded = Send(currentUploaded, certiCases.Count,
                        itemsToSend
                            .Select(x => x.ToServiceEntity()).ToList(), service);

                    // Runs only after Send returns without throwing, so a failed upload keeps that
                    // batch flagged. It reads ids from the original items because the converted
                    // list was cleared inside Send.
                    processProxy.Call(x => x.ResetDataHasChangedFlag(itemsToSend.Select(certificationCase => certificationCase.EntityId.Id)));

                    itemsToSend = GetBatch(certiCases, BatchUploadSize, skip);
                }



                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(
                        $"{certiCases.Count.ToString()} {TranslationDictionary.GetText("SYNC_CERTIFICATION_CASE")}(s) {TranslationDictionary.GetText("SYNC_UPLOADED")}", false);
                }
            }
            catch (Exception e)
            {
                OnError(
                    $"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_UPLOADING")} {TranslationDictionary.GetText("SYNC_CERTIFICATION_CASE")}s",
                    e, true);
                // Rethrown after reporting so the caller still sees the failure.
                throw;
            }
        }

        private List<ICertificationCase> GetBatch(List<ICertificationCase> certificationCases, int take, int skip)
        {
            return certificationCases.Skip(skip).Take(take).ToList();
        }

        private int Send(int current, int totalCount, List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.CertificationCase> certiCaseToSend,
            ICertificationCaseService service)
        {
            service.UploadCertificationCase(ConfigurationData.UserName, certiCaseToSend);

            // Adds this batch to the running total; for example, 100 already sent plus a batch of
            // 50 gives 150.
            current += certiCaseToSend.Count;
            OnProgress(current, totalCount,
                $"{TranslationDictionary.GetText("SYNC_UPLOADED")} {current}/{totalCount} {TranslationDictionary.GetText("SYNC_CERTIFICATION_CASE")}(s)");
            // Empties the caller's temporary converted list once it has been uploaded and counted.
            certiCaseToSend.Clear();

            return current;
        }
    }
}
