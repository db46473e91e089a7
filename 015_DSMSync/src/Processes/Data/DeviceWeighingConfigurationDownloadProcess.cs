/*
 * Downloads device weighing configurations from the server into local storage, either as a bulk
 * file load or as batches tracked by sequence number. Start chooses the path: bulk runs inside one
 * transaction and falls back to batches if it throws. The batched path builds a list of
 * per-provider sequence numbers, and Get and SaveDeviceWeighingConfigurations update that list in
 * place as each batch is saved. Both paths finish by writing the reached positions to the data
 * update tracking rows for "DeviceWeighingConfiguration". Both also stop early once
 * ServiceAccess.ConnectionLost is set.
 */
namespace DSMSync.Processes.Data {
    using Castle.Core.Logging;
    using BELDAVIK.WPF.Core.Common;
    using DSMApplication.Service.Utilities;
    using DSMUtilities;
    using static DSMUtilities.Utilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using VALTEMEX.Service.Proxy;
    using PRIRONOR.CastleWindsor.Extensions;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using ServiceProvider = DSMUtilities.Utilities.ServiceProvider;

    /// <summary>
    /// A sync process, configured with the NoCache lifestyle, whose logger is used only to report
    /// configurations that arrive without a device server id.
    /// </summary>
    internal class DeviceWeighingConfigurationDownloadProcess : DataProcessBase {
        private readonly ILogger _logger;
        public DeviceWeighingConfigurationDownloadProcess(ILogger logger) :
            base(ServiceLifeStyle.NoCache) {
            _logger = logger;
        }

        /// <summary>
        /// Builds the starting positions for a batched download: one entry per tracking row the
        /// user may see, plus a zero entry for each of the user's providers that has no row yet.
        /// </summary>
        internal static List<SequenceNumberData> GetSequenceNumberData() {
            List<ServiceProvider> providers = DSMUtilities.Utilities.GetServiceProvidersForUser(ConfigurationData.UserName);

            List<SequenceNumberData> seqNumberData = new List<SequenceNumberData>();
            // A tracking row is kept if it has no territory, or if any provider of the user has
            // the same territory name. Only the territory is compared here, not the provider id.
            foreach(IDataUpdateTracking update in Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByType("DeviceWeighingConfiguration"))) {
                bool found = false;
                if(update.Territory != null) {
                    foreach(ServiceProvider provider in providers) {
                        if(provider.ServiceTerritory == update.Territory.ServiceTerritory) {
                            found = true;
                        }
                    }
                }

                if(update.Territory == null || found) {
                    SequenceNumberData updSeqData = new SequenceNumberData {
                            SequenceNumber = update.SequenceNumber,
                            ServiceProviderId = update.ServiceProviderId,
                            ServiceTerritory = update.Territory?.ServiceTerritory
                        };
                    seqNumberData.Add(updSeqData);
                }
            }
            // Example: providers A/North and B/South, and tracking rows A/North at 40 and one
            // without territory at 12. The result is A/North 40, the territory-less row at 12, and
            // B/South 0, so B/South downloads from the start.
            foreach(ServiceProvider provider in providers) {
                // This match ignores case and needs both provider id and territory to agree. A
                // tracking row with a null territory never matches here.
                if(!seqNumberData.Any(seqData => provider.ServiceProviderId.Equals(seqData.ServiceProviderId, StringComparison.InvariantCultureIgnoreCase) && provider.ServiceTerritory.Equals(seqData.ServiceTerritory, StringComparison.InvariantCultureIgnoreCase))) {
                    SequenceNumberData seqData = new SequenceNumberData {
                        SequenceNumber = 0,
                        ServiceProviderId = provider.ServiceProviderId,
                        ServiceTerritory = provider.ServiceTerritory
                    };
                    seqNumberData.Add(seqData);
                }
            }
            return seqNumberData;
        }

