/*
 * Downloads device barcode configurations from the server service into the local store for the
 * current user's service providers and territories. Start picks one of two paths. The bulk path
 * pulls large CSV chunks by id, loads them through a file and runs inside one transaction. The
 * batched path repeatedly requests records past per-provider sequence numbers and saves each batch
 * in its own transaction. Bulk is tried only when bulk loading is allowed and
 * GetChangedDeviceBarcodeConfigurationsExist reports false; if it throws, Start rolls back and
 * falls back to batched. Both paths record progress in data update tracking rows of type
 * "DeviceBarcodeConfiguration".
 */
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Entities;
using DSMUtilities;
using static DSMUtilities.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using ServiceProvider = DSMUtilities.Utilities.ServiceProvider;

namespace DSMSync.Processes.Data
{
    class DeviceBarcodeConfigurationDownloadProcess : DataProcessBase {

        private readonly ILogger _logger;
        /// <summary>
        /// Translation key used in every progress, completion and error message of this process.
        /// </summary>
        private const string SYNC_MESSAGE_TEXT = "SYNC_DEVICEBARCODECONFIGURATION";
        public DeviceBarcodeConfigurationDownloadProcess(ILogger logger) : base(ServiceLifeStyle.Reuse) {
            _logger = logger;
        }

        /// <summary>
        /// Builds the sequence list the batched download sends to the server. Existing tracking
        /// rows come first, then a zero-sequence entry for each of the user's provider/territory
        /// pairs that has no row yet, so the server starts those pairs from the beginning.
        /// </summary>
        internal static List<ServiceTerritoryProviderContract> GetSequenceNumberData()
        {
            List<ServiceProvider> providers = DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName);
            List<ServiceTerritoryProviderContract> sequenceNumbers = new List<ServiceTerritoryProviderContract>();

            foreach (IDataUpdateTracking sn in Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(s => s.GetByType("DeviceBarcodeConfiguration"))) {
                bool existing = false;
                // A tracking row is kept when its territory name matches any of the user's
                // providers' territories; the provider id is not compared here.
                if (sn.Territory != null) {
                    foreach (ServiceProvider provider in providers) {
                        if (provider.ServiceTerritory == sn.Territory.ServiceTerritory) {
                            existing = true;
                        }
                    }
                }
                // Rows with no territory are kept as well, carrying a null Territory.
                if (sn.Territory == null || existing) {
                    ServiceTerritoryProviderContract sequenceData = new ServiceTerritoryProviderContract() {
                        SequenceNumber = sn.SequenceNumber,
                        ProviderNumber = sn.ServiceProviderId,
                        Territory = sn.Territory?.ServiceTerritory
                    };
                    sequenceNumbers.Add(sequenceData);
                }
            }

            foreach (ServiceProvider provider in providers) {
                // Pairs are compared case-insensitively. A row with a null Territory never
                // matches, so each provider still gets its own zero entry.
                if (!sequenceNumbers.Any(seqData => provider.ServiceProviderId.Equals(seqData.ProviderNumber, StringComparison.InvariantCultureIgnoreCase) && provider.ServiceTerritory.Equals(seqData.Territory, StringComparison.InvariantCultureIgnoreCase))) {
                    var newsd = new ServiceTerritoryProviderContract() {
                        SequenceNumber = 0,
                        ProviderNumber = provider.ServiceProviderId,
                        Territory = provider.ServiceTerritory
                    };
                    sequenceNumbers.Add(newsd);
                }
            }


            return sequenceNumbers;
        }

        public override String MessageKey
        {
            get
            {
                return (TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"));
            }
        }

        public override ProcessTypes ProcessType
        {
            get
            {
                return ProcessTypes.DeviceBarcodeConfigurationDownload;
            }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>() { ProcessTypes.DeviceDownload, ProcessTypes.DeviceBarcodeConfigurationUpload, ProcessTypes.BarcodeInstrumentTypeDownload, ProcessTypes.DeleteData };
            }
        }

