/*
 * Downloads sales lead service type records from the sales lead service in batches and applies
 * them to local storage. Start reads the last stored sequence number from the data update tracking
 * record and loops over Get. Get fetches the entries after that number, passes them to Save, moves
 * the number forward and reports progress. Save applies each entry as a delete or an add/update
 * inside one transaction. In that same transaction it stores the new sequence number, so a failed
 * batch rolls back both. The loop stops on an empty or short batch or when the connection is lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.SLG
{
    /// <summary>
	/// Defines behaviors for downloading SalesLeadProductLocalization entities from the service.
	/// </summary>
	internal class SalesLeadProductLocalizationDownloadProcess : DataProcessBase
    {
        /// <summary>
        /// Retrieves localized string for UI 
        /// </summary>
        public override string MessageKey => TranslationDictionary.GetText("SYNC_SALESLEADPRODUCTLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        /// <summary>
        /// Defines the process type
        /// </summary>
        public override ProcessTypes ProcessType => ProcessTypes.SalesLeadProductLocalizationDownload;

        /// <summary>
        /// Defines the process dependencies
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> { ProcessTypes.SalesLeadProductDownload };

        /// <summary>
        /// Starts the download process
        /// </summary>
        /// <param name="count"></param>
        public override void Start(int count)
        {
            // Reset so a run that finds nothing reports no database change; it is set to true only
            // once a download is attempted.
            UpdatedDatabase = false;

            // A zero count skips the service entirely and completes with false as the second
            // argument.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_SALESLEADPRODUCTLOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
            }
            else
            {
                UpdatedDatabase = true;
                OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_SALESLEADPRODUCTLOCALIZATION") + "(s)");

                var salesLeadService = InitializeServiceClient<ISalesLeadService>();

                try
                {
                    // The tracking record holds the sequence number of the last saved entry; with
                    // no record, the download starts from zero and fetches everything.
                    var lastSequenceUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                        .Call(x => x.GetByTypeAndServiceTool("SalesLeadProductLocalization", null)).FirstOrDefault();
                    var totalSaved = 0;
                    // Starts at 1 only so the loop body runs at least once.
                    var totalReceived = 1;
                    var sequenceNumber = (lastSequenceUpdate?.SequenceNumber ?? 0);

                    // Each pass asks Get for the next batch after sequenceNumber, which Get
                    // advances through the ref parameter; the connection check stops further
                    // batches after a dropped connection.
                    while ((totalReceived > 0) && (count > 0) && !ServiceAccess.ConnectionLost)
                    {
                        totalReceived = Get(totalSaved, count, ref sequenceNumber, salesLeadService);
                        totalSaved += totalReceived;

                        // A batch smaller than BatchDownloadSize means the service has no more
                        // entries. For example, with a batch size of 100 and 250 entries pending,
                        // batches of 100, 100 and 50 are saved, and the loop stops after the third
                        // with totalSaved at 250.
                        if (totalReceived < BatchDownloadSize)
                        {
                            break;
                        }
                    }

                    // A lost connection is reported as an error rather than completion, even
                    // though batches saved before it stay committed.
                    if (ServiceAccess.ConnectionLost)
                    {
                        OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    }
                    else
                    {
                        OnCompleted(totalSaved + " " + TranslationDictionary.GetText("SYNC_SALESLEADPRODUCTLOCALIZATION") +
                            "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                    }
                }
                catch (Exception ex)
                {
                    // Reports the failure and rethrows so the caller also sees the exception.
                    OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " +
                        TranslationDictionary.GetText("SYNC_SALESLEADPRODUCTLOCALIZATION") + "s", ex, true);
                    throw;
                }
            }
        }

        /// <summary>
        /// Retrieves the next batch of entities from the service.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, ISalesLeadService service)
        {
            // Requests at most BatchDownloadSize entries after the given sequence number.
            var salesLeadProductLocalizations = service.GetSalesLeadProductLocalizations(sequenceNumber, BatchDownloadSize);

            if (salesLeadProductLocalizations.Any())
            {
                // Save runs before the sequence number moves, so if it throws, the caller's
                // sequenceNumber is left unchanged.
                Save(salesLeadProductLocalizations);

                // The highest sequence number in the batch becomes the start of the next request,
                // whatever order the entries arrive in.
                sequenceNumber = salesLeadProductLocalizations.Max(x => x.SequenceNumber);

                // current is the count saved before this batch, so adding the batch size gives the
                // running total shown in the progress message.
                current += salesLeadProductLocalizations.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount +
                    " " + TranslationDictionary.GetText("SYNC_SALESLEADPRODUCTLOCALIZATION") + "(s)");
            }

            // Returning the raw count lets Start detect an empty or short batch.
            return salesLeadProductLocalizations.Count;
        }

        /// <summary>
        /// Saves the specified entities.
        /// </summary>
        private void Save(IEnumerable<SalesLeadProductLocalization> localizations)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var salesLeadProductProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISalesLeadProductProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                // Ends as the sequence number of the last entry in enumeration order; it would
                // stay 0 for empty input, though Get only calls Save with a non-empty batch.
                var lastSequenceNumber = 0;

                transactionProcess.Call(x => x.BeginTransaction());

                foreach (var locale in localizations)
                {
                    // Deleted entries are removed by entity code, division and language; the rest
                    // are inserted or updated together with their description.
                    if (locale.Deleted)
                    {
                        salesLeadProductProcess.Call(x => x.DeleteLocalizationFromSync(locale.LocalizedEntityCode, locale.Division, locale.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        salesLeadProductProcess.Call(x => x.AddUpdateLocalizationFromSync(locale.LocalizedEntityCode, locale.Division, locale.Description, locale.ThreeLetterLanguageCode));
                    }

                    lastSequenceNumber = locale.SequenceNumber;
                }

                // Reuses the existing tracking record for this data type or creates a new one when
                // none exists yet.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("SalesLeadProductLocalization", null)).FirstOrDefault() ??
                    dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "SalesLeadProductLocalization";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumber;

                // Saved before Commit so the new sequence number and the applied entries become
                // durable together.
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Any failure undoes this batch's entries and tracking update, then rethrows to
                // Get and on to Start.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the process.
        /// </summary>
        public SalesLeadProductLocalizationDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }
    }
}
