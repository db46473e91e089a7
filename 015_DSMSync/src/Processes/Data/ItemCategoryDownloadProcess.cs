/*
 * Downloads item categories from the in-field automation service into the local store, resuming
 * after the last sequence number saved for the ItemCategory data type. Start reads that position
 * and calls Get in a loop that ends on an empty or short batch or on a lost connection. Get asks
 * the service for categories after the current number, saves them through SaveItemCategorys and
 * reports progress. Deletes, upserts and the new position for each fetched set are committed in
 * one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    internal class ItemCategoryDownloadProcess : DataProcessBase
    {
        public override string MessageKey => TranslationDictionary.GetText("SYNC_ITEMCATEGORY") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ItemCategoryDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            // The assignment download must run before this one.
            get { return new List<ProcessTypes> { ProcessTypes.AssignmentDownload }; }
        }

        public ItemCategoryDownloadProcess()
            : base(ServiceLifeStyle.Recreate)
        {
        }

        public override void Start(int count)
        {
            // Reset first so an empty run reports no change to the database.
            UpdatedDatabase = false;

            // A zero count completes with false at once, without opening a service client.
            if (count == 0)
            {
                OnCompleted(
                    TranslationDictionary.GetText("SYNC_NO") + " " +
                    TranslationDictionary.GetText("SYNC_ITEMCATEGORY") + "s " +
                    TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);

                return;
            }

            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " +
                      TranslationDictionary.GetText("SYNC_ITEMCATEGORY") + "(s)");

            var service = InitializeServiceClient<IInFieldAutomationService>();
            try
            {
                // With no tracking record the download starts from sequence number 0 and fetches
                // all categories.
                var lastSequenceUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("ItemCategory", null)).FirstOrDefault();

                var currentCount = 0;
                var batchCount = 1; // just to allow entry into the loop 
                var sequenceNumber = lastSequenceUpdate == null ? 0 : lastSequenceUpdate.SequenceNumber;
                // The loop runs at least once because batchCount starts at 1, and stops early if
                // the connection drops.
                while (batchCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    batchCount = Get(currentCount, count, ref sequenceNumber, service);
                    currentCount += batchCount;

                    // The service call takes no size, so the loop only asks again when a reply
                    // holds at least BatchDownloadSize categories.
                    if (batchCount < BatchDownloadSize)
                        break;
                }

                // A lost connection is reported as an error even when some categories were already
                // committed.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(
                           currentCount + " " +
                           TranslationDictionary.GetText("SYNC_ITEMCATEGORY") + "(s) " +
                           TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);

                }
            }
            catch (Exception ex)
            {
                // After reporting, the exception is rethrown so the caller also sees the failure.
                OnError(
                    TranslationDictionary.GetText("SYNC_ERROR") + " " +
                    TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " +
                    TranslationDictionary.GetText("SYNC_ITEMCATEGORY") + "s", ex, true);

                throw;
            }
        }

        /// <summary>
        /// Fetches categories after sequenceNumber, saves them, and moves sequenceNumber forward
        /// through the ref parameter to the highest number received.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber,
            IInFieldAutomationService service)
        {
            var itemCategories = service.GetItemCategories(sequenceNumber);
            if (itemCategories.Any())
            {
                SaveItemCategorys(itemCategories);
                sequenceNumber = itemCategories.Max(x => x.SequenceNumber);
                // Only the local copy changes here, for the progress text; Start adds the returned
                // count to its own total.
                current = current + itemCategories.Count;

                OnProgress(current, totalCount,
                             TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" +
                             totalCount + " " + TranslationDictionary.GetText("SYNC_ITEMCATEGORY") + "(s)");
            }

            // Returns 0 on an empty reply, which ends the loop in Start.
            return itemCategories.Count;
        }

        /// <summary>
        /// Writes one fetched set and the updated tracking record inside a single transaction, so
        /// the categories and the saved position are committed or rolled back together.
        /// </summary>
        private void SaveItemCategorys(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ItemCategory> itemCategories)
        {
            var transactionProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var itemCategoryProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IItemCategoryProcess>();
            var dataUpdateTrackingProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                // Ends as the last category's sequence number in list order; Get only calls this
                // with a non-empty list.
                var lastSequenceNumber = 0;
                // start transaction                    
                transactionProcessProxy.Call(x => x.BeginTransaction());

                foreach (var itemCategory in itemCategories)
                {
                    if (itemCategory.Deleted)
                    {
                        // Deleted categories are removed by code.
                        itemCategoryProcessProxy.Call(x => x.DeleteItemCategory(itemCategory.Code));
                    }
                    else
                    {
                        // Other categories are added or updated by code, with their post-paid
                        // flag.
                        var savedId = itemCategoryProcessProxy.Call(x => x.AddUpdateItemCategoryDownload(itemCategory.Code, itemCategory.IsPostPaid));
                    }

                    lastSequenceNumber = itemCategory.SequenceNumber;
                }

                // The tracking record for ItemCategory is reused, or a new one is initialized on
                // the first download.
                var lastSequenceUpdate = dataUpdateTrackingProcessProxy.Call(x => x.GetByTypeAndServiceTool("ItemCategory", null)).FirstOrDefault()
                                         ?? dataUpdateTrackingProcessProxy.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "ItemCategory";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumber;
                dataUpdateTrackingProcessProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // end transaction
                transactionProcessProxy.Call(x => x.Commit());
            }
            catch
            {
                // Rollback discards the set and its position together, so a later run fetches the
                // same categories again.
                transactionProcessProxy.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
