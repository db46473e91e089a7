/*
 * Downloads device dimensioning configuration records from the DSM server into the local store,
 * choosing between a bulk file load and a page-by-page batch download. Start picks the path: batch
 * when bulk load is not allowed or local changed configurations exist, otherwise bulk inside a
 * transaction that falls back to batch on any exception. The batch path seeds per
 * provider/territory sequence numbers with GetSequenceNumberData, then pulls pages through Get,
 * and SaveDeviceDimensioningConfigurations stores each page and advances those same sequence
 * numbers in one transaction. The bulk path writes each server chunk to a fixed CSV file, loads it
 * locally, deletes it, and records one tracking sequence number at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMSync.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.Data
{
    using System.Collections.Generic;

    public class DeviceDimensioningConfigurationDownloadProcess : DataProcessBase
    {
        private readonly ILogger logger;

        /// <summary>
        /// Builds the starting sequence number for each provider/territory pair the current user
        /// serves. Stored tracking rows are kept when they have no territory or when their
        /// territory matches one of the user's providers. Every user pair still missing then gets
        /// an entry with 0, so the server returns all of its records. Example: the user has (P1,T1)
        /// and (P1,T2), and tracking holds (P1,T1) at 40; the result is [(40,P1,T1),(0,P1,T2)].
        /// </summary>
        internal static List<ServiceTerritoryProviderContract> GetSequenceNumberData()
        {
            var serviceProvider = DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName);
            var seqData = new List<ServiceTerritoryProviderContract>();
            foreach (var trackingRow in DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByType("DeviceDimensioningConfiguration")))
            {
                // Matching here compares the territory name only, with case-sensitive ==, and
                // ignores the provider id.
                bool shouldAdd = false;
                if (trackingRow.Territory != null)
                {
                    foreach (var userProvider in serviceProvider)
                    {
                        if (userProvider.ServiceTerritory == trackingRow.Territory.ServiceTerritory)
                        {
                            shouldAdd = true;
                        }
                    }
                }

                // Rows without a territory are kept with a null Territory and their own provider
                // id.
                if (trackingRow.Territory == null || shouldAdd)
                {
                    var seqNumData = new ServiceTerritoryProviderContract
                                         {
                                             SequenceNumber = trackingRow.SequenceNumber,
                                             ProviderNumber = trackingRow.ServiceProviderId,
                                             Territory = trackingRow.Territory?.ServiceTerritory
                                         };
                    seqData.Add(seqNumData);
                }
            }

            // This check compares provider and territory case-insensitively. A kept row with a
            // null Territory never equals a provider's territory, so it does not stop that
            // provider's pair from getting a zero entry.
            foreach (var provider in serviceProvider.Where(provider => !seqData.Any(entry => provider.ServiceProviderId.Equals(entry.ProviderNumber, StringComparison.InvariantCultureIgnoreCase) && provider.ServiceTerritory.Equals(entry.Territory, StringComparison.InvariantCultureIgnoreCase))))
            {
                var seqNumData = new ServiceTerritoryProviderContract
                                     {
                                         SequenceNumber = 0,
                                         ProviderNumber = provider.ServiceProviderId,
                                         Territory = provider.ServiceTerritory
                                     };
                seqData.Add(seqNumData);
            }

            return seqData;
        }

        #region IDataProcess Members

        /// <summary>
        /// The logger is only stored. The base class receives the Reuse service lifestyle.
        /// </summary>
        public DeviceDimensioningConfigurationDownloadProcess(ILogger logger)
            : base(DSMApplication.Service.Utilities.ServiceLifeStyle.Reuse)
        {
            this.logger = logger;
        }

        public override string MessageKey => TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.DeviceDimensioningConfigurationDownload;

        /// <summary>
        /// A new list is built on each access, naming the process types this download declares to
        /// the base class as its dependencies.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
                                                                          {
                                                                              ProcessTypes.DeviceDownload,
                                                                              ProcessTypes.DeviceDimensioningConfigurationUpload,
                                                                              ProcessTypes.DimensionerTypeDownload,
                                                                              ProcessTypes.DeleteData
                                                                          };

        /// <summary>
        /// count is the number of records the caller expects to download. Zero completes at once,
        /// passing false where the other completions pass true.
        /// </summary>
        public override void Start(int count)
        {
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "(s)");

            // Both clients are created before the try, so a failure here skips the error report
            // below.
            var service = InitializeServiceClient<IDeviceDimensioningConfigurationService>();
            var deviceService = InitializeServiceClient<IDeviceService>();

            try
            {
                // Three outcomes are possible. If bulk load is refused for this type with Device,
                // or local configurations have changed, the batch path runs. Otherwise a bulk load
                // is tried.
                if (!DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetCanBulkLoad("DeviceDimensioningConfiguration", new List<string> { "Device" })))
                {
                    // Bulk load is not being used. Download in the original batch way.
                    GetBatchedDeviceDimensioningConfigurations(count, service, deviceService);
                }
                else if (DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceDimensioningConfigurationProcess>().Call(x => x.GetChangedDeviceDimensioningConfigurationsExist()))
                {
                    // We need to do batch downloads of devices.
                    GetBatchedDeviceDimensioningConfigurations(count, service, deviceService);
                }
                else
                {
                    // See if we can to a bulk load. If we fail, then get batched.
                    var transaction = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
                    // Any exception from the bulk path rolls the transaction back and retries the
                    // whole download in batches. This includes the connection-lost exception it
                    // throws itself. The batch path then reports the lost connection on its own.
                    try
                    {
                        transaction.Call(x => x.BeginTransaction());
                        GetBulkDeviceDimensioningConfigurations(count, service);
                        transaction.Call(x => x.Commit());
                        // Reports the expected count, not the number of rows the bulk load
                        // actually read.
                        OnCompleted(count.ToString() + " " + TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                    }
                    catch
                    {
                        transaction.Call(x => x.Rollback());
                        GetBatchedDeviceDimensioningConfigurations(count, service, deviceService);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from any path, the batch fallback included, are reported and then
                // rethrown to the caller.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "s", ex, true);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Requests up to numberToGet records newer than the given sequence numbers, saves them,
        /// and reports progress. It returns the number received, which is 0 when the server has
        /// nothing. current is a copy used only for the progress text, so the caller adds the
        /// returned count itself. SaveDeviceDimensioningConfigurations changes sequenceNumbers in
        /// place, so the next call starts from the advanced positions.
        /// </summary>
        private int Get(int current, int totalCount, int numberToGet, ref List<ServiceTerritoryProviderContract> sequenceNumbers, IDeviceDimensioningConfigurationService service, IDeviceService deviceService)
        {
            var deviceDimensioningConfigurations = service.GetBatchDeviceDimensioningConfigurationData(sequenceNumbers, numberToGet, DSMUtilities.Utilities.ConfigurationData.UserName);

            if (deviceDimensioningConfigurations.Any())
            {
                SaveDeviceDimensioningConfigurations(deviceDimensioningConfigurations, ref sequenceNumbers, deviceService);

                current += deviceDimensioningConfigurations.Count;

                // Fire progress event
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "(s)");
            }

            return deviceDimensioningConfigurations.Count;
        }

        /// <summary>
        /// Loops over pages of BatchDownloadSize until a short or empty page arrives or the
        /// connection drops. Example: with size 100 and server pages of 100, 100 and 50, the third
        /// page ends the loop with current at 250. count only gates the start and sets the progress
        /// total; it does not cap the number downloaded.
        /// </summary>
        private void GetBatchedDeviceDimensioningConfigurations(int count, IDeviceDimensioningConfigurationService service, IDeviceService deviceService)
        {
            var size = BatchDownloadSize;

            var current = 0;
            // Starting at 1 lets the loop run its first pass.
            var batchCount = 1;
            var sequenceNumbers = GetSequenceNumberData();

            while (batchCount > 0 && count > 0 && !DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
            {
                batchCount = Get(current, count, size, ref sequenceNumbers, service, deviceService);
                current += batchCount;
                // A page smaller than the requested size means the server has run out, which saves
                // one empty round trip.
                if (batchCount < size)
                {
                    break;
                }
            }
            // The connection flag is checked after the loop, so a drop during any page is reported
            // as an error instead of a completion.
            if (DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
            {
                OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
            }
            else
            {
                OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
        }

        /// <summary>
        /// Bulk path. It sends the user's provider/territory pairs without sequence numbers and
        /// collects the matching local territory objects for the final tracking save. The server's
        /// highest sequence number is taken before the download loop. It is recorded only after the
        /// loop ends without a lost connection.
        /// </summary>
        private void GetBulkDeviceDimensioningConfigurations(int count, IDeviceDimensioningConfigurationService service)
        {
            // Create a sequence number tracking list
            var serviceTerritoryProviders = new List<ServiceTerritoryProviderContract>();
            var territoryList = new List<ITerritory>();
            var territoryProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
            foreach (var provider in DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName))
            {
                serviceTerritoryProviders.Add(new ServiceTerritoryProviderContract
                {
                    Territory = provider.ServiceTerritory,
                    ProviderNumber = provider.ServiceProviderId
                });
                territoryList.Add(territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(provider.ServiceTerritory, provider.ServiceProviderId)));
            }

            // Get the highest sequence number
            var sequenceNumber = service.GetBulkDeviceDimensioningConfigurationSequenceNumber(serviceTerritoryProviders.ToArray());

            // maxId is the server-side cursor and starts at 0. Each chunk returns the MaxId to
            // continue from, or -1 when nothing is left.
            var maxId = 0;
            var totalCount = 0;
            TimeSpan goodTime = TimeSpan.FromSeconds(10);
            // The first chunk asks for 100 times the batch size. Later chunk sizes adapt to the
            // elapsed time.
            var increment = BatchDownloadSize * 100;

            try
            {
                // totalCount adds the requested increment, not the rows actually returned. The
                // loop can therefore stop once the requests reach count, and the progress figures
                // can exceed count.
                while (count > 0 && totalCount < count && !DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
                {
                    var start = DateTime.Now;
                    var data = service.GetBulkDeviceDimensioningConfigurations(serviceTerritoryProviders.ToArray(), maxId, increment, DSMUtilities.Utilities.ConfigurationData.UserName);
                    var elapsed = DateTime.Now - start;
                    if (data.MaxId == -1)
                    {
                        // There's nothing left to save
                        break;
                    }

                    totalCount += increment;
                    maxId = data.MaxId;

                    // The same fixed file is overwritten for every chunk, in Unicode (UTF-16)
                    // encoding, and then loaded by the local process.
                    using (var writer = new StreamWriter("C:\\DSM\\BulkLoadFiles\\DeviceDimensioningConfigurations.csv", false, Encoding.Unicode))
                    {
                        writer.Write(data.Data);
                        writer.Flush();
                    }

                    DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceDimensioningConfigurationProcess>().Call(x => x.BulkLoadDeviceDimensioningConfigurationsFromFile("C:\\DSM\\BulkLoadFiles\\DeviceDimensioningConfigurations.csv"));

                    // Fire progress event
                    OnProgress(totalCount, count, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + totalCount.ToString() + "/" + count.ToString() + " " + TranslationDictionary.GetText("SYNC_DEVICEDIMENSIONINGCONFIGURATION") + "(s)");

                    // Moves the chunk size halfway toward the size that would take 10 seconds.
                    // Example: 10000 rows in 20 s scales to 5000, giving (10000+5000)/2 = 7500. In
                    // 5 s it scales to 20000, giving 15000.
                    increment = (increment + (int)(increment * (goodTime.TotalSeconds / elapsed.TotalSeconds))) / 2;
                }
            }
            finally
            {
                // The file is removed even when a chunk fails. File.Delete does nothing if the
                // file was never written.
                System.IO.File.Delete("C:\\DSM\\BulkLoadFiles\\DeviceDimensioningConfigurations.csv");
            }

            if (DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
            {
                // Throwing here sends control to the catch in Start, which rolls back and retries
                // in batches.
                throw new InvalidOperationException(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
            }
            else
            {
                // One tracking save records the sequence number taken before the loop for all the
                // collected territories.
                DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.SaveDataUpdateTrackingFromBulkLoad("DeviceDimensioningConfiguration", sequenceNumber, territoryList));
            }
        }

        /// <summary>
        /// Saves one page in a single transaction. For each configuration it fetches the device
        /// from the server when it is not already local. It then adds or updates the configuration
        /// and raises the matching sequence numbers. Finally it writes a tracking row for every
        /// sequence entry. Any failure rolls back the whole page and rethrows, which ends the batch
        /// download.
        /// </summary>
        private void SaveDeviceDimensioningConfigurations(IEnumerable<DeviceDimensioningConfiguration> deviceDimensioningConfigurations, ref List<ServiceTerritoryProviderContract> sequenceNumbers, IDeviceService deviceService)
        {
            var transaction = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var dcProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceDimensioningConfigurationProcess>();
            var dataUpdateProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            var territoryProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
            var deviceProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            try
            {
                transaction.Call(x => x.BeginTransaction());
                foreach (var deviceDimensioningConfiguration in deviceDimensioningConfigurations)
                {
                    // ServerId.Value requires the server record to carry a server id. Each
                    // dimension-like value is copied into a separate DimensionContract.
                    var clientDeviceDimensioningConfiguration = new DeviceDimensioningConfigurationContract(deviceDimensioningConfiguration.ServerId.Value, deviceDimensioningConfiguration.DeviceId, deviceDimensioningConfiguration.ConveyorSpeedUnitOfMeasure, deviceDimensioningConfiguration.DimensionerType, deviceDimensioningConfiguration.MaxConveyorSpeed, new DimensionContract(deviceDimensioningConfiguration.MaxObjectSize.Height, deviceDimensioningConfiguration.MaxObjectSize.Width, deviceDimensioningConfiguration.MaxObjectSize.Length), new DimensionContract(deviceDimensioningConfiguration.MinObjectSize.Height, deviceDimensioningConfiguration.MinObjectSize.Width, deviceDimensioningConfiguration.MinObjectSize.Length), deviceDimensioningConfiguration.Name, new DimensionContract(deviceDimensioningConfiguration.Readability.Height, deviceDimensioningConfiguration.Readability.Width, deviceDimensioningConfiguration.Readability.Length), new DimensionContract(deviceDimensioningConfiguration.Tolerance.Height, deviceDimensioningConfiguration.Tolerance.Width, deviceDimensioningConfiguration.Tolerance.Length), deviceDimensioningConfiguration.UnitOfMeasure, false, deviceDimensioningConfiguration.ApprovalNumber);

                    // The device may already be on this DSM, lets not download it if it exists. DCs don't have anything that would need to be download from the server.
                    var doesDeviceExist = deviceProcess.Call(x => x.GetDeviceByServerIdExists(deviceDimensioningConfiguration.DeviceId));
                    if (!doesDeviceExist)
                    {
                        // Only the provider/territory pairs are sent to the device service. Their
                        // sequence numbers are not passed.
                        var srvSeqNumData = sequenceNumbers.Select(x => new SequenceNumberData { ServiceProviderId = x.ProviderNumber, ServiceTerritory = x.Territory }).ToList();
                        var clientDeploymentList = deviceService.GetDeviceByServerID(deviceDimensioningConfiguration.DeviceId, srvSeqNumData, DSMUtilities.Utilities.ConfigurationData.UserName);
                        // The device is saved before the configuration that refers to it.
                        clientDeploymentList.SaveDeviceWithoutProposedCustomerChangeDataUpdate();
                    }

                    dcProcess.Call(x => x.AddUpdateDeviceDimensioningConfigurationDownload(clientDeviceDimensioningConfiguration));

                    foreach (var sp in deviceDimensioningConfiguration.ServiceProviders)
                    {
                        // This uses case-sensitive == on both fields. A service provider with no
                        // matching entry leaves the sequence numbers unchanged.
                        var sequenceNumItem = sequenceNumbers.FirstOrDefault(x => x.ProviderNumber == sp.ServiceProviderId && x.Territory == sp.ServiceTerritory);
                        if (sequenceNumItem != null)
                        {
                            // Sequence numbers only move forward. Example: an entry at 40 becomes
                            // 45 for a configuration at 45, and stays at 40 for one at 30.
                            if (sequenceNumItem.SequenceNumber < deviceDimensioningConfiguration.SequenceNumber)
                            {
                                sequenceNumItem.SequenceNumber = (int)deviceDimensioningConfiguration.SequenceNumber;
                            }
                        }
                    }
                }

                // Save the sequence number data.
                var dataUpdateTrackings = dataUpdateProcess.Call(x => x.GetByType("DeviceDimensioningConfiguration"));

                foreach (var sequenceNumItem in sequenceNumbers)
                {
                    // An existing row is reused when both provider and territory match, a null
                    // Territory matching a null territory. Otherwise a new tracking object is
                    // initialized. All four fields are then overwritten either way.
                    var dataUpdate = dataUpdateTrackings.FirstOrDefault(x => x.ServiceProviderId == sequenceNumItem.ProviderNumber && x.Territory?.ServiceTerritory == sequenceNumItem.Territory) ?? dataUpdateProcess.Call(x => x.InitializeDataUpdateTracking());
                    dataUpdate.DataType = "DeviceDimensioningConfiguration";
                    // The territory object is looked up again for each entry from its name and
                    // provider id.
                    dataUpdate.Territory = territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(sequenceNumItem.Territory, sequenceNumItem.ProviderNumber));
                    dataUpdate.ServiceProviderId = sequenceNumItem.ProviderNumber;
                    dataUpdate.SequenceNumber = sequenceNumItem.SequenceNumber;
                    dataUpdateProcess.Call(x => x.SaveDataUpdateTracking(dataUpdate, true));
                }

                transaction.Call(x => x.Commit());
            }
            catch
            {
                // The rethrow lets Get and the batch loop stop, and Start reports the error.
                transaction.Call(x => x.Rollback());
                throw;
            }
        }

    }
}
