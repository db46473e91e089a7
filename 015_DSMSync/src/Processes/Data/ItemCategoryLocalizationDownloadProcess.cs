/*
 * Downloads item category translations from the server in batches and applies them to the local
 * database. Start reads the last saved sequence number from the data update tracking record, then
 * calls Get repeatedly. Each Get call fetches up to BatchDownloadSize rows from that number, saves
 * them and advances the number by reference. SaveItemCategoryLocalizations applies the deletes and
 * add-or-updates and stores the new sequence number inside one transaction. A failed batch
 * therefore leaves both the rows and the tracking record unchanged. The loop ends on an empty or
 * short batch or on a lost connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    internal class ItemCategoryLocalizationDownloadProcess : DataProcessBase
    {
        public ItemCategoryLocalizationDownloadProcess()
            : base(ServiceLifeStyle.Reuse)
        {
        }

        public override string MessageKey
        {
            get
            {
                return TranslationDictionary.GetText("SYNC_ITEMCATEGORYLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");
            }
        }

        public override ProcessTypes ProcessType
        {
            get
            {
                return ProcessTypes.ItemCategoryLocalizationDownload;
            }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>
                {
                    ProcessTypes.LanguageDownload, //- A translation for ItemCategory will be stored in the LocalizationEntity table.  Languages must be present.
                    ProcessTypes.ItemCategoryDownload
                };
            }
        }

        /// <summary>
        /// count is the number of items reported as available. Zero completes at once with
        /// UpdatedDatabase false and makes no service call; otherwise the flag is set true before
        /// anything is saved.
        /// </summary>
        public override void Start(int count)
        {
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_ITEMCATEGORYLOCALIZATION") + "s " +
                            TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_ITEMCATEGORYLOCALIZATION") + "(s)");

            //Get the InFieldAutomationService URL.
            var service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                var lastSequenceUpdte = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                                                        .Call(x => x.GetByTypeAndServiceTool("ItemCategoryLocalization", null))
                                                        .FirstOrDefault();
                var current = 0;
                var batchCount = 1;
                // With no tracking record yet, the download starts from sequence number 0.
                var sequenceNumber = lastSequenceUpdte?.SequenceNumber ?? 0;

                // batchCount starts at 1 so the loop runs at least once. count is never changed
                // inside the loop, so that guard only matters on entry.
                while (batchCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    batchCount = Get(current, count, ref sequenceNumber, service);
                    current += batchCount;
                    // A batch smaller than BatchDownloadSize means nothing is left. With a size of
                    // 500 and count 1200, the batches return 500, 500 and 200, and the loop breaks
                    // with current at 1200. With count 1000, a third call returns 0 and the while
                    // condition ends the loop.
                    if (batchCount < BatchDownloadSize) break;
                }

                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_ITEMCATEGORYLOCALIZATION") + "(s) " +
                                TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception exc)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " +
                        TranslationDictionary.GetText("SYNC_ITEMCATEGORYLOCALIZATION") + "s", exc, true);
                // The error is reported to listeners first and then rethrown, so the caller also
                // sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Fetches one batch and returns its size, with 0 meaning nothing more was found. On an
        /// empty batch, sequenceNumber is left unchanged. current is a by-value copy, so adding to
        /// it here only feeds the progress message; Start keeps its own total.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var ItemCategoryLocalizations = service.GetItemCategoryLocalizations(sequenceNumber, BatchDownloadSize);
            if (ItemCategoryLocalizations.Any())
            {
                SaveItemCategoryLocalizations(ItemCategoryLocalizations);
                // Taking the maximum keeps the next request's starting point independent of the
                // order of the returned list.
                sequenceNumber = ItemCategoryLocalizations.Max(x => x.SequenceNumber);
                current += ItemCategoryLocalizations.Count;
                OnProgress(current, totalCount,
                            TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " +
                            TranslationDictionary.GetText("SYNC_ITEMCATEGORYLOCALIZATION") + "(s)");
            }
            return ItemCategoryLocalizations.Count;
        }

        /// <summary>
        /// All rows of the batch and the tracking update share one transaction. The Deleted flag
        /// chooses between removal by category and language code, or add-or-update.
        /// </summary>
        private void
                    SaveItemCategoryLocalizations(IEnumerable<ItemCategoryLocalization> ItemCategoryLocalizations)
        {
            var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var localizationProcess = Proxy.Current.Factory.CreateProxy<IItemCategoryProcess>();
            var dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                var lastSequenceNumberSaved = 0;
                transactionProcess.Call(x => x.BeginTransaction());

                foreach (var itemCategoryLocalization in ItemCategoryLocalizations)
                {
                    if (itemCategoryLocalization.Deleted)
                    {
                        localizationProcess.Call(x => x.DeleteItemCategoryLocalization(itemCategoryLocalization.ItemCategory,
                                                                                itemCategoryLocalization.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        // The tuple order is language code, description, category, and it must
                        // match what the add-or-update call reads.
                        var clientItemCategoryLocalization =
                            new Tuple<string, string, string>(itemCategoryLocalization.ThreeLetterLanguageCode, itemCategoryLocalization.Description, itemCategoryLocalization.ItemCategory);

                        localizationProcess.Call(x => x.AddUpdateItemCategoryLocalizationDownload(clientItemCategoryLocalization));
                    }

                    // Keeps the sequence number of the last item in enumeration order. This is the
                    // value written to the tracking record, so a later sync resumes from it.
                    lastSequenceNumberSaved = itemCategoryLocalization.SequenceNumber;
                }

                // If no tracking record exists for this data type, a new one is initialized.
                // DataType is then set on it, so the first save creates the record.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ItemCategoryLocalization", null))
                                                                  .FirstOrDefault() ??
                                         dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "ItemCategoryLocalization";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumberSaved;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Rolling back discards the batch rows and the tracking change together. The
                // exception then reaches Start's catch block.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
