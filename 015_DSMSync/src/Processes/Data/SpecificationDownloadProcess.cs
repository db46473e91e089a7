/*
 * Downloads server specifications into the local store, choosing between a bulk CSV load and a
 * paged batch download. Start takes the bulk path only when the tracking service allows it and no
 * local specification changes are pending. The bulk path runs inside one outer transaction, and
 * any failure there rolls it back and falls back to the batch path. The batch path pages through
 * the service using the per-provider, per-territory sequence numbers from GetSequenceNumberData.
 * SaveSpecifications updates those numbers in place after each page and persists them, so the next
 * request continues past what was already saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Castle.Core.Logging;
using ClientUtilities;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    internal class SpecificationDownloadProcess : DataProcessBase
    {
        private readonly ILogger _logger;

        public SpecificationDownloadProcess(ILogger logger) : base(ServiceLifeStyle.NoCache)
        {
            _logger = logger;
        }

        /// <summary>
        /// Page size for GetBatch requests: ten times the base batch size.
        /// </summary>
        [Obsolete]
        protected override int BatchDownloadSize
        {
            get { return base.BatchDownloadSize * 10; }
        }

        /// <summary>
        /// Smallest row count requested per bulk call, one hundred times the base size; GetBulk
        /// starts at this size and never resizes below it.
        /// </summary>
        [Obsolete]
        private int MinBulkBatchDownloadSize
        {
            get { return base.BatchDownloadSize * 100; }
        }

        /// <summary>
        /// Builds the starting sequence numbers for a batch download: stored "Specification"
        /// tracking records that belong to the user, plus a zero entry for each of the user's
        /// providers that has no record.
        /// </summary>
        internal static List<SequenceNumberData> GetSequenceNumberData()
        {
            var providers = DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName);
            var seqList = new List<SequenceNumberData>();
            
            foreach (var sequence in Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByType("Specification")))
            {
                var territoryMatch = false;
                // A record with a territory is kept only if some provider of the user has the same
                // territory; records with no territory are always kept.
                if (sequence.Territory != null)
                {
                    foreach (var provider in providers)
                    {
                        if (provider.ServiceTerritory == sequence.Territory.ServiceTerritory)
                        {
                            territoryMatch = true;                            
                        }
                    }
                }
                if (sequence.Territory == null || territoryMatch)
                {
                    SequenceNumberData sequenceNumberData = new SequenceNumberData
                    {
                        SequenceNumber = sequence.SequenceNumber,
                        ServiceProviderId = sequence.ServiceProviderId,
                        ServiceTerritory = sequence.Territory?.ServiceTerritory
                    };
                    seqList.Add(sequenceNumberData);
                }
            }

            // Providers with no matching record get sequence 0, so the server sends everything for
            // them.
            foreach (var provider in providers)
            {
                // This match ignores case, but a record whose territory is null never matches, so
                // it does not prevent the zero entry.
                if (!seqList.Any(seqData => provider.ServiceProviderId.Equals(seqData.ServiceProviderId, StringComparison.InvariantCultureIgnoreCase) && 
                                            provider.ServiceTerritory.Equals(seqData.ServiceTerritory, StringComparison.InvariantCultureIgnoreCase)))
                {
                    SequenceNumberData sequenceNumberData = new SequenceNumberData
                    {
                        SequenceNumber = 0,
                        ServiceProviderId = provider.ServiceProviderId,
                        ServiceTerritory = provider.ServiceTerritory
                    };
                    seqList.Add(sequenceNumberData);
                }
            }            

            return seqList;
        }

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_SPECIFICATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.SpecificationDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes> { ProcessTypes.DeviceDownload, ProcessTypes.SpecificationUpload }; }
        }

        /// <summary>
        /// Entry point: reports start, then downloads count specifications by bulk or batch; any
        /// error escaping both paths is reported and rethrown.
        /// </summary>
        public override void Start(int count)
        {
            // Nothing to download: completes at once without contacting the service.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"),
                            false);
                return;
            }

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "(s)");

            var service = InitializeServiceClient<ISpecificationService>();
            try
            {

                var canBlulkLoad = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                                        .Call(x => x.GetCanBulkLoad("Specification", new List<string> { "Device" }));
                //If bulk load is possible and there are no local changes pending
                if (canBlulkLoad && !Proxy.Current.Factory.CreateProxy<ISpecificationProcess>().Call(x => x.GetChangedSpecifications().Any()))
                {
                    var transactionProcessProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
                    try
                    {
                        // One transaction covers every bulk chunk, so a failure partway undoes all
                        // of them.
                        transactionProcessProxy.Call(x => x.BeginTransaction());
                        GetBulk(count, service);
                        // GetBulk has already reported the lost connection, so this only discards
                        // the partial load.
                        if (ServiceAccess.ConnectionLost)
                        {
                            transactionProcessProxy.Call(x => x.Rollback());
                            return;
                        }
                        transactionProcessProxy.Call(x => x.Commit());
                        OnCompleted(count + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                    }
                    catch (Exception ex)
                    {
                        // Any bulk failure, including a service error or the rollback path, ends
                        // in a full batch download instead.
                        _logger.Error("Error bulk loading specifications.  Now downloading in batch.", ex);
                        try
                        {
                            transactionProcessProxy.Call(x => x.Rollback());
                        }
                        catch (Exception e)
                        {
                            // A failed rollback is only logged so the batch fallback still runs.
                            _logger.Error("Error rolling back transaction", e);
                        }
                        GetBatch(count, service);
                    }
                }
                else
                {
                    //Otherwise normal batch method
                    GetBatch(count, service);
                }
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Fetches one page after the given sequence numbers, saves it, and reports progress; the
        /// return value is the page size, not the running total.
        /// </summary>
        private int Get(int current, int totalCount, int numberToGet, ref List<SequenceNumberData> sequenceNumbers, ISpecificationService service)
        {
            var items = service.GetBatchSpecificationData(sequenceNumbers, numberToGet);

            // An empty page saves nothing and reports no progress.
            if (items.Any())
            {
                SaveSpecifications(items, ref sequenceNumbers);
                current += items.Count;
                OnProgress(current,
                           totalCount,
                           TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "(s)");
            }
            return items.Count;
        }

        /// <summary>
        /// Pages through the download until a page comes back short or empty, or the connection
        /// drops; each page goes through Get and SaveSpecifications.
        /// </summary>
        private void GetBatch(int count, ISpecificationService service)
        {
            var current = 0;
            var continueCount = 1;
            var numberToGet = BatchDownloadSize;

            try
            {
                var sequenceNumbers = GetSequenceNumberData();
                while (continueCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    continueCount = Get(current, count, numberToGet, ref sequenceNumbers, service);
                    current += continueCount;
                    // A page smaller than requested means the server has no more, e.g. 7 rows for
                    // a request of 10 ends the loop.
                    if (continueCount < numberToGet)
                    {
                        break;
                    }
                }
                // On connection loss the rows already saved stay committed, since each page
                // commits its own transaction.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Streams specifications as CSV chunks keyed by increasing server ID, bulk-loads each
        /// chunk, then records the bulk sequence number for every territory of the user.
        /// </summary>
        private void GetBulk(int count, ISpecificationService service)
        {
            var territoryList = new StringBuilder();
            var providerList = new StringBuilder();
            var territories = new List<ITerritory>();
            
            foreach (var provider in DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName))
            {
                // Builds pipe-separated lists; providers (A, T1) and (B, T2) give "T1|T2" and
                // "A|B" once the trailing pipe is cut.
                territoryList.Append(provider.ServiceTerritory + "|");
                providerList.Append(provider.ServiceProviderId + "|");
                territories.Add(Proxy.Current.Factory.CreateProxy<ITerritoryProcess>().Call(x => x.GetTerritoryByNameAndProviderId(provider.ServiceTerritory, provider.ServiceProviderId)));
            }
            var tempString = territoryList.ToString();
            var tempProviderString = providerList.ToString();
            // With no providers there is no pipe, so Substring gets a length of -1 and throws,
            // which Start handles as a bulk failure.
            var serviceTerritories = tempString.Substring(0, tempString.LastIndexOf("|"));
            var serviceProviders = tempProviderString.Substring(0, tempProviderString.LastIndexOf("|"));

            // Taken before the chunks are fetched and written to tracking only after all of them
            // load.
            var sequenceNumber = service.GetBulkSpecificationSequenceNumber(serviceTerritories, serviceProviders);
            var maxId = 0;
            var totalCsvRows = 0;
            // Sets the time target used to resize chunks: counts above 1,000,000 give 60,
            // otherwise count / 16667, e.g. 500,000 gives 29 and anything under 16,667 gives 0.
            var minutesToWriteCsv = count > 1000000 ? 60 : (count / 16667);

            TimeSpan targetTime = new TimeSpan(0, 0, 0, minutesToWriteCsv);
            int bulkCsvSize = MinBulkBatchDownloadSize;

            try
            {

                while (count > 0 && (totalCsvRows < count) && !ServiceAccess.ConnectionLost)
                {
                    var start = DateTime.Now;
                    var bulkLoadData = service.GetBulkSpecifications(serviceTerritories, serviceProviders, maxId, bulkCsvSize,
                                                                           DSMUtilities.Utilities.ConfigurationData.UserName);

                    TimeSpan actualTime = DateTime.Now - start;
                    // A MaxId of -1 signals that no rows remain.
                    if (bulkLoadData.MaxId == -1)
                    {
                        break;
                    }
                    // Progress advances by the size requested, and the next request starts after
                    // the highest ID returned.
                    totalCsvRows += bulkCsvSize;
                    maxId = bulkLoadData.MaxId;

                    // The same file is overwritten for every chunk.
                    using (var file = new StreamWriter(@"C:\DSM\BulkLoadFiles\Specifications.csv", false, Encoding.Unicode))
                    {
                        file.Write(bulkLoadData.Data);
                        file.Flush();
                    }
                    
                    //Bulk load records obtained from service
                    Proxy.Current.Factory.CreateProxy<ISpecificationProcess>().Call(x => x.BulkLoadSpecificationsFromFile(@"C:\DSM\BulkLoadFiles\Specifications.csv"));

                    OnProgress(totalCsvRows,
                               count,
                               TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + totalCsvRows + "/" + count + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "(s)");

                    // Averages the current size with the size scaled by target over actual time,
                    // e.g. size 1000 with a target twice the actual time gives (1000 + 2000) / 2 =
                    // 1500; a target of 0 halves the size, which then hits the minimum.
                    int newBulkCsvSize = (bulkCsvSize + (int)(bulkCsvSize * (targetTime.TotalSeconds / actualTime.TotalSeconds))) / 2; //average the previous batch size and the target
                    bulkCsvSize = (newBulkCsvSize < MinBulkBatchDownloadSize) ? MinBulkBatchDownloadSize : newBulkCsvSize; //but don't allow it to go under a minimum size due to some small batches
                }
            }
            finally
            {
                // Runs whether the loop finishes or throws, so no chunk file is left behind.
                System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\Specifications.csv");
            }
            // Skips the tracking update so the next sync does not treat the partial load as
            // complete.
            if (ServiceAccess.ConnectionLost)
            {
                OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                return;
            }

            //Update dataupdatetracking table 
            Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.SaveDataUpdateTrackingFromBulkLoad("Specification", sequenceNumber, territories));            
        }

        /// <summary>
        /// Saves one page in its own transaction: stores each specification, raises the matching
        /// in-memory sequence numbers, then writes all of them to the tracking records.
        /// </summary>
        private void SaveSpecifications(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Specification> Specifications, ref List<SequenceNumberData> sequenceNumbers)
        {
            var transactionProcessProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var specProcessProxy = Proxy.Current.Factory.CreateProxy<ISpecificationProcess>();
            var datatrackingProcessProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            var terrProcessProxy = Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
            try
            {
                transactionProcessProxy.Call(x => x.BeginTransaction());

                foreach (var item in Specifications)
                {
                    var specification = item;

                    // The local save takes server ID, device server ID, certificate, source and
                    // data as a tuple.
                    var clientSpecification = new Tuple<long?, long, string, string, string>(
                        specification.ServerID.Value,
                        specification.DeviceServerID,
                        specification.Certificate,
                        specification.Source,
                        specification.Data
                        );

                    DeviceIdLogger.LogIfNull(item.DeviceServerID, item, _logger);
                    _logger.Debug("Saving specification.  Server SpecificationID: " + specification.ServerID.Value + ", Server DeviceID: " + specification.DeviceServerID + " ");
                    try
                    {
                        specProcessProxy.Call(x => x.AddUpdateSpecificationDownload(clientSpecification));
                    }
                    catch (Exception)
                    {
                        _logger.Error("An error occurred saving specificaiton.  Server SpecificationID: " + specification.ServerID.Value + ", Server DeviceID: " + specification.DeviceServerID + " ");
                        throw;
                    }

                    // Each provider and territory linked to the specification moves up to its
                    // sequence number if that is higher, so the list tracks the newest row seen.
                    foreach (var sp in specification.ServiceProviders)
                    {
                        // This lookup compares exactly, unlike the case-insensitive match in
                        // GetSequenceNumberData; a provider without an entry is skipped.
                        var sequenceNumbersData = sequenceNumbers.FirstOrDefault(x => x.ServiceProviderId == sp.ServiceProviderId && x.ServiceTerritory == sp.ServiceTerritory);
                        if (sequenceNumbersData != null)
                        {
                            if (sequenceNumbersData.SequenceNumber < specification.SequenceNumber)
                            {
                                sequenceNumbersData.SequenceNumber = (int)(specification.SequenceNumber);
                            }
                        }
                    }
                }

                var dataUpdateTrackingList = datatrackingProcessProxy.Call(x => x.GetByType("Specification"));
                foreach (var sequenceNumber in sequenceNumbers)
                {
                    // Reuses the stored record for this provider and territory, or initializes a
                    // new one when none exists.
                    var update = dataUpdateTrackingList.FirstOrDefault(x => x.ServiceProviderId == sequenceNumber.ServiceProviderId
                                                        && x.Territory?.ServiceTerritory == sequenceNumber.ServiceTerritory) ??
                                 datatrackingProcessProxy.Call(x => x.InitializeDataUpdateTracking());
                    update.DataType = "Specification";
                    update.Territory = terrProcessProxy.Call(x => x.GetTerritoryByNameAndProviderId(sequenceNumber.ServiceTerritory, sequenceNumber.ServiceProviderId));
                    update.ServiceProviderId = sequenceNumber.ServiceProviderId;
                    update.SequenceNumber = sequenceNumber.SequenceNumber;
                    datatrackingProcessProxy.Call(x => x.SaveDataUpdateTracking(update, true));
                }

                transactionProcessProxy.Call(x => x.Commit());
            }
            catch
            {
                // Undoes the whole page, including tracking updates, before rethrowing to
                // GetBatch.
                transactionProcessProxy.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
