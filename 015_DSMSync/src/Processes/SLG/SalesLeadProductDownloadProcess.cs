/*
 * Downloads changed sales lead products from the sales lead service in batches, starting after the
 * sequence number last stored in local update tracking, and applies each batch locally. Start
 * drives the loop and reports start, progress, completion or error. Get fetches one batch, hands
 * it to Save and advances the sequence number. Save applies the deletes and add/updates, together
 * with the new tracking record, inside one local transaction. Because tracking is committed with
 * each batch, the next run continues from the last committed batch.
 */
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Service.Proxy;
using BELDAVIK.WPF.Core.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.SLG
{
    internal class SalesLeadProductDownloadProcess : Data.DataProcessBase
    {
        public SalesLeadProductDownloadProcess() : base(ServiceLifeStyle.Reuse)
        {
        }

        public override string MessageKey { get { return TranslationDictionary.GetText("SYNC_SALESLEADPRODUCT") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); } }
        public override ProcessTypes ProcessType { get { return ProcessTypes.SalesLeadProductDownload; } }

        protected override IList<ProcessTypes> ProcessDependencies { get { return new List<ProcessTypes>(); } }

        public override void Start(int count)
        {
            // Only set true once there is something to download, so a run with zero items reports
            // that the database was not changed.
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_SALESLEADPRODUCT") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
            }
            else
            {
                UpdatedDatabase = true;
                OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_SALESLEADPRODUCT") + "(s)");

                var service = this.InitializeServiceClient<ISalesLeadService>();

                try
                {
                    var updateTracking = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                        .Call(x => x.GetByTypeAndServiceTool("SalesLeadProduct", null)).FirstOrDefault();

                    int current = 0;
                    int batchCount = 1;
                    // With no tracking record yet, downloading starts from sequence number zero.
                    int sequenceNumber = updateTracking?.SequenceNumber ?? 0;
                    // batchCount starts at 1 only so the loop is entered; the loop also stops once
                    // the connection is reported lost, leaving current at the items already saved.
                    while (batchCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                    {
                        batchCount = this.Get(current, count, ref sequenceNumber, service);
                        current += batchCount;

                        // A short batch means the server has nothing more. For example, with a
                        // batch size of 100 and 250 pending items the calls return 100, 100 and
                        // 50; the third ends the loop with current at 250.
                        if (batchCount < BatchDownloadSize)
                            break; // no need for another call. all items were sent
                    }

                    // A lost connection is reported as an error rather than completion, even when
                    // some batches were saved.
                    if (ServiceAccess.ConnectionLost)
                    {
                        OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    }
                    else
                    {
                        OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_SALESLEADPRODUCT") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                    }
                }
                catch (Exception ex)
                {
                    OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SALESLEADPRODUCT") + "s", ex, true);
                    // Rethrown after reporting, so the caller also sees the failure.
                    throw;
                }
            }
        }

        /// <summary>
        /// current is a copy, so adding the batch size below only affects the progress report; the
        /// caller keeps its own running total from the return value.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, ISalesLeadService service)
        {
            var data = service.GetSalesLeadProducts(sequenceNumber, BatchDownloadSize);

            if (data.Any())
            {
                this.Save(data);
                // The highest sequence number received becomes the starting point of the next
                // request in Start's loop.
                sequenceNumber = data.Max(x => x.SequenceNumber);

                current += data.Count;

                this.OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_SALESLEADPRODUCT") + "(s)");
            }

            // An empty batch returns 0, which ends the loop in Start.
            return data.Count;
        }

        /// <summary>
        /// Writes one batch and its tracking record atomically: any failed call rolls back the
        /// whole batch, including the sequence number, and rethrows.
        /// </summary>
        private void Save(IEnumerable<SalesLeadProduct> products)
        {
            var txProc = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var slpProc = Proxy.Current.Factory.CreateProxy<ISalesLeadProductProcess>();
            var updateProc = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                int maxSequence = 0;
                txProc.Call(x => x.BeginTransaction());

                foreach (var product in products)
                {
                    if (product.Deleted)
                        slpProc.Call(x => x.DeleteFromSync(product.Code, product.Division));
                    else
                        slpProc.Call(x => x.AddUpdateFromSync(product.Code, product.Division));

                    // Ends up holding the sequence number of the last product enumerated, which is
                    // stored as the resume point.
                    maxSequence = product.SequenceNumber;
                }

                var lastSequenceUpdate = updateProc.Call(x => x.GetByTypeAndServiceTool("SalesLeadProduct", null)).FirstOrDefault();
                // A tracking record is created the first time this data type is synced.
                lastSequenceUpdate = lastSequenceUpdate ?? updateProc.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "SalesLeadProduct";
                lastSequenceUpdate.SequenceNumber = maxSequence;
                updateProc.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                txProc.Call(x => x.Commit());
            }
            catch
            {
                txProc.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