        public override string MessageKey {
            get { return $"{TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION")} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}"; }
        }

        public override ProcessTypes ProcessType {
            get { return ProcessTypes.DeviceWeighingConfigurationDownload; }
        }

        /// <summary>
        /// Device download is listed because each saved configuration points at a device by server
        /// id. The upload is listed along with instrument type download and data deletion.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies {
            get {
                return new List<ProcessTypes> {
                        ProcessTypes.DeviceDownload,
                        ProcessTypes.DeviceWeighingConfigurationUpload,
                        ProcessTypes.InstrumentTypeDownload,
                        ProcessTypes.DeleteData
                    };
            }
        }

        /// <summary>
        /// count is the number of configurations expected. With zero, the process completes at once
        /// with the "none available" message and opens no service clients.
        /// </summary>
        public override void Start(int count) {
            if(count == 0) {
                OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}", false);
                return;
            }

            OnStarted($"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION")}(s)");
            IDeviceWeighingConfigurationService service = InitializeServiceClient<IDeviceWeighingConfigurationService>();
            IDeviceService deviceService = InitializeServiceClient<IDeviceService>();
            try {
                // Bulk loading is tried only when the tracking process allows it for this type
                // with "Device" as the related type. It also requires that no locally changed
                // configurations exist, since the bulk path does not merge local edits.
                if(Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetCanBulkLoad("DeviceWeighingConfiguration", new List<string>{"Device"}))) {
                    if(!Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>().Call(x => x.GetChangedDeviceWeighingConfigurationsExist())) {
                        IProxy<ITransactionProcess> proxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
                        try {
                            // The whole bulk load runs in one transaction, so a lost connection or
                            // an exception discards every page written so far.
                            proxy.Call(x => x.BeginTransaction());
                            GetBulkDeviceWeighingConfigurations(count, service);
                            if(ServiceAccess.ConnectionLost) {
                                // On a lost connection the bulk method has already raised the
                                // error event, so only the rollback is done here.
                                proxy.Call(x => x.Rollback());
                            } else {
                                proxy.Call(x => x.Commit());
                                OnCompleted($"{count} {TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION")}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
                            }
                        } catch(Exception) {
                            // After rolling back, the batched download runs as a fallback. Any
                            // exception it throws reaches the outer catch below.
                            proxy.Call(x => x.Rollback());
                            //bulk not working, fall back to batched
                            GetBatchedDeviceWeighingConfigurations(count, service, deviceService);
                        }
                    } else {
                        GetBatchedDeviceWeighingConfigurations(count, service, deviceService);
                    }
                } else {
                    GetBatchedDeviceWeighingConfigurations(count, service, deviceService);
                }
            } catch(Exception e) {
                // The error is reported and the exception is rethrown, so the caller also sees the
                // failure.
                OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION")}s", e, true);
                throw;
            }
        }

        /// <summary>
        /// Fetches the next page of up to numberToGet configurations after the given sequence
        /// numbers, saves it, and reports progress. It returns how many arrived, which the caller
        /// uses to decide whether to continue. sequenceNumbers is advanced in place by the save.
        /// </summary>
        private int Get(int current, int totalCount, int numberToGet, ref List<SequenceNumberData> sequenceNumbers, IDeviceWeighingConfigurationService service, IDeviceService deviceService) {
            IList<DeviceWeighingConfiguration> deviceWeighingConfigurations = service.GetBatchDeviceWeighingConfigurationData(sequenceNumbers, numberToGet, ConfigurationData.UserName);
            if(deviceWeighingConfigurations.Any()) {
                SaveDeviceWeighingConfigurations(deviceWeighingConfigurations, ref sequenceNumbers, deviceService);
                current += deviceWeighingConfigurations.Count;
                OnProgress(current, totalCount, $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current}/{totalCount} {TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION")}(s)");
            }

            return deviceWeighingConfigurations.Count;
        }

        /// <summary>
        /// Downloads in pages of BatchDownloadSize until a page comes back short. countGot starts
        /// at 1 only so the loop runs at least once.
        /// </summary>
        private void GetBatchedDeviceWeighingConfigurations(int count, IDeviceWeighingConfigurationService service, IDeviceService deviceService) {
            int batchSize = BatchDownloadSize;
            int got = 0;
            int countGot = 1;

            List<SequenceNumberData> sequenceNumbers = GetSequenceNumberData();

            while(countGot > 0 && count > 0 && !ServiceAccess.ConnectionLost) {
                countGot = Get(got, count, batchSize, ref sequenceNumbers, service, deviceService);
                got += countGot;
                // A short page means the server has nothing more. Example: count 250 and batchSize
                // 100 give pages of 100, 100 and 50, then the loop stops with got at 250.
                if(countGot < batchSize) {
                    break;
                }
            }

            if(ServiceAccess.ConnectionLost) {
                OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
            } else {
                OnCompleted($"{got} {TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION")}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
            }
        }

        /// <summary>
        /// Pages through a server-side export by id, writes each page to a CSV file, and has the
        /// local process load that file. Tracking is saved once at the end from a single server
        /// sequence number.
        /// </summary>
        private void GetBulkDeviceWeighingConfigurations(int count, IDeviceWeighingConfigurationService service) {
            string territories = string.Empty;
            string providers = string.Empty;
            List<ITerritory> territoryList = new List<ITerritory>();
            IProxy<ITerritoryProcess> process = Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
            foreach(ServiceProvider p in DSMUtilities.Utilities.GetServiceProvidersForUser(ConfigurationData.UserName)) {
                // Territories and provider ids are joined with "|" in matching order, e.g.
                // "North|South" and "A|B". The trailing bar is cut off below.
                territories += $"{p.ServiceTerritory}|";
                providers += $"{p.ServiceProviderId}|";
                territoryList.Add(process.Call(x => x.GetTerritoryByNameAndProviderId(p.ServiceTerritory, p.ServiceProviderId)));
            }
            // With no providers, LastIndexOf returns -1 and Substring throws. Start catches that,
            // rolls back and takes the batched path.
            territories = territories.Substring(0, territories.LastIndexOf("|"));
            providers = providers.Substring(0, providers.LastIndexOf("|"));
            // The server sequence number is read before any page is fetched. It is stored in
            // tracking only after every page has loaded.
            int sequenceNumber = service.GetBulkDeviceWeighingConfigurationSequenceNumber(territories, providers);
            int maxId = 0;
            int counted = 0;
            TimeSpan desiredTime = new TimeSpan(0, 0, 0, 10);
            // The first page asks for a hundred times the normal batch size. Later pages adjust
            // that size to the measured time.
            int batchSize = BatchDownloadSize * 100;
            try {
                while(count > 0 && counted < count && !ServiceAccess.ConnectionLost) {
                    DateTime start = DateTime.Now;
                    BulkLoadData data = service.GetBulkDeviceWeighingConfigurations(territories, providers, maxId, batchSize, ConfigurationData.UserName);
                    TimeSpan runTime = DateTime.Now - start;
                    // A MaxId of -1 from the server marks the end of the data.
                    if(data.MaxId == -1) {
                        break;
                    }
                    // The requested batch size is added, not the number of rows received. The loop
                    // therefore ends when the requested totals reach count, or when the server
                    // signals the end.
                    counted += batchSize;
                    maxId = data.MaxId;

                    // The file is overwritten for each page (append is false) and written as
                    // UTF-16. The load call below reads it before the next page replaces it.
                    using(StreamWriter sw = new StreamWriter("C:\\DSM\\BulkLoadFiles\\DeviceWeighingConfigurations.csv", false, System.Text.Encoding.Unicode)) {
                        sw.Write(data.Data);
                        sw.Flush();
                    }
                    Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>().Call(x => x.BulkLoadDeviceWeighingConfigurationsFromFile(@"C:\DSM\BulkLoadFiles\DeviceWeighingConfigurations.csv"));

                    OnProgress(counted, count, $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {counted}/{count} {TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION")}(s)");
                    // The batch size is averaged with the size that would have taken 10 seconds.
                    // Example: 1000 rows in 20 s give (1000 + 500) / 2 = 750, and 1000 rows in 5 s
                    // give (1000 + 2000) / 2 = 1500.
                    batchSize = (batchSize + (int)(batchSize * (desiredTime.TotalSeconds / runTime.TotalSeconds))) / 2;
                }
            } finally {
                // The file is deleted even when a page or load throws.
                System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\DeviceWeighingConfigurations.csv");
            }

            if(ServiceAccess.ConnectionLost) {
                OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
            } else {
                // Tracking is saved only when the connection held. It records the pre-read
                // sequence number for every territory the user has.
                Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.SaveDataUpdateTrackingFromBulkLoad("DeviceWeighingConfiguration", sequenceNumber, territoryList));
            }
        }

        /// <summary>
        /// Saves one page in a single transaction: each configuration, its device if not yet stored
        /// locally, and the new tracking positions. Any failure rolls back the whole page and
        /// rethrows.
        /// </summary>
        private void SaveDeviceWeighingConfigurations(IEnumerable<DeviceWeighingConfiguration> deviceWeighingConfigurations, ref List<SequenceNumberData> sequenceNumbers, IDeviceService service) {
            IProxy<ITransactionProcess> process = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IDeviceWeighingConfigurationProcess> dwcProcess = Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>();
            IProxy<IDataUpdateTrackingProcess> duProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            IProxy<ITerritoryProcess> territoryProcess = Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
            IProxy<IDeviceProcess> deviceProcess = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            try {
                process.Call(x => x.BeginTransaction());
                foreach(DeviceWeighingConfiguration deviceWeighingConfiguration in deviceWeighingConfigurations) {
                    // Configurations without a device server id are logged but still processed.
                    DeviceIdLogger.LogIfNull(deviceWeighingConfiguration.DeviceServerId, deviceWeighingConfiguration, _logger);
                    DeviceWeighingConfigurationContract clientDeviceWeighingConfiguration = new DeviceWeighingConfigurationContract(
                        deviceWeighingConfiguration.ServerId.Value, deviceWeighingConfiguration.DeviceServerId, deviceWeighingConfiguration.Name, deviceWeighingConfiguration.Capacity1,
                        deviceWeighingConfiguration.Capacity2, deviceWeighingConfiguration.Capacity3, deviceWeighingConfiguration.Capacity4, deviceWeighingConfiguration.D1,
                        deviceWeighingConfiguration.D2, deviceWeighingConfiguration.D3, deviceWeighingConfiguration.D4, deviceWeighingConfiguration.E1,
                        deviceWeighingConfiguration.E2, deviceWeighingConfiguration.E3, deviceWeighingConfiguration.E4, deviceWeighingConfiguration.RangeType,
                        deviceWeighingConfiguration.Class, deviceWeighingConfiguration.UnitOfMeasure, deviceWeighingConfiguration.InstrumentType,
                        deviceWeighingConfiguration.Ranges, false, deviceWeighingConfiguration.CellId);

                    // If the referenced device is not stored locally, it is fetched from the
                    // server and saved first. The call receives copies of the entries with
                    // provider and territory set but no sequence number given.
                    if(!deviceProcess.Call(x => x.GetDeviceByServerIdExists(deviceWeighingConfiguration.DeviceServerId))) {
                        SequenceNumberData[] sNums = sequenceNumbers.Select(x => new SequenceNumberData { ServiceProviderId = x.ServiceProviderId, ServiceTerritory = x.ServiceTerritory }).ToArray();
                        DSMSync.Entities.DeviceExtensions.SaveDeviceWithoutProposedCustomerChangeDataUpdate(service.GetDeviceByServerID(deviceWeighingConfiguration.DeviceServerId, sNums, ConfigurationData.UserName));
                    }

                    dwcProcess.Call(x => x.AddUpdateDeviceWeighingConfigurationDownload(clientDeviceWeighingConfiguration));

                    // Each provider/territory entry the configuration belongs to is raised to the
                    // configuration's sequence number, if that is higher. The list therefore ends
                    // the page at the highest number seen per entry.
                    foreach(ServiceTerritoryData sp in deviceWeighingConfiguration.ServiceProviders) {
                        SequenceNumberData sData = sequenceNumbers.FirstOrDefault(x => x.ServiceProviderId == sp.ServiceProviderId && x.ServiceTerritory == sp.ServiceTerritory);
                        if(sData != null) {
                            if(sData.SequenceNumber < deviceWeighingConfiguration.SequenceNumber) {
                                sData.SequenceNumber = (int)deviceWeighingConfiguration.SequenceNumber;
                            }
                        }
                    }
                }

                // Every entry in the list is written back, creating a tracking row where none
                // matches by provider id and territory name. The next batch request then starts
                // after the saved positions.
                IList<IDataUpdateTracking> updates = duProcess.Call(x => x.GetByType("DeviceWeighingConfiguration"));
                foreach(SequenceNumberData snd in sequenceNumbers) {
                    IDataUpdateTracking update = updates.FirstOrDefault(x => x.ServiceProviderId == snd.ServiceProviderId && x.Territory?.ServiceTerritory == snd.ServiceTerritory);
                    if(update == null) {
                        update = duProcess.Call(x => x.InitializeDataUpdateTracking());
                    }
                    update.DataType = "DeviceWeighingConfiguration";
                    update.Territory = territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(snd.ServiceTerritory, snd.ServiceProviderId));
                    update.ServiceProviderId = snd.ServiceProviderId;
                    update.SequenceNumber = snd.SequenceNumber;

                    duProcess.Call(x => x.SaveDataUpdateTracking(update, true));
                }

                process.Call(x => x.Commit());
            } catch(Exception) {
                // The rollback covers the configurations, devices and tracking rows of this page
                // only. Earlier pages were committed in their own transactions.
                process.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
