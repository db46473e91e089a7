/*
 * Downloads service bundle records from the in-field automation service in batches and applies
 * them locally. It resumes from the sequence number held in the "ServiceBundle" data update
 * tracking record. Start loads that number and calls Get until a batch comes back empty or shorter
 * than BatchDownloadSize, or until the connection drops. Each batch goes to SaveServiceBundles,
 * which deletes bundles flagged Deleted, adds or updates the rest by code and saves the new
 * tracking position, all in one transaction that is rolled back on failure. AssignmentDownload is
 * declared as a dependency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using MediatR;
using DSMApplication.Service.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts;
using VALTEMEX.Service.Proxy;
using DSMUtilities;

namespace DSMSync.Processes.Data
{
    class ServiceBundleDownloadProcess : DataProcessBase
    {
        public ServiceBundleDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_SERVICEBUNDLE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ServiceBundleDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            // AssignmentDownload is the only dependency listed; a fresh list is built on each
            // read.
            get { return new List<ProcessTypes> { ProcessTypes.AssignmentDownload }; }
        }

        public override void Start(int count)
        {
            // Cleared before the zero check, so an empty download reports that nothing in the
            // database changed.
            UpdatedDatabase = false;
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_SERVICEBUNDLE") + "s " +
                    TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_SERVICEBUNDLE") + "(s)");

            var service = InitializeServiceClient<IInFieldAutomationService>();
            try
            {
                var lastSequenceUpdate = Proxy.Current.Factory
                    .CreateProxy<IDataUpdateTrackingProcess>()
                    .Call(x => x.GetByTypeAndServiceTool("ServiceBundle", null))
                    .FirstOrDefault();

                int current = 0;
                // Seeded with 1 only so the loop is entered the first time.
                int batchCount = 1;

                // 0 is used when no "ServiceBundle" tracking record has been saved yet.
                int sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;
                while (batchCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    batchCount = Get(current, count, ref sequenceNumber, service);
                    current += batchCount;
                    // A batch smaller than BatchDownloadSize is taken as the last one, so no
                    // further request is made after it.
                    if (batchCount < BatchDownloadSize) break;
                }
                // Connection loss is reported with a null exception and is not thrown; batches
                // committed before it stay saved.
                if( ServiceAccess.ConnectionLost )
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted( current.ToString() + " " + TranslationDictionary.GetText("SYNC_SERVICEBUNDLE") + "(s) " +
                                TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception exc)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " +
                    TranslationDictionary.GetText("SYNC_SERVICEBUNDLE") + "s", exc, true);
                // After OnError the exception is rethrown to the caller of Start.
                throw;
            }
        }

        /// <summary>
        /// Returns the batch size so Start can both add to its total and detect the last batch. The
        /// local current only builds the progress text; for example, current 100 plus 30 received
        /// shows 130/count.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var serviceBundles = service.GetServiceBundles(sequenceNumber, BatchDownloadSize);
            if (serviceBundles.Any())
            {
                SaveServiceBundles(serviceBundles);
                // The highest sequence number in the batch is carried into the next request.
                sequenceNumber = serviceBundles.Max(x => x.SequenceNumber);
                current += serviceBundles.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " +
                    TranslationDictionary.GetText("SYNC_SERVICEBUNDLE") + "(s)");
            }
            return serviceBundles.Count;
        }

        private void SaveServiceBundles(IEnumerable<ServiceBundle> serviceBundles)
        {
            var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var serviceBundleProcess = Proxy.Current.Factory.CreateProxy<IServiceBundleProcess>();
            var dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                int lastSequenceNumber = 0;
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var serviceBundle in serviceBundles)
                {
                    // Deleted bundles are removed by code instead of being added, but they still
                    // advance the sequence number below.
                    if (serviceBundle.Deleted)
                        serviceBundleProcess.Call(x => x.DeleteServiceBundle(serviceBundle.Code));
                    else
                    {
                        var clientServiceBundle = serviceBundle.Code;
                        serviceBundleProcess.Call(x => x.AddUpdateServiceBundleDownload(clientServiceBundle));
                    }

                    lastSequenceNumber = serviceBundle.SequenceNumber;
                }

                // Falls back to a newly initialized tracking record the first time, and the
                // record's type is then set explicitly.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ServiceBundle", null))
                                             .FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "ServiceBundle";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumber;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // Bundle changes and the tracking position are committed together; on any
                // exception both are rolled back and the error goes up to Start.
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
