/*
 * Downloads service hierarchy localization records from the server in batches ordered by sequence
 * number and writes them to the local store. A tracking row keeps the last stored sequence number,
 * so the next run resumes after it. Start reads that number and then calls Get repeatedly. Each
 * Get call fetches and decompresses one batch, passes it to SaveServiceHierarchyLocalizations and
 * advances the sequence number. Each batch is saved in its own transaction together with its
 * tracking update, so a failed batch is rolled back without moving the resume point. Progress,
 * completion and errors are reported through OnStarted, OnProgress, OnCompleted and OnError with
 * translated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSMApplication.Service.Utilities;
using static DSMUtilities.Proxy;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using BELDAVIK.WPF.Core.Common;

namespace DSMSync.Processes.Data
{
    internal class ServiceHierarchyLocalizationDownloadProcess : DataProcessBase
    {
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_SERVICEHIERARCHYLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ServiceHierarchyLocalizationDownload; }
        }

        /// <summary>
        /// The process types this download depends on; a new list is built on every read.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>
                {
                    ProcessTypes.LanguageDownload,
					ProcessTypes.ServiceHierarchyDownload,
					ProcessTypes.AccountingIndicatorDownload,
                    ProcessTypes.AccountingIndicatorLocalizationDownload,
                    ProcessTypes.BreakFixCauseDownload,
                    ProcessTypes.BreakFixComponentDownload,
                    ProcessTypes.CountryDownload,
					ProcessTypes.ServiceBundleDownload,
					ProcessTypes.ServiceBundleLocalizationDownload,
					ProcessTypes.ServiceSubTypeDownload,
					ProcessTypes.ServiceSubTypeLocalizationDownload,
					ProcessTypes.ServiceSubStatusDownload,
					ProcessTypes.ServiceSubStatusLocalizationDownload,
					ProcessTypes.SparePartDownload,
					ProcessTypes.SparePartLocalizationDownload,
					ProcessTypes.StateProvinceDownload,
					ProcessTypes.AssignmentAttachmentTypeDownload,
                    ProcessTypes.AssignmentAttachmentTypeLocalizationDownload,
                    ProcessTypes.CustomerSignatureReasonDownload,
                    ProcessTypes.CustomerSignatureReasonLocalizationDownload,
                    ProcessTypes.LegalVerificationActionDownload,
                    ProcessTypes.LegalVerificationActionLocalizationDownload,
                    ProcessTypes.LegalVerificationActionOptionDownload,
                    ProcessTypes.LegalVerificationActionOptionLocalizationDownload,
                    ProcessTypes.ContactFunctionDownload,
                    ProcessTypes.GenderDownload,
                    ProcessTypes.LanguageDownload,

                    ProcessTypes.ContactFunctionLocalizationDownload,
                    ProcessTypes.GenderLocalizationDownload,
                    ProcessTypes.ContractTypeLocalizationDownload,
                    ProcessTypes.SalesOrgDownload,
                    ProcessTypes.ServiceSubStatusChangeReasonLocalizationDownload
			}; }
        }

        public override void Start(int count)
        {
            UpdatedDatabase = false;
            // A count of zero finishes at once, without creating a service client, and leaves
            // UpdatedDatabase false.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_SERVICEHIERARCHYLOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
            }
            else
            {
                // Set before any record is fetched, so it stays true even if the loop then
                // downloads nothing or fails.
                UpdatedDatabase = true;
                OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_SERVICEHIERARCHYLOCALIZATION") + "(s)");
                var service = InitializeServiceClient<IServiceHierarchyService>();

                try
                {
                    var dataUpdateTrackingProcess = Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
                    // Uses the same type key and null service tool that
                    // SaveServiceHierarchyLocalizations writes; with no row yet, the download
                    // starts from sequence 0.
                    var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ServiceHierarchyLocalization", null)).FirstOrDefault();

                    var current = 0;
                    // Seeded with 1 only so that the loop condition passes on the first pass.
                    var nextCount = 1;
                    var sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;

                    while (nextCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                    {
                        // Get receives current by value, so the running total is kept here from
                        // the count it returns.
                        nextCount = Get(current, count, ref sequenceNumber, service);
                        current += nextCount;
                        // A batch shorter than BatchDownloadSize is taken as the last one. For
                        // example, with BatchDownloadSize 50 Get asks for up to 10000 records; if
                        // 10000 come back and then 30, the loop runs twice and current ends at
                        // 10030.
                        if (nextCount < BatchDownloadSize)
                            break;
                    }
                    // Batches saved before the connection was lost stay committed, but the run is
                    // still reported as an error.
                    if (ServiceAccess.ConnectionLost)
                        OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    else
                        OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_SERVICEHIERARCHYLOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
                catch (Exception ex)
                {
                    OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SERVICEHIERARCHYLOCALIZATION") + "s", ex, true);
                    // Rethrown after reporting, so the caller also sees the failure.
                    throw;
                }
            }
        }

        private int Get(int current, int totalCount, ref int sequenceNumber, IServiceHierarchyService service)
        {
            // Requests up to BatchDownloadSize * 200 records after sequenceNumber and decompresses
            // them; ToList stops Any, Max and Count from enumerating the decompressed data again.
            var serviceHierarchyLocalizations = service.GetCompressedServiceHierarchyLocalizationData(sequenceNumber, BatchDownloadSize * 200).DecompressData().ToList();
            if (serviceHierarchyLocalizations.Any())
            {
                SaveServiceHierarchyLocalizations(serviceHierarchyLocalizations);
                // The next request starts after the highest sequence number in this batch,
                // whatever order the records arrived in.
                sequenceNumber = serviceHierarchyLocalizations.Max(x => x.SequenceNumber);
                current += serviceHierarchyLocalizations.Count;
                // current is a local copy that now includes this batch, e.g. 10000 already done
                // plus 30 shows 10030/total.
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_SERVICEHIERARCHYLOCALIZATION") + "(s)");
            }
            // Zero when the service returned nothing, which ends the loop in Start.
            return serviceHierarchyLocalizations.Count;
        }

        private void SaveServiceHierarchyLocalizations(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ServiceHierarchyLocalization> serviceHierarchyLocalizations)
        {
            var transactionProcess = Current.Factory.CreateProxy<ITransactionProcess>();
            var serviceHierarchyProcess = Current.Factory.CreateProxy<IServiceHierarchyProcess>();
            var dataUpdateTrackingProcess = Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                var sequenceNumber = 0;
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var serviceHierarchyLocalization in serviceHierarchyLocalizations)
                {
                    // A deleted record is removed by its hierarchy key and three-letter language
                    // code rather than stored.
                    if (serviceHierarchyLocalization.Deleted)
                    {
                        serviceHierarchyProcess.Call(x => x.DeleteServiceHierarchyLocalization(serviceHierarchyLocalization.ServiceHierarchy, serviceHierarchyLocalization.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        // Tuple order is language code, description, hierarchy key, and the
                        // add/update call receives it in that order.
                        var clientServiceHierarchyLocalization = new Tuple<string, string, string>(
                            serviceHierarchyLocalization.ThreeLetterLanguageCode,
                            serviceHierarchyLocalization.Description,
                            serviceHierarchyLocalization.ServiceHierarchy);
                        serviceHierarchyProcess.Call(x => x.AddUpdateServiceHierarchyLocalizationDownload(clientServiceHierarchyLocalization));
                    }
                    // Keeps the sequence number of the last record in iteration order, not the
                    // maximum used by Get, so the two match only when the batch arrives in
                    // ascending order.
                    sequenceNumber = serviceHierarchyLocalization.SequenceNumber;
                }
                // Reuses the existing tracking row, or creates one through
                // InitializeDataUpdateTracking on the first download.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ServiceHierarchyLocalization", null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "ServiceHierarchyLocalization";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));
                // A single commit after the loop stores the records and the new resume point
                // together.
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Any failure undoes the whole batch, including the tracking update, then rethrows
                // to Get and from there to the catch in Start.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }

        public ServiceHierarchyLocalizationDownloadProcess()
            : base(ServiceLifeStyle.NoCache)
        {
        }
    }
}
