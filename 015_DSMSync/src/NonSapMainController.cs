/*
 * Builds the non-SAP variant of the sync controller as a single shared instance. It registers the
 * download processes, collects each process's stored sequence numbers per service provider and
 * territory, and asks the user service which entity downloads are available. From that answer it
 * fills a map of process type to item count, and marks some entity types complete without
 * downloading them. GetAvailableProcessesForDownload drives the flow inside one Wrap call:
 * GetAvailableDownloads, then the common pass, then the non-SAP pass. The inherited ProcessList,
 * ProcessesComplete and the combinedData rows built during a request are the shared state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELDAVIK.EVNOVIK.Model;
using DSMApplication.Service.Utilities;
using DSMSync.Contracts;
using DSMSync.Processes.Data;
using DSMUtilities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync
{
    /// <summary>
    /// Subclass of MainController that holds a single instance, which is handed out through Current
    /// and guarded by one static lock.
    /// </summary>
    public class NonSapMainController : MainController
    {
        /// <summary>
        /// Created in the constructor in Reuse mode and used to wrap service calls and to build the
        /// IUserService client.
        /// </summary>
        private ServiceLifeManager _serviceLifeManager;

        /// <summary>
        /// The single instance, created lazily on the first read of Current and shared by every
        /// caller from then on.
        /// </summary>
        private static Controller _current;

        /// <summary>
        /// Private, so the only way to get an instance is through Current.
        /// </summary>
        private NonSapMainController()
        {
            _serviceLifeManager = new ServiceLifeManager(ServiceLifeStyle.Reuse, false);
        }

        /// <summary>
        /// Hides the base Current with new, so a call made through NonSapMainController yields this
        /// subclass's instance. The outer null check skips the lock once the instance exists, and
        /// creation only happens while LockObject is held.
        /// </summary>
        new public static Controller Current
        {
            get
            {
                if (_current == null)
                {
                    lock (LockObject)
                    {
                        // A second thread that waited on the lock finds the instance the first
                        // thread created and returns it, so no second controller is built.
                        if (_current != null)
                        {
                            // Should be a non-null value because this instance has just been
                            // instantiated in another thread.
                            return _current;
                        }
                        _current = new NonSapMainController();
                    }
                }

                return _current;
            }
        }

        /// <summary>
        /// Runs the base Sync under the same static lock that guards instance creation, so
        /// concurrent Sync calls run one after another. Monitor locks are re-entrant, so base code
        /// on the same thread can take the lock again without blocking.
        /// </summary>
        public override void Sync()
        {
            lock (LockObject)
            {
                base.Sync();
            }
        }

        /// <summary>
        /// Static so the singleton check and Sync share one monitor across all callers.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Compares the user's SapUserType to the literal with ordinal, case-sensitive string
        /// equality. SapUserType must be non-null, because Equals is called on it.
        /// </summary>
        private bool IsSapPrep()
        {
            return DSMUtilities.Utilities.GetUserInformation().SapUserType.Equals("SAP Preparation");
        }

        /// <summary>
        /// Registers nine download processes in a fixed order. The negotiation-attempt and
        /// single-save-transaction limits go only to DeviceDownloadProcess. The batch size and the
        /// folder go to it and to the automatic weighing configuration process, and the remaining
        /// processes get the Logger or nothing.
        /// </summary>
        protected override void AddChildProcessToList(IList<IProcess> processList, int maxProcessedItemsNegotiationAttempts, int initialDownloadBatchSize, int objectsInSingleSaveTransaction)
        {
            // A fixed local folder shared by the two device-related processes below; it is created
            // here if absent, so the path handed to them exists.
            const string fileLocation = "C:\\DSM\\BulkLoadFiles";
            if (!Directory.Exists(fileLocation))
            {
                Directory.CreateDirectory(fileLocation);
            }

            processList.Add(new CustomerDownloadProcess(Logger));
            processList.Add(new DeviceDownloadProcess(initialDownloadBatchSize, maxProcessedItemsNegotiationAttempts, objectsInSingleSaveTransaction, fileLocation));
            processList.Add(new DeviceWeighingConfigurationDownloadProcess(Logger));
            processList.Add(new ProposedCustomerChangeDownloadProcess());
            processList.Add(new ServiceEventDownloadProcess(Logger));
            processList.Add(new SpecificationDownloadProcess(Logger));
            processList.Add(new DeviceDimensioningConfigurationDownloadProcess(Logger));
            processList.Add(new DeviceBarcodeConfigurationDownloadProcess(Logger));
            processList.Add(new DeviceAutomaticWeighingConfigurationDownloadProcess(initialDownloadBatchSize, fileLocation));
        }

        protected override void GetAvailableProcessesForDownload(Dictionary<ProcessTypes, int> processList)
        {
            // The server call and both passes run inside one Wrap call, so the service client
            // built in GetAvailableDownloads lives for this wrap. The manager reuses its clients.
            _serviceLifeManager.Wrap(() =>
            {
                // Runs first, because both passes below read the list of available downloads it
                // returns.
                var availableDownloads = GetAvailableDownloads();
                AddCommonProcessesForDownload(processList, availableDownloads);
                // The SAP user type is read once here and applies to every entry in the pass.
                AddNonSapProcessesForDownload(processList, availableDownloads, IsSapPrep());
            });
        }

        /// <summary>
        /// Handles only five entity types; any other EntityType falls through the switch untouched.
        /// Assignment, ServiceHierarchy and ServiceHierarchyLocalization are always marked complete
        /// without being queued. Country and StateProvince are queued with the server's count only
        /// for SAP Preparation users, and are otherwise marked complete. Dictionary.Add throws
        /// ArgumentException if the key is already present, so a process type that is already in
        /// processList, or that appears twice in availableDownloads, raises an exception here.
        /// </summary>
        protected void AddNonSapProcessesForDownload(Dictionary<ProcessTypes, int> processList, IList<AvailableDownload> availableDownloads, bool isSapPrep)
        {
            foreach (var download in availableDownloads)
            {
                switch (download.EntityType)
                {
                    case EntityType.Assignment:
                        // Logged as mocked finished: the type is recorded as done in
                        // ProcessesComplete without any data being fetched.
                        Logger.Info($"Sync process {ProcessTypes.AssignmentDownload} mocked as finished");
                        ProcessesComplete.Add(ProcessTypes.AssignmentDownload);
                        break;

                    case EntityType.Country:
                        if (isSapPrep)
                        {
                            // The count reported by the server becomes the value stored for this
                            // process type.
                            processList.Add(ProcessTypes.CountryDownload, download.Count);
                        }
                        else
                        {
                            Logger.Info($"Sync process {ProcessTypes.CountryDownload} mocked as finished");
                            ProcessesComplete.Add(ProcessTypes.CountryDownload);
                        }

                        break;

                    case EntityType.StateProvince:
                        if (isSapPrep)
                        {
                            processList.Add(ProcessTypes.StateProvinceDownload, download.Count);
                        }
                        else
                        {
                            Logger.Info($"Sync process {ProcessTypes.StateProvinceDownload} mocked as finished");
                            ProcessesComplete.Add(ProcessTypes.StateProvinceDownload);
                        }

                        break;

                    case EntityType.ServiceHierarchy:
                        // Marked complete silently, with no log line, unlike the Assignment,
                        // Country and StateProvince cases.
                        ProcessesComplete.Add(ProcessTypes.ServiceHierarchyDownload);
                        break;

                    case EntityType.ServiceHierarchyLocalization:
                        ProcessesComplete.Add(ProcessTypes.ServiceHierarchyLocalizationDownload);
                        break;
                }
            }
        }

        /// <summary>
        /// combinedData starts empty. It is filled first by the base GetCommonRequestedItems and
        /// then by GetNonSapCommonRequestedItems, and both calls return arrays projected from it.
        /// The provider and territory arrays passed below are projected from the same list
        /// afterwards, so index i in every array describes the same row. For example, two rows give
        /// provider, territory and every sequence array a length of 2.
        /// </summary>
        private IList<AvailableDownload> GetAvailableDownloads()
        {
            var combinedData = new List<SequenceNumberData>();
            var requestData = GetCommonRequestedItems(combinedData);

            foreach (var item in GetNonSapCommonRequestedItems(combinedData))
            {
                // Adding to requestData throws if a non-SAP key already came from the common set.
                requestData.Add(item.Key, item.Value);
            }

            return _serviceLifeManager.InitializeServiceClient<IUserService>().GetAvailableDownloads(
                DSMUtilities.Utilities.ConfigurationData.UserName,
                combinedData.Select(x => x.ServiceProviderId).ToArray(),
                combinedData.Select(x => x.ServiceTerritory).ToArray(),
                requestData,
                true);
        }

        /// <summary>
        /// Merges each source's sequence numbers into combinedData, one row per provider and
        /// territory pair. Each later source looks up an existing row by the pair and sets only its
        /// own field, or appends a new row where only that field is set and the rest keep the int
        /// default of 0. Example: customer gives (P1,T1,5), and device gives (P1,T1,9) and
        /// (P2,T1,3). The rows become P1/T1 with customer 5 and device 9, and P2/T1 with customer 0
        /// and device 3. "Customer" is then [5,0] and "Device" is [9,3].
        /// </summary>
        protected Dictionary<string, int[]> GetNonSapCommonRequestedItems(List<SequenceNumberData> combinedData)
        {
            // Customer rows are appended without a lookup, unlike every later source, so each
            // customer entry always gets its own row.
            foreach (var sequenceNumberData in CustomerDownloadProcess.GetSequenceNumberData())
            {
                combinedData.Add(new SequenceNumberData
                {
                    CustomerSequenceNumber = sequenceNumberData.SequenceNumber,
                    ServiceProviderId = sequenceNumberData.ServiceProviderId,
                    ServiceTerritory = sequenceNumberData.ServiceTerritory
                });
            }

            foreach (var sequenceNumberData in ProposedCustomerChangeDownloadProcess.GetSequenceNumberData())
            {
                // FirstOrDefault takes the first row with the pair. If a source lists one pair
                // twice, the second value overwrites the first.
                var data = combinedData.FirstOrDefault(
                    x =>
                    x.ServiceProviderId == sequenceNumberData.ServiceProviderId &&
                    x.ServiceTerritory == sequenceNumberData.ServiceTerritory);

                if (data != null)
                {
                    data.ProposedCustomerChangeSequenceNumber = sequenceNumberData.SequenceNumber;
                }
                else
                {
                    combinedData.Add(new SequenceNumberData
                    {
                        ProposedCustomerChangeSequenceNumber = sequenceNumberData.SequenceNumber,
                        ServiceProviderId = sequenceNumberData.ServiceProviderId,
                        ServiceTerritory = sequenceNumberData.ServiceTerritory
                    });
                }
            }

            // Device numbers come from the DeviceDownloadProcess instance in the inherited
            // ProcessList rather than from a static call. If the list holds no such process, the
            // sequence is empty and no device numbers are merged.
            var deviceSequenceNumberData = ProcessList.OfType<DeviceDownloadProcess>().FirstOrDefault()?.GetSequenceNumber() ?? Enumerable.Empty<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.SequenceNumberData>();
            foreach (var sequenceNumberData in deviceSequenceNumberData)
            {
                var data = combinedData.FirstOrDefault(
                    x =>
                    x.ServiceProviderId == sequenceNumberData.ServiceProviderId &&
                    x.ServiceTerritory == sequenceNumberData.ServiceTerritory);

                if (data != null)
                {
                    data.DeviceSequenceNumber = sequenceNumberData.SequenceNumber;
                }
                else
                {
                    combinedData.Add(new SequenceNumberData
                    {
                        DeviceSequenceNumber = sequenceNumberData.SequenceNumber,
                        ServiceProviderId = sequenceNumberData.ServiceProviderId,
                        ServiceTerritory = sequenceNumberData.ServiceTerritory
                    });
                }
            }

            // Weighing configuration numbers go into DeviceConfigSequenceNumber, which feeds the
            // "DeviceWeighingConfiguration" key below.
            foreach (var sequenceNumberData in DeviceWeighingConfigurationDownloadProcess.GetSequenceNumberData())
            {
                var data = combinedData.FirstOrDefault(
                    x =>
                    x.ServiceProviderId == sequenceNumberData.ServiceProviderId &&
                    x.ServiceTerritory == sequenceNumberData.ServiceTerritory);

                if (data != null)
                {
                    data.DeviceConfigSequenceNumber = sequenceNumberData.SequenceNumber;
                }
                else
                {
                    combinedData.Add(new SequenceNumberData
                    {
                        DeviceConfigSequenceNumber = sequenceNumberData.SequenceNumber,
                        ServiceProviderId = sequenceNumberData.ServiceProviderId,
                        ServiceTerritory = sequenceNumberData.ServiceTerritory
                    });
                }
            }

            // The dimensioning, barcode and automatic weighing sources expose ProviderNumber and
            // Territory, which are matched against and stored as ServiceProviderId and
            // ServiceTerritory.
            foreach (var sequenceNumberData in DeviceDimensioningConfigurationDownloadProcess.GetSequenceNumberData())
            {
                var data = combinedData.FirstOrDefault(
                    x => x.ServiceProviderId == sequenceNumberData.ProviderNumber &&
                    x.ServiceTerritory == sequenceNumberData.Territory);

                if (data != null)
                {
                    data.DeviceDimensioningConfigSequenceNumber = sequenceNumberData.SequenceNumber;
                }
                else
                {
                    combinedData.Add(new SequenceNumberData
                    {
                        DeviceDimensioningConfigSequenceNumber = sequenceNumberData.SequenceNumber,
                        ServiceProviderId = sequenceNumberData.ProviderNumber,
                        ServiceTerritory = sequenceNumberData.Territory
                    });
                }
            }

            foreach (var sequenceNumberData in DeviceBarcodeConfigurationDownloadProcess.GetSequenceNumberData())
            {
                var data = combinedData.FirstOrDefault(
                    x => x.ServiceProviderId == sequenceNumberData.ProviderNumber &&
                    x.ServiceTerritory == sequenceNumberData.Territory);

                if (data != null)
                {
                    data.DeviceBarcodeConfigSequenceNumber = sequenceNumberData.SequenceNumber;
                }
                else
                {
                    combinedData.Add(new SequenceNumberData
                    {
                        DeviceBarcodeConfigSequenceNumber = sequenceNumberData.SequenceNumber,
                        ServiceProviderId = sequenceNumberData.ProviderNumber,
                        ServiceTerritory = sequenceNumberData.Territory
                    });
                }
            }

            foreach (var sequenceNumberData in DeviceAutomaticWeighingConfigurationDownloadProcess.GetSequenceNumberData())
            {
                var data = combinedData.FirstOrDefault(
                    x => x.ServiceProviderId == sequenceNumberData.ProviderNumber &&
                    x.ServiceTerritory == sequenceNumberData.Territory);

                if (data != null)
                {
                    data.DeviceAutomaticWeighingConfigSequenceNumber = sequenceNumberData.SequenceNumber;
                }
                else
                {
                    combinedData.Add(new SequenceNumberData
                    {
                        DeviceAutomaticWeighingConfigSequenceNumber = sequenceNumberData.SequenceNumber,
                        ServiceProviderId = sequenceNumberData.ProviderNumber,
                        ServiceTerritory = sequenceNumberData.Territory
                    });
                }
            }

            // Service event numbers follow the same lookup-or-append merge as the sources above.
            foreach (var sequenceNumberData in ServiceEventDownloadProcess.GetSequenceNumberData())
            {
                var data = combinedData.FirstOrDefault(
                    x =>
                    x.ServiceProviderId == sequenceNumberData.ServiceProviderId &&
                    x.ServiceTerritory == sequenceNumberData.ServiceTerritory);

                if (data != null)
                {
                    data.ServiceEventSequenceNumber = sequenceNumberData.SequenceNumber;
                }
                else
                {
                    combinedData.Add(new SequenceNumberData
                    {
                        ServiceEventSequenceNumber = sequenceNumberData.SequenceNumber,
                        ServiceProviderId = sequenceNumberData.ServiceProviderId,
                        ServiceTerritory = sequenceNumberData.ServiceTerritory
                    });
                }
            }

            // Specification numbers are merged last, using the same lookup-or-append rule.
            foreach (var sequenceNumberData in SpecificationDownloadProcess.GetSequenceNumberData())
            {
                var data = combinedData.FirstOrDefault(
                    x =>
                    x.ServiceProviderId == sequenceNumberData.ServiceProviderId &&
                    x.ServiceTerritory == sequenceNumberData.ServiceTerritory);

                if (data != null)
                {
                    data.SpecificationSequenceNumber = sequenceNumberData.SequenceNumber;
                }
                else
                {
                    combinedData.Add(new SequenceNumberData
                    {
                        SpecificationSequenceNumber = sequenceNumberData.SequenceNumber,
                        ServiceProviderId = sequenceNumberData.ServiceProviderId,
                        ServiceTerritory = sequenceNumberData.ServiceTerritory
                    });
                }
            }

            // Each array holds one entry per combinedData row, in list order, including rows the
            // base call added, with 0 wherever a source had nothing for that row.
            return new Dictionary<string, int[]>
                {
                    { "Customer", combinedData.Select(x => x.CustomerSequenceNumber).ToArray() },
                    { "ProposedCustomerChange", combinedData.Select(x => x.ProposedCustomerChangeSequenceNumber).ToArray() },
                    { "Device", combinedData.Select(x => x.DeviceSequenceNumber).ToArray() },
                    { "ServiceEvent", combinedData.Select(x => x.ServiceEventSequenceNumber).ToArray() },
                    { "DeviceWeighingConfiguration", combinedData.Select(x => x.DeviceConfigSequenceNumber).ToArray() },
                    { "DeviceDimensioningConfiguration", combinedData.Select(x => x.DeviceDimensioningConfigSequenceNumber).ToArray() },
                    { "DeviceBarcodeConfiguration", combinedData.Select(x => x.DeviceBarcodeConfigSequenceNumber).ToArray() },
                    { "DeviceAutomaticWeighingConfiguration", combinedData.Select(x => x.DeviceAutomaticWeighingConfigSequenceNumber).ToArray() },
                    { "Specification", combinedData.Select(x => x.SpecificationSequenceNumber).ToArray() }
                };
        }
    }
}
