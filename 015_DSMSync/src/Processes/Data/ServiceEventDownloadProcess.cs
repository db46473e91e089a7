/*
 * Downloads service events from the server into the local store, either as a bulk load of CSV text
 * written to a temporary file or as sequence-numbered batches. Start picks the path: bulk runs
 * only when tracking allows it and no changed local service events exist, inside one transaction;
 * any failure rolls back and falls back to batches. The batch path builds provider/territory
 * sequence numbers with GetSequenceNumberData and repeatedly calls Get. Each batch is stored by
 * SaveServiceEvents, which advances the numbers in place and writes them back to tracking in its
 * own transaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Entities;
using DSMUtilities;
using static DSMUtilities.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using ServiceEventDownloadContract = VALTEMEX.Client.BELDAVIK.Contracts.ServiceEventDownloadContract;

namespace DSMSync.Processes.Data
{
    internal class ServiceEventDownloadProcess : DataProcessBase
    {
        private readonly ILogger _logger;

        /// <summary>
        /// The logger records bulk-load failures, rollback failures and service events that arrive
        /// without a device server id.
        /// </summary>
        public ServiceEventDownloadProcess(ILogger logger)
            : base(ServiceLifeStyle.Recreate)
        {
            _logger = logger;
        }

        [Obsolete]
        protected override int BatchDownloadSize
        {
            // Events requested per call in GetBatch; a reply shorter than this ends the batch
            // download.
            get { return base.BatchDownloadSize * 10; }
        }

        [Obsolete]
        private int MinBulkBatchDownloadSize
        {
            // Starting request size for GetBulk, and the floor that each size adjustment is
            // clamped to.
            get { return base.BatchDownloadSize *100; }
        }

        #region Common Methods

        /// <summary>
        /// Builds the starting positions for a batch download from tracking records of type
        /// "ServiceEvent", then adds a zero entry for each of the user's provider/territory pairs
        /// that has none. For example, with providers (P1,T1) and (P2,T2) and one tracking record
        /// (P1,T1,50), the result is [(P1,T1,50),(P2,T2,0)], so the new pair downloads from the
        /// start.
        /// </summary>
        internal static List<SequenceNumberData> GetSequenceNumberData()
        {
            var serviceProviders = DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName);
            var sequenceNumbers = new List<SequenceNumberData>();
            foreach (var dut in DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByType("ServiceEvent")))
            {
                var validST = false;
                // The territory match here is an exact, case-sensitive string comparison; several
                // matching providers still add the record only once.
                if (dut.Territory != null)
                {
                    foreach (var p in serviceProviders)
                    {
                        if (p.ServiceTerritory == dut.Territory.ServiceTerritory)
                        {
                            validST = true;
                        }
                    }
                }
                // Records with no territory are always kept, and their entry gets a null
                // ServiceTerritory.
                if ((dut.Territory == null) || validST)
                {
                    var snd = new SequenceNumberData { SequenceNumber = dut.SequenceNumber, ServiceProviderId = dut.ServiceProviderId, ServiceTerritory = dut.Territory?.ServiceTerritory };
                    sequenceNumbers.Add(snd);
                }
            }
            foreach (var provider in serviceProviders)
            {
                // This match ignores case on both fields. An entry with a null territory never
                // matches, so its provider also gets its own zero entry.
                if (!sequenceNumbers.Any(seqData => provider.ServiceProviderId.Equals(seqData.ServiceProviderId, StringComparison.InvariantCultureIgnoreCase)
                                                    && provider.ServiceTerritory.Equals(seqData.ServiceTerritory, StringComparison.InvariantCultureIgnoreCase)))
                {
                    var snd = new SequenceNumberData { SequenceNumber = 0, ServiceProviderId = provider.ServiceProviderId, ServiceTerritory = provider.ServiceTerritory };
                    sequenceNumbers.Add(snd);
                }
            }
            return sequenceNumbers;
        }

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_SERVICEEVENT") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }


        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ServiceEventDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>
                {
                    ProcessTypes.DeviceDownload,
                    ProcessTypes.ServiceEventUpload,
                    ProcessTypes.DeleteData,
                    ProcessTypes.EventTypeDownload
                };
            }
        }

        /// <summary>
        /// A count of zero completes at once without creating any service client.
        /// </summary>
        public override void Start(int count)
        {
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_SERVICEEVENT") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING")
                + " " + count + " " + TranslationDictionary.GetText("SYNC_SERVICEEVENT") + "(s)");
            var service = this.InitializeServiceClient<IServiceEventService>();
            var deviceService = this.InitializeServiceClient<IDeviceService>();
            
            try
            {
                // Bulk is used only when GetCanBulkLoad returns true for "ServiceEvent" with the
                // list {"Device"} and GetChangedServiceEvents returns no items.
                var canBulk = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetCanBulkLoad("ServiceEvent",
                                                new List<string> {"Device"}));
                if (canBulk && !DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceEventProcess>().Call(x => x.GetChangedServiceEvents().Any()))
                {
                    var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
                    try
                    {
                        // The whole bulk load shares one transaction. On connection loss it is
                        // rolled back and the method returns without OnCompleted, because GetBulk
                        // has already reported the loss through OnError.
                        transactionProcess.Call(x => x.BeginTransaction());
                        GetBulk(count, service);
                        if (ServiceAccess.ConnectionLost)
                        {
                            transactionProcess.Call(x => x.Rollback());
                            return;
                        }
                        transactionProcess.Call(x => x.Commit());
                        OnCompleted(count + " " + TranslationDictionary.GetText("SYNC_SERVICEEVENT") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"));
                    }
                    catch (Exception e)
                    {
                        // Any failure, including one in Commit, falls back to batches. A failed
                        // rollback is only logged, so the fallback still runs. GetBatch rereads
                        // its sequence numbers from tracking.
                        _logger.Error(@"Error bulk loading service events.  Now downloading in batch.", e);
                        try
                        {
                            transactionProcess.Call(x => x.Rollback());
                        }
                        catch (Exception er)
                        {
                            _logger.Error(@"Error rolling back transaction", er);
                        }
                        GetBatch(count, service, deviceService);
                    }
                }
                else
                {
                    GetBatch(count, service, deviceService);
                }
            }
            catch (Exception e)
            {
                // Errors from either path are reported and then rethrown to the caller.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") 
                + " " + TranslationDictionary.GetText("SYNC_SERVICEEVENT") + "s",e);
                throw;
            }
            
        }

        /// <summary>
        /// Asks the server for up to numberToGet events after the given sequence numbers and saves
        /// them, which advances the list in place. Progress is reported as current plus this batch.
        /// The return value is the number received, which may be zero.
        /// </summary>
        private int Get(int current, int totalCount, int numberToGet, ref List<SequenceNumberData> sequenceNumbers, IServiceEventService service, IDeviceService deviceService)
        {
            var serviceEvents = service.GetBatchServiceEventData(sequenceNumbers, numberToGet,
                    ConfigurationData.UserName);
            if (serviceEvents.Any())
            {
                SaveServiceEvents(serviceEvents, ref sequenceNumbers, deviceService);
                current += serviceEvents.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED")
                                                      + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_SERVICEEVENT") + "(s)");
            }
            return serviceEvents.Count;
        }

        /// <summary>
        /// received starts at 1 so the loop runs at least once. The loop stops on an empty or short
        /// reply, on lost connection, or when count is zero. For example, with a batch size of
        /// 1000, replies of 1000, 1000 and 350 give three calls and a final total of 2350.
        /// </summary>
        private void GetBatch(int count, IServiceEventService service, IDeviceService deviceService)
        {
            var batch = BatchDownloadSize;
            var current = 0;
            var received = 1;
            try
            {
                var sequenceNumbers = GetSequenceNumberData();
                while (received > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    received = Get(current, count, batch, ref sequenceNumbers,  service, deviceService);
                    current += received;
                    if (received < batch)
                    {
                        break;
                    }
                }
                // A lost connection is reported as an error instead of completion. The batches
                // already saved stay committed, because each one had its own transaction.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null);
                    return;
                }
                OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_SERVICEEVENT") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"));
            }
            catch (Exception e)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SERVICEEVENT") + "s", e);
                throw;
            }
        }

        /// <summary>
        /// Joins the user's territories and provider ids into two pipe-separated strings in the
        /// same order, for example "T1|T2" and "P1|P2". It also collects the matching Territory
        /// entities for the final tracking save.
        /// </summary>
        private void GetBulk(int count, IServiceEventService service)
        {
            var territory = string.Empty;
            var serviceProvider = string.Empty;
            var territoryList = new List<ITerritory>();
            var tp = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
            foreach (var provider in DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName))
            {
                territory = territory + provider.ServiceTerritory + @"|";
                serviceProvider = serviceProvider + provider.ServiceProviderId + @"|";
                territoryList.Add(tp.Call(x => x.GetTerritoryByNameAndProviderId(provider.ServiceTerritory,
                    provider.ServiceProviderId)));
            }

            // With no providers the strings are empty and LastIndexOf returns -1, so Substring
            // throws. Start then rolls back and falls back to batches.
            territory = territory.Substring(0, territory.LastIndexOf(@"|"));
            serviceProvider = serviceProvider.Substring(0, serviceProvider.LastIndexOf(@"|"));

            // This sequence number is taken before any data is downloaded. It is the value written
            // to tracking for every territory once the load finishes.
            var seqnum = service.GetBulkServiceEventSequenceNumber(territory, serviceProvider);

            var currentId = 0;
            var totalReceived = 0;
            // Target seconds per request: count/16667 with integer division, or 60 above 1,000,000
            // events. For example, 500,000 events give 29 seconds. Fewer than 16,667 events give 0
            // seconds, so every adjustment halves the batch down to the minimum.
            var totalBulkItems = (count > 1000000) ? 60 : count / 16667;
            var expectedTime = new TimeSpan(0, 0, 0, totalBulkItems);
            var batch = MinBulkBatchDownloadSize;

            const string path = @"C:\DSM\BulkLoadFiles\ServiceEvents.csv";
            try
            {
                // Each request starts after currentId, the highest id of the previous reply. A
                // MaxId of -1 means nothing is left. totalReceived grows by the requested size,
                // not by the rows returned, so progress can pass count and end the loop.
                while (count > 0 && totalReceived < count && !ServiceAccess.ConnectionLost)
                {
                    var start = DateTime.Now;

                    var wcfBulkData = service.GetBulkServiceEvents(territory, serviceProvider,
                        currentId, batch, ConfigurationData.UserName);
                    var elapsedTime = DateTime.Now - start;
                    if (wcfBulkData.MaxId == -1)
                    {
                        break;
                    }
                    totalReceived += batch;
                    currentId = wcfBulkData.MaxId;
                    // The file is overwritten in UTF-16 on every pass and closed before the local
                    // bulk import reads it from the same path.
                    using (var file = new StreamWriter(path, false, Encoding.Unicode))
                    {
                        file.Write(wcfBulkData.Data);
                        file.Flush();
                    }
                    DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceEventProcess>().Call(x => x.BulkLoadServiceEventsFromFile(path));

                    OnProgress(totalReceived, count, TranslationDictionary.GetText("SYNC_DOWNLOADED")
                                                          + " " + totalReceived + @"/" + count + " " + TranslationDictionary.GetText("SYNC_SERVICEEVENT") + @"(s)");
                    // The new size averages the current size with the size scaled by target time
                    // over actual time. For example, 10,000 rows with a 30 s target taking 60 s
                    // give (10000+5000)/2 = 7500, then the minimum is applied.
                    var adjBatch = (batch + (int) (batch*(expectedTime.TotalSeconds/elapsedTime.TotalSeconds)))/2;
                    batch = adjBatch < MinBulkBatchDownloadSize ? MinBulkBatchDownloadSize : adjBatch;
                }
            }
            finally
            {
                // The temporary file is deleted whether the loop ends normally or throws.
                System.IO.File.Delete(path);
            }
            //finish up

            if (ServiceAccess.ConnectionLost)
            {
                // Tracking is not updated after a lost connection, and Start rolls back the
                // transaction.
                OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null);
                return;
            }
            DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.SaveDataUpdateTrackingFromBulkLoad("ServiceEvent", seqnum, territoryList));
        }

        #endregion Common Methods

        #region Create Entities
        
        /// <summary>
        /// Stores one batch inside a single transaction; any exception rolls it back and is
        /// rethrown. Service events are mapped to download contracts, missing devices are fetched
        /// first, and the in-memory sequence numbers are advanced. Every sequence-number entry is
        /// then saved back to tracking.
        /// </summary>
        private void SaveServiceEvents(IEnumerable<ServiceEvent> serviceEvents, ref List<SequenceNumberData> sequenceNumbers, IDeviceService service)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var serviceEventProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceEventProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            var territoryProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
            var deviceProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            try
            {
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var serviceEvent in serviceEvents)
                {
                    // Handle if the service event is missing the device's server id
                    DeviceIdLogger.LogIfNull(serviceEvent.DeviceServerId, serviceEvent, _logger);
                    var serviceEventDownload = new ServiceEventDownloadContract
                    {
                        DeviceServerId = serviceEvent.DeviceServerId,
                        ServiceEventFile = serviceEvent.File,
                        ServerId = serviceEvent.ServerId.Value,
                        EventType = serviceEvent.EventType,
                        TimeStamp = serviceEvent.TimeStamp,
                        Result = serviceEvent.Result,
                        SequenceNumber = serviceEvent.SequenceNumber,
                        TechnicianId = serviceEvent.TechnicianId,
                        DocumentLocation = serviceEvent.DocumentLocation,
                        ServiceTasks = new List<Tuple<string, DateTime, DateTime?, bool?>>()
                    };
                    foreach (var st in serviceEvent.ServiceTasks)
                    {
                        var newSt = new Tuple<string, DateTime, DateTime?, bool?>(st.TaskType, st.TimeStamp, st.TimeSpan, st.Result);
                        serviceEventDownload.ServiceTasks.Add(newSt);
                    }
                    // A device not yet stored locally is fetched from the server and saved before
                    // its event. The call is given copies of the provider/territory pairs with
                    // SequenceNumber left at its default.
                    if (!deviceProcess.Call(x => x.GetDeviceByServerIdExists(serviceEvent.DeviceServerId)))
                    {
                        var seqNum = sequenceNumbers.Select(x => new SequenceNumberData { ServiceProviderId = x.ServiceProviderId, ServiceTerritory = x.ServiceTerritory }).ToList();
                        var device = service.GetDeviceByServerID(serviceEvent.DeviceServerId, seqNum, ConfigurationData.UserName);
                        DeviceExtensions.SaveDeviceWithoutProposedCustomerChangeDataUpdate(device);
                    }

                    serviceEventProcess.Call(x => x.AddUpdateServiceEventDownload(serviceEventDownload));

                    //update sequence number
                    foreach (var sp in serviceEvent.ServiceProviders)
                    {
                        // Only entries exactly matching a provider/territory pair on the event are
                        // advanced, and only upward. For example, entry 40 and event 45 give 45,
                        // while entry 50 stays 50.
                        var seq = sequenceNumbers.FirstOrDefault(x => x.ServiceProviderId == sp.ServiceProviderId && x.ServiceTerritory == sp.ServiceTerritory);
                        if (seq != null && seq.SequenceNumber < serviceEvent.SequenceNumber)
                        {
                            seq.SequenceNumber = serviceEvent.SequenceNumber;
                        }
                    }
                }
                // Each entry reuses the tracking record for its pair or starts a new one. An entry
                // with a null territory matches a record that has no territory. The territory
                // entity is looked up again for every entry.
                var updates = dataUpdateTrackingProcess.Call(x => x.GetByType("ServiceEvent"));
                foreach (var snd in sequenceNumbers)
                {
                    var update = updates.FirstOrDefault(x => x.ServiceProviderId == snd.ServiceProviderId
                                  && x.Territory?.ServiceTerritory == snd.ServiceTerritory) ??
                                  dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                    update.DataType = "ServiceEvent";
                    update.Territory = territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(snd.ServiceTerritory, snd.ServiceProviderId));
                    update.ServiceProviderId = snd.ServiceProviderId;
                    update.SequenceNumber = snd.SequenceNumber;
                    dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(update));
                }
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }

        #endregion Create Entities
    }
}