        public override void Start(Int32 count)
        {
            // With nothing to download, the process completes at once without opening any service
            // client.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "(s)");
            IDeviceBarcodeConfigurationService service = InitializeServiceClient<IDeviceBarcodeConfigurationService>();
            IDeviceService deviceService = InitializeServiceClient<IDeviceService>();

            try
            {
                // Bulk loading is allowed only if the tracking process permits it for this type
                // together with "Device", and only when no local configuration is reported as
                // changed.
                if (Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(c => c.GetCanBulkLoad("DeviceBarcodeConfiguration", new List<String>() { "Device" }))) {
                    if (Proxy.Current.Factory.CreateProxy <IDeviceBarcodeConfigurationProcess>().Call(c => c.GetChangedDeviceBarcodeConfigurationsExist()) == false)
                    {
                        IProxy<ITransactionProcess> transaction = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
                        try
                        {
                            // The whole bulk load shares this one transaction, so a failure part
                            // way leaves the local data as it was before.
                            transaction.Call(c => c.BeginTransaction());
                            GetBulkDeviceBarcodeConfigurations(count, service);
                            // GetBulkDeviceBarcodeConfigurations has already raised OnError for a
                            // lost connection, so this only undoes the partial load.
                            if (ServiceAccess.ConnectionLost)
                            {
                                transaction.Call(c => c.Rollback());
                                return;
                            }
                            transaction.Call(c => c.Commit());
                            OnCompleted(count.ToString() + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                            return;
                        }
                        catch
                        {
                            // Any failure in the bulk path is swallowed after rollback and the
                            // batched path retries the whole download. Exceptions from that retry
                            // reach the outer catch below.
                            transaction.Call(c => c.Rollback());
                            GetBatchedDeviceBarcodeConfigurations(count, service, deviceService);
                            return;
                        }
                    }
                }
                GetBatchedDeviceBarcodeConfigurations(count, service, deviceService);

            }
            catch (Exception ex)
            {
                // Reports the failure and rethrows, so the caller still sees the exception.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Downloads one batch past the current sequence numbers, saves it and reports progress. It
        /// returns the number received; current is a copy, so the caller keeps its own running
        /// total.
        /// </summary>
        private Int32 Get(Int32 current, Int32 totalCount, Int32 numberToGet, ref List<ServiceTerritoryProviderContract> sequenceNumbers, IDeviceBarcodeConfigurationService service,
                          IDeviceService deviceService)
        {
            IList<DeviceBarcodeConfiguration> deviceBarcodeConfigurations = service.GetBatchDeviceBarcodeConfigurationData(sequenceNumbers, numberToGet, DSMUtilities.Utilities.ConfigurationData.UserName);
            if (deviceBarcodeConfigurations.Any())
            {
                SaveDeviceBarcodeConfigurations(deviceBarcodeConfigurations, ref sequenceNumbers, deviceService);
                current = current + deviceBarcodeConfigurations.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" +
                    totalCount.ToString() + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "(s)");
            }

            return deviceBarcodeConfigurations.Count;
        }

        private void GetBatchedDeviceBarcodeConfigurations(Int32 count, IDeviceBarcodeConfigurationService service, IDeviceService deviceService)
        {
            Int32 numberToGet = BatchDownloadSize;
            Int32 current = 0;
            // Starts at 1 only so the loop runs at least once.
            Int32 numberGotThisSession = 1;

            // SaveDeviceBarcodeConfigurations raises entries of this list in place after each
            // batch, so every request continues where the previous one stopped.
            List<ServiceTerritoryProviderContract> sequenceNumbers = GetSequenceNumberData();

            while (numberGotThisSession > 0 && count > 0 && !ServiceAccess.ConnectionLost)
            {

                //Get number returned
                numberGotThisSession = Get(current, count, numberToGet, ref sequenceNumbers, service, deviceService);
                current = current + numberGotThisSession;
                // A batch smaller than the requested size is taken as the last one. For example,
                // with a batch size of 50, receiving 50 then 12 ends after two requests.
                if (numberGotThisSession < numberToGet) { break; }
            }

            // A lost connection ends the loop and is reported as an error instead of completion.
            if (ServiceAccess.ConnectionLost)
            {
                OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                return;
            }

            OnCompleted(current.ToString() + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
        }

        private void GetBulkDeviceBarcodeConfigurations(Int32 count, IDeviceBarcodeConfigurationService service) {
            // These entries carry only territory and provider; they identify the user's data for
            // the bulk calls.
            List<ServiceTerritoryProviderContract> sequenceNumbers = new List<ServiceTerritoryProviderContract>();
            List<ITerritory> territoryList = new List<ITerritory>();
            IProxy<ITerritoryProcess> tProcess = Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
            foreach (ServiceProvider provider in DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName)) {
                sequenceNumbers.Add(new ServiceTerritoryProviderContract() {
                    Territory = provider.ServiceTerritory,
                    ProviderNumber = provider.ServiceProviderId
                });
                // The local territory for each pair is collected up front for the tracking update
                // at the end.
                territoryList.Add(tProcess.Call(x => x.GetTerritoryByNameAndProviderId(provider.ServiceTerritory, provider.ServiceProviderId)));
            }
            // The sequence number is fetched before any data, so the tracking saved afterwards
            // matches the point the download started from.
            Int32 bulkSequenceNumber = service.GetBulkDeviceBarcodeConfigurationSequenceNumber(sequenceNumbers.ToArray());
            Int32 startId = 0;
            Int32 totalSoFar = 0;
            TimeSpan desiredWaitTime = new TimeSpan(0, 0, 0, 10);
            // First chunk size is 100 batches; it is then adjusted after every chunk.
            Int32 numberToGet = BatchDownloadSize * 100;
            try {
                while (count > 0 && totalSoFar < count && !ServiceAccess.ConnectionLost) {
                    DateTime start = DateTime.Now;
                    BulkLoadData data = service.GetBulkDeviceBarcodeConfigurations(sequenceNumbers.ToArray(), startId, numberToGet, DSMUtilities.Utilities.ConfigurationData.UserName);
                    TimeSpan timeSpan = (DateTime.Now - start);
                    // A MaxId of -1 means the server has no more rows past startId.
                    if (data.MaxId == -1) { break; }
                    // Progress counts the requested chunk size, not the rows in data. The next
                    // chunk starts after the highest id just returned.
                    totalSoFar = totalSoFar + numberToGet;
                    startId = data.MaxId;
                    //save data to file:
                    using (StreamWriter writer = new StreamWriter(@"C:\DSM\BulkLoadFiles\DeviceBarcodeConfigurations.csv", false, Encoding.Unicode)) {
                        writer.Write(data.Data);
                        writer.Flush();
                    }
                    Proxy.Current.Factory.CreateProxy<IDeviceBarcodeConfigurationProcess>().Call(x => x.BulkLoadDeviceBarcodeConfigurationsFromFile(@"C:\DSM\BulkLoadFiles\DeviceBarcodeConfigurations.csv"));
                    OnProgress(totalSoFar, count, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + totalSoFar.ToString() + "/" + count.ToString() + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "(s)");
                    // Aims each request at about ten seconds by averaging the current size with
                    // the size scaled by 10 / elapsed seconds. For example, 10000 rows in 5 s
                    // gives (10000 + 20000) / 2 = 15000; in 20 s it gives (10000 + 5000) / 2 =
                    // 7500.
                    numberToGet = (numberToGet + (Int32)(numberToGet * (desiredWaitTime.TotalSeconds / timeSpan.TotalSeconds))) / 2;
                }
            } finally {
                // The chunk file is removed whether the loop ends normally or by an exception.
                System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\DeviceBarcodeConfigurations.csv");
            }
            // On a lost connection tracking is not saved, so the next run does not treat this
            // download as done.
            if (ServiceAccess.ConnectionLost) {
                OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                return;
            }
            // The tracking rows for all the user's territories are saved with the sequence number
            // taken before the download.
            Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.SaveDataUpdateTrackingFromBulkLoad("DeviceBarcodeConfiguration", bulkSequenceNumber, territoryList));
        }

        /// <summary>
        /// Saves one batch and the advanced sequence numbers in a single transaction. Any exception
        /// rolls it back and is rethrown to Start's outer catch.
        /// </summary>
        private void SaveDeviceBarcodeConfigurations(IEnumerable<DeviceBarcodeConfiguration> deviceBarcodeConfigurations, ref List<ServiceTerritoryProviderContract> sequenceNumbers,
                                                     IDeviceService service) {
            IProxy<ITransactionProcess> tProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IDeviceBarcodeConfigurationProcess> bconfigProcess = Proxy.Current.Factory.CreateProxy<IDeviceBarcodeConfigurationProcess>();
            IProxy<IDataUpdateTrackingProcess> dataProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            IProxy<ITerritoryProcess> territoryProcess = Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
            IProxy<IDeviceProcess> deviceProcess = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            try {
                tProcess.Call(c => c.BeginTransaction());

                foreach (DeviceBarcodeConfiguration deviceBarcodeConfiguration in deviceBarcodeConfigurations) {
                    // A missing device id is only logged here; the configuration is still
                    // processed.
                    DeviceIdLogger.LogIfNull(deviceBarcodeConfiguration.DeviceId, deviceBarcodeConfiguration, _logger);
                    DeviceBarcodeConfiguration serverDeviceBarcodeConfi = deviceBarcodeConfiguration;
                    VALTEMEX.Client.BELDAVIK.Contracts.DeviceBarcodeConfigurationContract clientDeviceBarcodeConfyConfi = new VALTEMEX.Client.BELDAVIK.Contracts.DeviceBarcodeConfigurationContract() {
                        ServerId = serverDeviceBarcodeConfi.ServerId.Value,
                        DeviceServerId = serverDeviceBarcodeConfi.DeviceId,
                        BarcodeInstrumentType = serverDeviceBarcodeConfi.BarcodeInstrumentType,
                        CustomConfiguration = false
                    };
                    
                    // If the referenced device is not stored locally, it is fetched from the
                    // device service and saved first, so the configuration has a device to belong
                    // to.
                    if (!deviceProcess.Call(x => x.GetDeviceByServerIdExists(serverDeviceBarcodeConfi.DeviceId))) {
                        List<SequenceNumberData> seqNums = sequenceNumbers.Select(x => new SequenceNumberData() {
                            ServiceProviderId = x.ProviderNumber,
                            ServiceTerritory = x.Territory
                        }).ToList();

                        Device device = service.GetDeviceByServerID(serverDeviceBarcodeConfi.DeviceId, seqNums, DSMUtilities.Utilities.ConfigurationData.UserName);
                        device.SaveDeviceWithoutProposedCustomerChangeDataUpdate();
                    }
                    bconfigProcess.Call(c => c.AddUpdateDeviceBarcodeConfigurationDownload(clientDeviceBarcodeConfyConfi));
                    //Grab the sequence number and store it.

                    foreach (ServiceTerritoryData sp in serverDeviceBarcodeConfi.ServiceProviders) {
                        // Each provider/territory on the record moves its entry up to the record's
                        // sequence number, never down. Matching here is case-sensitive, unlike in
                        // GetSequenceNumberData.
                        ServiceTerritoryProviderContract seqNum = sequenceNumbers.FirstOrDefault(x => x.ProviderNumber == sp.ServiceProviderId && x.Territory == sp.ServiceTerritory);
                        if (seqNum != null && seqNum.SequenceNumber < serverDeviceBarcodeConfi.SequenceNumber) {
                            seqNum.SequenceNumber = (Int32)serverDeviceBarcodeConfi.SequenceNumber;
                        }
                    }

                }

                // Existing tracking rows are read once, after all records are saved, and then
                // updated or created for every entry in the list.
                IList<IDataUpdateTracking> seqNumbers = dataProcess.Call(c => c.GetByType("DeviceBarcodeConfiguration"));

                foreach (ServiceTerritoryProviderContract snd in sequenceNumbers) {
                    // A row matches on provider id and territory name; a row with no territory
                    // only matches an entry whose Territory is null.
                    IDataUpdateTracking sn = seqNumbers.FirstOrDefault(x => x.ServiceProviderId == snd.ProviderNumber && x.Territory?.ServiceTerritory == snd.Territory);

                    if (sn == null) {
                        // A pair with no tracking row yet gets a new one, filled in below.
                        sn = dataProcess.Call(d => d.InitializeDataUpdateTracking());
                    }

                    IDataUpdateTracking update = sn;
                    update.DataType = "DeviceBarcodeConfiguration";
                    // The territory is looked up again by name and provider, so both new and
                    // existing rows point at the local territory record.
                    update.Territory = territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(snd.Territory, snd.ProviderNumber));
                    update.ServiceProviderId = snd.ProviderNumber;
                    update.SequenceNumber = snd.SequenceNumber;
                    dataProcess.Call(d => d.SaveDataUpdateTracking(update, true));
                }

                // Commit makes the saved records and the raised sequence numbers visible together,
                // so the next batch request matches what was stored.
                tProcess.Call(c => c.Commit());
            }
            catch {
                // Rolls back the records and sequence updates from this batch, then rethrows so
                // the batched loop stops.
                tProcess.Call(c => c.Rollback());
                throw;
            }
        }

    }
}
