/*
 * Extends the base sync controller with nine Evnovik download processes and their change checks,
 * and lets each user's distributor and IBase-search flags decide whether those processes exist.
 * When a configuration download finishes, and when the base builds its child processes, the nine
 * processes are added, or removed for a distributor without IBase search. To count downloads,
 * GetAvailableDownloads asks the user service for the common items. It then creates a
 * zero-sequence tracking row for every ship-to customer found in the stored assignments and each
 * of nine data types. It sends those sequence numbers back to the service to get the changed
 * Evnovik entities. AddCommonProcessesForDownload and the switch in AddSapProcessesForDownload
 * then turn the result into per-process counts, and one static lock guards both creating the
 * singleton and running Sync.
 */
using BELDAVIK.WPF.Core;
using DSMApplication.Service.Utilities;
using DSMSync.Contracts;
using DSMSync.Processes.Data;
using DSMUtilities;
using DSMUtilities.Models;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using PRIRONOR.PDR.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;

namespace DSMSync
{
    /// <summary>
    /// The constructor is private, so the only instance comes from Current. The overrides below add
    /// the Evnovik processes and their download counts on top of what MainController provides, and
    /// the configuration handler keeps ProcessList in step with the user's flags.
    /// </summary>
    public class SapEnabledMainController : MainController
    {
        /// <summary>
        /// Created once in the constructor with the Recreate lifestyle.
        /// GetAvailableProcessesForDownload runs its work inside this manager's Wrap, and
        /// GetAvailableDownloads takes its IUserService client from the same manager during that
        /// wrapped call.
        /// </summary>
        private readonly ServiceLifeManager _serviceLifeManager;
        /// <summary>
        /// Static, so one lock serves the whole process. It guards lazy creation in Current and is
        /// held for all of Sync, so a Sync started on a second thread waits until the running one
        /// returns.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Typed as the base Controller. Current sets it once, and nothing here ever sets it back
        /// to null.
        /// </summary>
        private static Controller _current;

        /// <summary>
        /// Backing field for TechnicianNumber. It stays null until that property first reads a
        /// non-empty technician id.
        /// </summary>
        private string technicianNumber;

        /// <summary>
        /// Private so that Current is the only way to build the controller, which also means the
        /// event handler below is attached exactly once.
        /// </summary>
        private SapEnabledMainController()
        {
             // Attached in the constructor so the handler is already in place when the first
             // configuration download raises the event.
             this.ConfigurationDownloadedEvent += SapEnabledMainController_ConfigurationDownloadedEvent;
            // Recreate is the lifestyle used by the service clients initialized in
            // GetAvailableDownloads.
            _serviceLifeManager = new ServiceLifeManager(ServiceLifeStyle.Recreate, false);
        }

        /// <summary>
        /// Runs after each configuration download and makes ProcessList match the current user. If
        /// the user may sync the Evnovik data, each of nine process types is added only when no
        /// process of that type exists yet, so repeated downloads do not stack duplicates.
        /// Otherwise the first process of each of the same nine types is removed.
        /// </summary>
        void SapEnabledMainController_ConfigurationDownloadedEvent(object sender, EventArgs e)
        {

            // Fetched on every call rather than stored here, so the flags used are those returned
            // at the moment this configuration download completes.
            var userInfo = DSMUtilities.Utilities.GetUserInformation();
            /* Option 0: If AllowIBaseSearch is diabled, don't create the SAP related processes.
             * Option 1: If user is DistributorService with iBaseSearchCapability then search only his Divisions (CurrentDivision)
             * Option 2: If user is a user with delegated assignments then search all Divisions.
             */
            if (this.ShouldSyncSapRelatedData(userInfo))
            {
                // The sizing values come from base-class properties and are read once up front.
                // Every process created below in this call therefore gets the same numbers.
                var initialUploadBatchSize =
                    this.GetInitialUploadBatchSize;
                var initialDownloadBatchSize =
                    this.GetInitialDownloadBatchSize;
                var objectsInSingleSaveTransaction =
                    this.GetObjectsInSingleSaveTransaction;
                var maxProcessedItemsNegotiationAttempts =
                    this.GetMaxProcessedItemsNegotiationAttempts;
                // True only for a distributor who has IBase search. A non-distributor still syncs,
                // but without a division filter.
                var shouldFilterDevisions =
                    this.ShouldFilterDivisions(userInfo);
                // Always true here, so every Evnovik process this handler creates has spare-part
                // syncing turned on.
                var shouldSyncSpareParts =
                    true;

                // The Any check looks at ProcessType alone. A process of this type that already
                // exists is kept as it is, even if it was built with older sizes, an older
                // technician number or a different filter flag.
                if (ProcessList
                    .Any(p =>
                        p.ProcessType == ProcessTypes.CustomerDownload)
                    == false)
                {
                    // Only the customer process receives an explicit Recreate service
                    // lifestyle.
                    ProcessList.Add(
                        new EvnovikCustomerDownloadProcess(
                            initialDownloadBatchSize,
                            maxProcessedItemsNegotiationAttempts,
                            objectsInSingleSaveTransaction,
                            TechnicianNumber,
                            shouldFilterDevisions,
                            shouldSyncSpareParts,
                            ServiceLifeStyle.Recreate));
                }

                if (ProcessList
                    .Any(p =>
                        p.ProcessType == ProcessTypes.DeviceDownload)
                    == false)
                {
                    // Same add-if-absent guard as the customer block. The device process gets no
                    // lifestyle argument, unlike the customer process above.
                    ProcessList.Add(
                        new EvnovikDeviceDownloadProcess(
                            initialDownloadBatchSize,
                            maxProcessedItemsNegotiationAttempts,
                            objectsInSingleSaveTransaction,
                            TechnicianNumber,
                            shouldFilterDevisions,
                            shouldSyncSpareParts));
                }

                if (ProcessList
                    .Any(p =>
                        p.ProcessType == ProcessTypes.DeviceWeighingConfigurationDownload)
                    == false)
                {
                    // New processes are appended to the end of ProcessList in the order of these
                    // blocks, but only for types not already present.
                    ProcessList.Add(
                        new EvnovikDeviceWeighingConfigurationDownloadProcess(
                            initialDownloadBatchSize,
                            maxProcessedItemsNegotiationAttempts,
                            objectsInSingleSaveTransaction,
                            TechnicianNumber,
                            shouldFilterDevisions,
                            shouldSyncSpareParts));
                }

                if (ProcessList
                    .Any(p =>
                        p.ProcessType == ProcessTypes.ProposedCustomerChangeDownload)
                    == false)
                {
                    ProcessList.Add(
                        new EvnovikProposedCustomerChangeDownloadProcess(
                            initialDownloadBatchSize,
                            maxProcessedItemsNegotiationAttempts,
                            objectsInSingleSaveTransaction,
                            TechnicianNumber,
                            shouldFilterDevisions,
                            shouldSyncSpareParts));
                }

                if (ProcessList
                    .Any(p =>
                        p.ProcessType == ProcessTypes.ServiceEventDownload)
                    == false)
                {
                    ProcessList.Add(
                        new EvnovikServiceEventDownloadProcess(
                            initialDownloadBatchSize,
                            maxProcessedItemsNegotiationAttempts,
                            objectsInSingleSaveTransaction,
                            TechnicianNumber,
                            shouldFilterDevisions,
                            shouldSyncSpareParts));
                }

                if (ProcessList
                    .Any(p =>
                        p.ProcessType == ProcessTypes.SpecificationDownload)
                    == false)
                {
                    ProcessList.Add(
                        new EvnovikSpecificationDownloadProcess(
                            initialDownloadBatchSize,
                            maxProcessedItemsNegotiationAttempts,
                            objectsInSingleSaveTransaction,
                            TechnicianNumber,
                            shouldFilterDevisions,
                            shouldSyncSpareParts));
                }

                // The three device configuration processes, dimensioning, barcode and automatic
                // weighing, come last. They use the same shared sizing values, technician number
                // and flags as the blocks above.
                if (ProcessList
                    .Any(p =>
                        p.ProcessType == ProcessTypes.DeviceDimensioningConfigurationDownload)
                    == false)
                {
                    ProcessList.Add(
                        new EvnovikDeviceDimensioningConfigurationDownloadProcess(
                            initialDownloadBatchSize,
                            maxProcessedItemsNegotiationAttempts,
                            objectsInSingleSaveTransaction,
                            TechnicianNumber,
                            shouldFilterDevisions,
                            shouldSyncSpareParts));
                }

                if (ProcessList
                    .Any(p =>
                        p.ProcessType == ProcessTypes.DeviceBarcodeConfigurationDownload)
                    == false)
                {
                    ProcessList.Add(
                        new EvnovikDeviceBarcodeConfigurationDownloadProcess(
                            initialDownloadBatchSize,
                            maxProcessedItemsNegotiationAttempts,
                            objectsInSingleSaveTransaction,
                            TechnicianNumber,
                            shouldFilterDevisions,
                            shouldSyncSpareParts));
                }

                if (ProcessList
                    .Any(p =>
                        p.ProcessType == ProcessTypes.DeviceAutomaticWeighingConfigurationDownload)
                    == false)
                {
                    ProcessList.Add(
                        new EvnovikDeviceAutomaticWeighingConfigurationDownloadProcess(
                            initialDownloadBatchSize,
                            maxProcessedItemsNegotiationAttempts,
                            objectsInSingleSaveTransaction,
                            TechnicianNumber,
                            shouldFilterDevisions,
                            shouldSyncSpareParts));
                }
            }
            else
            {
                // Removal path for a distributor without IBase search. FirstOrDefault plus Remove
                // drops only the first process of each type, so if a type were ever present twice,
                // one copy would remain in ProcessList.
                var customerProcess = ProcessList
                    .FirstOrDefault(p =>
                        p.ProcessType == ProcessTypes.CustomerDownload);

                // A type that is not present is skipped. Running this path when none of the
                // processes were ever added changes nothing.
                if (customerProcess != null)
                    ProcessList.Remove(customerProcess);


                var deviceProcess = ProcessList
                    .FirstOrDefault(p =>
                        p.ProcessType == ProcessTypes.DeviceDownload);

                if (deviceProcess != null)
                    ProcessList.Remove(deviceProcess);


                var deviceWeightingProcess = ProcessList
                    .FirstOrDefault(p =>
                        p.ProcessType == ProcessTypes.DeviceWeighingConfigurationDownload);

                if (deviceWeightingProcess != null)
                    ProcessList.Remove(deviceWeightingProcess);


                // The blocks from here on cover dimensioning, barcode, automatic weighing,
                // proposed customer change, service event and specification. Together with the
                // three above, this is the same set of nine types the add path creates, in a
                // different order.
                var deviceMeasuringProcess = ProcessList
                    .FirstOrDefault(p =>
                        p.ProcessType == ProcessTypes.DeviceDimensioningConfigurationDownload);

                if (deviceMeasuringProcess != null)
                    ProcessList.Remove(deviceMeasuringProcess);


                var deviceBarcodeConfigurationProcess = ProcessList
                    .FirstOrDefault(p =>
                        p.ProcessType == ProcessTypes.DeviceBarcodeConfigurationDownload);

                if (deviceBarcodeConfigurationProcess != null)
                    ProcessList.Remove(deviceBarcodeConfigurationProcess);


                var deviceAutomaticWeighingConfigurationBarcodeProcess = ProcessList
                    .FirstOrDefault(p =>
                        p.ProcessType == ProcessTypes.DeviceAutomaticWeighingConfigurationDownload);

                if (deviceAutomaticWeighingConfigurationBarcodeProcess != null)
                    ProcessList.Remove(deviceAutomaticWeighingConfigurationBarcodeProcess);


                var proposedCustomerChangeProcess = ProcessList
                    .FirstOrDefault(p =>
                        p.ProcessType == ProcessTypes.ProposedCustomerChangeDownload);

                if (proposedCustomerChangeProcess != null)
                    ProcessList.Remove(proposedCustomerChangeProcess);


                var serviceEventDownloadProcess = ProcessList
                    .FirstOrDefault(p =>
                        p.ProcessType == ProcessTypes.ServiceEventDownload);

                if (serviceEventDownloadProcess != null)
                    ProcessList.Remove(serviceEventDownloadProcess);


                var specificationDownloadProcess = ProcessList
                    .FirstOrDefault(p =>
                        p.ProcessType == ProcessTypes.SpecificationDownload);

                if (specificationDownloadProcess != null)
                    ProcessList.Remove(specificationDownloadProcess);
            }
        }

        /* Conditions:
         * 1. If  AllowIBaseSearch is disabled, don't sync EVNOVIK2 related data, else
         */
        private bool ShouldSyncSapRelatedData(UserInformation userInfo)
        {
            // Returns false only for a distributor without IBase search. Every non-distributor
            // gets true whatever AllowIBaseSearch holds; for example, IsDistributor false with
            // AllowIBaseSearch false still returns true.
            if (userInfo.IsDistributor && !userInfo.AllowIBaseSearch)
            {
                return false;
            }

            return true;
        }

        private bool ShouldFilterDivisions(UserInformation userInfo)
        {
            // True only when both flags are set, which is the distributor case that passes
            // ShouldSyncSapRelatedData. For a user who syncs, this flag therefore splits
            // distributors, who are filtered, from everyone else, who is not.
            if (userInfo.IsDistributor && userInfo.AllowIBaseSearch)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the singleton lazily with a double check. The outer null test skips the lock once
        /// the instance exists, and the inner test under LockObject keeps two threads that both saw
        /// null from each creating a controller.
        /// </summary>
        public static Controller Current
        {
            get
            {
                if (_current == null)
                {
                    lock (LockObject)
                    {
                        if (_current != null)
                        {
                            // Another thread created the controller while this one waited for the
                            // lock, so that instance is returned instead of building a second one.
                            return _current;
                        }

                        _current = new SapEnabledMainController();
                    }
                }

                return _current;
            }
        }

        /// <summary>
        /// Holds LockObject for the whole base sync, so overlapping Sync calls from different
        /// threads run one after another. A nested Sync on the same thread can re-enter, because
        /// the lock is a reentrant monitor.
        /// </summary>
        public override void Sync()
        {
            lock (LockObject)
            {
                base.Sync();
            }
        }

        protected string TechnicianNumber
        {
            get
            {
                // A null or empty id is not stored, so every read asks the user information again
                // until it gets a non-empty value. After that, the first value is kept for the
                // controller's lifetime even if the user information later changes.
                if (String.IsNullOrEmpty(technicianNumber))
                {
                    technicianNumber =
                        DSMUtilities.Utilities
                        .GetUserInformation()
                        .TechnicianId;
                }

                return technicianNumber;
            }
        }

        /// <summary>
        /// Base hook that fills the given list with child processes. When ShouldSyncSapRelatedData
        /// allows it, all nine Evnovik processes are added with no check for types already in
        /// processList; otherwise nothing is added. The signature takes the negotiation attempts
        /// before the initial download batch size, while each constructor below takes the batch
        /// size first, so the arguments are passed in a different order than they arrive.
        /// </summary>
        protected override void AddChildProcessToList(
            IList<IProcess> processList,
            int maxProcessedItemsNegotiationAttempts,
            int initialDownloadBatchSize,
            int objectsInSingleSaveTransaction)
        {
            // Uses the same flag checks as the configuration handler, so both paths agree on which
            // users get these processes and whether divisions are filtered.
            var userInfo = DSMUtilities.Utilities.GetUserInformation();
            /* Option 0: If AllowIBaseSearch is diabled, don't create the SAP related processes.
             * Option 1: If user is DistributorService with iBaseSearchCapability then search only his Divisions (CurrentDivision)
             * Option 2: If user is a user with delegated assignments then search all Divisions.
             */
            if (this.ShouldSyncSapRelatedData(userInfo))
            {
                // Unlike the configuration handler, this method takes its sizing values from its
                // parameters rather than from the base-class properties.
                var shouldFilterDevisions =
                    this.ShouldFilterDivisions(userInfo);
                var shouldSyncSpareParts =
                    true;

                // Only the customer process receives an explicit Recreate service lifestyle, as
                // in the configuration handler.
                processList.Add(new EvnovikCustomerDownloadProcess(initialDownloadBatchSize,
                                                               maxProcessedItemsNegotiationAttempts,
                                                               objectsInSingleSaveTransaction,
                                                               TechnicianNumber,
                                                               shouldFilterDevisions,
                                                               shouldSyncSpareParts,
                                                               ServiceLifeStyle.Recreate));

                // The processes are appended in the same order the configuration handler uses:
                // customer first, then device, weighing, proposed customer change, service event,
                // specification and the remaining device configurations.
                processList.Add(new EvnovikDeviceDownloadProcess(initialDownloadBatchSize,
                                                             maxProcessedItemsNegotiationAttempts,
                                                             objectsInSingleSaveTransaction,
                                                             TechnicianNumber,
                                                             shouldFilterDevisions,
                                                             shouldSyncSpareParts));

                processList.Add(new EvnovikDeviceWeighingConfigurationDownloadProcess(initialDownloadBatchSize,
                                                                                  maxProcessedItemsNegotiationAttempts,
                                                                                  objectsInSingleSaveTransaction,
                                                                                  TechnicianNumber,
                                                                                  shouldFilterDevisions,
                                                                                  shouldSyncSpareParts));

                processList.Add(new EvnovikProposedCustomerChangeDownloadProcess(initialDownloadBatchSize,
                                                                             maxProcessedItemsNegotiationAttempts,
                                                                             objectsInSingleSaveTransaction,
                                                                             TechnicianNumber,
                                                                             shouldFilterDevisions,
                                                                             shouldSyncSpareParts));

                processList.Add(new EvnovikServiceEventDownloadProcess(initialDownloadBatchSize,
                                                                   maxProcessedItemsNegotiationAttempts,
                                                                   objectsInSingleSaveTransaction,
                                                                   TechnicianNumber,
                                                                   shouldFilterDevisions,
                                                                   shouldSyncSpareParts));

                processList.Add(new EvnovikSpecificationDownloadProcess(initialDownloadBatchSize,
                                                                    maxProcessedItemsNegotiationAttempts,
                                                                    objectsInSingleSaveTransaction,
                                                                    TechnicianNumber,
                                                                    shouldFilterDevisions,
                                                                    shouldSyncSpareParts));
                
                processList.Add(new EvnovikDeviceDimensioningConfigurationDownloadProcess(initialDownloadBatchSize,
                                                                                      maxProcessedItemsNegotiationAttempts,
                                                                                      objectsInSingleSaveTransaction,
                                                                                      TechnicianNumber,
                                                                                      shouldFilterDevisions,
                                                                                      shouldSyncSpareParts));

                processList.Add(new EvnovikDeviceBarcodeConfigurationDownloadProcess(initialDownloadBatchSize,
                                                                                      maxProcessedItemsNegotiationAttempts,
                                                                                      objectsInSingleSaveTransaction,
                                                                                      TechnicianNumber,
                                                                                      shouldFilterDevisions,
                                                                                      shouldSyncSpareParts));

                processList.Add(new EvnovikDeviceAutomaticWeighingConfigurationDownloadProcess(initialDownloadBatchSize,
                                                                                           maxProcessedItemsNegotiationAttempts,
                                                                                           objectsInSingleSaveTransaction,
                                                                                           TechnicianNumber,
                                                                                           shouldFilterDevisions,
                                                                                           shouldSyncSpareParts));
            }
        }

        // Must cover all SAP globally synchronizable entities
        protected override void GetAvailableProcessesForDownload(
            Dictionary<ProcessTypes, Int32> processList)
        {
            // Both mappings run inside the manager's Wrap, the same manager GetAvailableDownloads
            // asks for its IUserService client. The common mapping runs first, and both use
            // Dictionary.Add, which throws ArgumentException on a key already present. So each
            // process type may be added by only one mapping, and only once.
            _serviceLifeManager.Wrap(() =>
            {
                // Fetched once and shared by both mappings, so the remote service and tracking
                // calls happen a single time per check.
                var availableDownloads = GetAvailableDownloads();
                AddCommonProcessesForDownload(processList, availableDownloads);
                AddSapProcessesForDownload(processList, availableDownloads);
            });

        }
        /// <summary>
        /// Turns each available download into a dictionary entry keyed by the matching ProcessTypes
        /// value, with the server's count as the value. For example, an entry of EntityType.Country
        /// with Count 12 adds CountryDownload with 12; a second Country entry in the same list
        /// would make Add throw.
        /// </summary>
        protected void AddSapProcessesForDownload(
            Dictionary<ProcessTypes, Int32> processList,
            IList<AvailableDownload> availableDownloads)
        {
            foreach (var process in availableDownloads)
            {
                switch (process.EntityType)
                {

                    case EntityType.Assignment:
                        processList.Add(
                                ProcessTypes.AssignmentDownload,
                                process.Count);
                        break;

                    case EntityType.BreakFixCause:
                        processList.Add(
                                ProcessTypes.BreakFixCauseDownload,
                                process.Count);
                        break;

                    case EntityType.BreakFixComponent:
                        processList.Add(
                                ProcessTypes.BreakFixComponentDownload,
                                process.Count);
                        break;

                    case EntityType.BreakFixRepair:
                        processList.Add(
                                ProcessTypes.BreakFixRepairDownload,
                                process.Count);
                        break;

                    case EntityType.Country:
                        processList.Add(
                                ProcessTypes.CountryDownload,
                                process.Count);
                        break;

                    case EntityType.ServiceBundle:
                        processList.Add(
                               ProcessTypes.ServiceBundleDownload,
                               process.Count);
                        break;

                    // Each localization entity type maps to its own Localization process type, so
                    // a base entity and its localizations are counted and downloaded as separate
                    // processes.
                    case EntityType.ServiceBundleLocalization:
                        processList.Add(
                               ProcessTypes.ServiceBundleLocalizationDownload,
                               process.Count);
                        break;
                    case EntityType.ContactTitle:
                        processList.Add(
                               ProcessTypes.ContactTitleDownload,
                               process.Count);
                        break;
                    case EntityType.ServiceSubType:
                        processList.Add(
                               ProcessTypes.ServiceSubTypeDownload,
                               process.Count);
                        break;

                    case EntityType.ServiceSubTypeLocalization:
                        processList.Add(
                               ProcessTypes.ServiceSubTypeLocalizationDownload,
                               process.Count);
                        break;

                    case EntityType.SparePart:
                        processList.Add(
                            ProcessTypes.SparePartDownload,
                            process.Count);
                        break;

                    case EntityType.SparePartLocalization:
                        processList.Add(
                            ProcessTypes.SparePartLocalizationDownload,
                            process.Count);
                        break;

                    case EntityType.StateProvince:
                        processList.Add(
                               ProcessTypes.StateProvinceDownload,
                               process.Count);
                        break;

                    case EntityType.StateProvinceLocalization:
                        processList.Add(
                               ProcessTypes.StateProvinceLocalizationDownload,
                               process.Count);
                        break;

                    case EntityType.AccountingIndicator:
                        processList.Add(
                               ProcessTypes.AccountingIndicatorDownload,
                               process.Count);
                        break;

                    case EntityType.AccountingIndicatorLocalization:
                        processList.Add(
                               ProcessTypes.AccountingIndicatorLocalizationDownload,
                               process.Count);
                        break;

                    case EntityType.ServiceHierarchy:
                        processList.Add(
                               ProcessTypes.ServiceHierarchyDownload,
                               process.Count);
                        break;

                    case EntityType.ServiceHierarchyLocalization:
                        processList.Add(
                               ProcessTypes.ServiceHierarchyLocalizationDownload,
                               process.Count);
                        break;

                    case EntityType.BreakFixCauseLocalization:
                        processList.Add(
                            ProcessTypes.BreakFixCauseLocalizationDownload,
                            process.Count);
                        break;

                    case EntityType.BreakFixComponentLocalization:
                        processList.Add(
                            ProcessTypes.BreakFixComponentLocalizationDownload,
                            process.Count);
                        break;

                    case EntityType.BreakFixRepairLocalization:
                        processList.Add(
                            ProcessTypes.BreakFixRepairLocalizationDownload,
                            process.Count);
                        break;

                    case EntityType.AssignmentType:
                        processList.Add(
                            ProcessTypes.AssignmentTypeDownload,
                            process.Count);
                        break;
                    case EntityType.AssignmentTypeLocalization:
                        processList.Add(
                            ProcessTypes.AssignmentTypeLocalizationDownload,
                            process.Count);
                        break;

                    case EntityType.ItemCategory:
                        processList.Add(
                            ProcessTypes.ItemCategoryDownload,
                            process.Count);
                        break;
                    case EntityType.ItemCategoryLocalization:
                        processList.Add(
                            ProcessTypes.ItemCategoryLocalizationDownload,
                            process.Count);
                        break;

                    case EntityType.AssignmentAttachmentType:
                        processList.Add(
                            ProcessTypes.AssignmentAttachmentTypeDownload,
                            process.Count);
                        break;

                    case EntityType.AssignmentAttachmentTypeLocalization:
                        processList.Add(
                            ProcessTypes.AssignmentAttachmentTypeLocalizationDownload,
                            process.Count);
                        break;

                    case EntityType.CustomerSignatureReason:
                        processList.Add(
                            ProcessTypes.CustomerSignatureReasonDownload,
                            process.Count);
                        break;

                    case EntityType.CustomerSignatureReasonLocalization:
                        processList.Add(
                            ProcessTypes.CustomerSignatureReasonLocalizationDownload,
                            process.Count);
                        break;

                    case EntityType.TestSampleLeadType:
                        processList.Add(
                            ProcessTypes.TestSampleLeadTypeDownload,
                            process.Count);
                        break;

                    case EntityType.TestSampleLeadTypeLocalization:
                        processList.Add(
                            ProcessTypes.TestSampleLeadTypeLocalizationDownload,
                            process.Count);
                        break;

                    case EntityType.TestSampleLeadMaterial:
                        processList.Add(
                            ProcessTypes.TestSampleLeadMaterialDownload,
                            process.Count);
                        break;

                    case EntityType.TestSampleLeadMaterialLocalization:
                        processList.Add(
                            ProcessTypes.TestSampleLeadMaterialLocalizationDownload,
                            process.Count);
                        break;

                    case EntityType.TestSampleLeadMaterialSize:
                        processList.Add(
                            ProcessTypes.TestSampleLeadMaterialSizeDownload,
                            process.Count);
                        break;

                    // Entity types without a case here are ignored rather than rejected, so the
                    // service can return types this method does not map without causing an error.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Collects the distinct ship-to customer ids from every assignment that
        /// GetAllAssignmentsWithAttachments returns. These ids become the customer location numbers
        /// that the tracking rows are keyed by.
        /// </summary>
        private List<string> GetAllCustomerLocationNumberByAssignments()
        {
             var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IAssignmentProcess>();

            var assignments = proxy.Call(x => x.GetAllAssignmentsWithAttachments());


            var customers = new List<string>();

            foreach (var item in assignments)
            {
                VALTEMEX.Core.ServiceAssignmentSerialization.CSA param = null;

                // AssignmentXml is used when it has content, and CSAXml only as a fallback. An
                // assignment with both empty leaves param null and is skipped.
                if (!String.IsNullOrEmpty(item.AssignmentXml))
                {
                    param = VALTEMEX.Core.ServiceAssignmentSerialization.CSA.Deserialize(item.AssignmentXml);
                }
                else if (!String.IsNullOrEmpty(item.CSAXml))
                {
                    param = VALTEMEX.Core.ServiceAssignmentSerialization.CSA.Deserialize(item.CSAXml);
                }

                if (param != null)
                {
                    // Only the first customer whose type is exactly "ship" counts, and the
                    // comparison is case-sensitive. An assignment with no such customer adds
                    // nothing.
                    var cust = param.assignment_header.customers.FirstOrDefault(x => x.type == "ship");
                    if (cust != null)
                    {

                        customers.Add(cust.customerId);
                    }
                }
            }

            // Distinct uses the default string comparer, so ids that differ only in case stay
            // separate. For example, ship customers A, B and A give the list A, B.
            return customers.Distinct().ToList();
        }

        /// <summary>
        /// Makes sure a tracking row exists for one data type and customer location number.
        /// Existing rows are left alone, so their sequence numbers survive; a missing row costs
        /// three proxy calls: the lookup, the initialization and the save.
        /// </summary>
        private void AddMissingEntries(
            string customerLocationNumber,
            string type,
            VALTEMEX.Service.Proxy.IProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IEvnovikDataUpdateTrackingProcess> proxy)
        {

            var existingEntries = proxy
                   .Call(x => x.GetByTypeAndCustomerLocationNumber(type, customerLocationNumber));


            // Any existing entry is enough to skip creation. Duplicates already stored for the
            // same pair are neither merged nor reported.
            if (!existingEntries.Any())
            {
                var newEntry = proxy
                    .Call(x => x.InitializeEvnovikDataUpdateTracking());

                newEntry.DataType = type;
                newEntry.CustomerLocationNumber = customerLocationNumber;
                // A new location starts at sequence number 0, and GetAvailableDownloads reads that
                // value back and sends it to the service.
                newEntry.SequenceNumber = 0;

                // Saved as a one-item list, so each missing pair becomes its own save call.
                proxy
                    .Call(x =>
                        x.SaveDataUpdateTracking(new List<IEvnovikDataUpdateTracking> { newEntry }));
            }
        }
        /// <summary>
        /// Creates tracking rows for every ship-to location found in the assignments. The nine type
        /// strings must match those GetAvailableDownloads passes to GetByType, or a location would
        /// be created under one name and read under another. For example, two new locations with
        /// nothing stored yet mean 18 lookups and 18 new rows.
        /// </summary>
        private void UpdateIEvnovikDataUpdateTrackingInfo
            (VALTEMEX.Service.Proxy.IProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IEvnovikDataUpdateTrackingProcess> proxy)
        {
            // GetAllCustomerLocationNumberByAssignments has already removed duplicates, so each
            // location is visited once per call.
            foreach (var customerLocationNumber in GetAllCustomerLocationNumberByAssignments())
            {
                AddMissingEntries(customerLocationNumber, "Customer", proxy);
                AddMissingEntries(customerLocationNumber, "Device", proxy);
                AddMissingEntries(customerLocationNumber, "DeviceBarcodeConfiguration", proxy);
                AddMissingEntries(customerLocationNumber, "DeviceDimensioningConfiguration", proxy);
                AddMissingEntries(customerLocationNumber, "DeviceWeighingConfiguration", proxy);
                AddMissingEntries(customerLocationNumber, "DeviceAutomaticWeighingConfiguration", proxy);
                AddMissingEntries(customerLocationNumber, "ProposedCustomerChange", proxy);
                AddMissingEntries(customerLocationNumber, "Specification", proxy);
                AddMissingEntries(customerLocationNumber, "ServiceEvent", proxy);
            }
        }

        /// <summary>
        /// Builds the list of available downloads in two parts. First come the common items from
        /// the user service; then, for users who pass ShouldSyncSapRelatedData, the changed Evnovik
        /// entities for the tracked sequence numbers. It is called from within the Wrap in
        /// GetAvailableProcessesForDownload and takes its user service client from that manager.
        /// </summary>
        private IList<AvailableDownload> GetAvailableDownloads()
        {
            
            // Passed to GetCommonRequestedItems before its contents are read, so whatever that
            // call leaves in it supplies the provider id and territory arrays below. If it stays
            // empty, both arrays are empty.
            var entries = new List<SequenceNumberData>();
            var commonRequestedItems =
                this.GetCommonRequestedItems(entries);
             var result =
                new List<AvailableDownload>();
            var userService =
                _serviceLifeManager
                .InitializeServiceClient<IUserService>();

            // Both arrays are projected from the same list, so element i of each comes from the
            // same entry. ToList makes a mutable list, which lets the Evnovik items be appended
            // later.
            result =
                  userService
                  .GetAvailableDownloads(
                      DSMUtilities.Utilities.ConfigurationData.UserName,
                      entries
                          .Select(x => x.ServiceProviderId)
                          .ToArray(),
                      entries
                          .Select(x => x.ServiceTerritory)
                          .ToArray(),
                      commonRequestedItems,
                      false).ToList();

            // A separate proxy for the tracking process. It is used both to create the missing
            // rows and to read them back.
            var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();

            // Row creation runs before the reads below, so every ship-to location in the
            // assignments already has a row of each type when the lists are built. This step runs
            // even when the user is not allowed the Evnovik check further down.
            UpdateIEvnovikDataUpdateTrackingInfo(proxy);
            // Each of these nine lists pairs customer location numbers with the stored sequence
            // number for one data type. The type strings match the ones used when creating the
            // rows.
            var customerList = proxy.
                Call(x => x.GetByType("Customer").Select(y => new EvnovikSequenceNumberData
                {
                    CustomerLocationNumber = y.CustomerLocationNumber,
                    SequenceNumber = y.SequenceNumber
                })).ToList();

            var deviceList = proxy.
                Call(x => x.GetByType("Device").Select(y => new EvnovikSequenceNumberData
                {
                    CustomerLocationNumber = y.CustomerLocationNumber,
                    SequenceNumber = y.SequenceNumber
                })).ToList();

            var deviceBarcodeConfigurationList = proxy.
                Call(x => x.GetByType("DeviceBarcodeConfiguration").Select(y => new EvnovikSequenceNumberData
                {
                    CustomerLocationNumber = y.CustomerLocationNumber,
                    SequenceNumber = y.SequenceNumber
                })).ToList();

            var deviceDimensioningConfigurationList = proxy.
                Call(x => x.GetByType("DeviceDimensioningConfiguration").Select(y => new EvnovikSequenceNumberData
                {
                    CustomerLocationNumber = y.CustomerLocationNumber,
                    SequenceNumber = y.SequenceNumber
                })).ToList();

            var deviceWeighingConfigurationList = proxy.
                Call(x => x.GetByType("DeviceWeighingConfiguration").Select(y => new EvnovikSequenceNumberData
                {
                    CustomerLocationNumber = y.CustomerLocationNumber,
                    SequenceNumber = y.SequenceNumber
                })).ToList();

            var deviceAutomaticWeighingConfigurationList = proxy.
                Call(x => x.GetByType("DeviceAutomaticWeighingConfiguration").Select(y => new EvnovikSequenceNumberData
                {
                    CustomerLocationNumber = y.CustomerLocationNumber,
                    SequenceNumber = y.SequenceNumber
                })).ToList();

            var proposedCustomerChangeList = proxy.
                Call(x => x.GetByType("ProposedCustomerChange").Select(y => new EvnovikSequenceNumberData
                {
                    CustomerLocationNumber = y.CustomerLocationNumber,
                    SequenceNumber = y.SequenceNumber
                })).ToList();

            var specificationList = proxy.
                Call(x => x.GetByType("Specification").Select(y => new EvnovikSequenceNumberData
                {
                    CustomerLocationNumber = y.CustomerLocationNumber,
                    SequenceNumber = y.SequenceNumber
                })).ToList();

            var serviceEventList = proxy.
                Call(x => x.GetByType("ServiceEvent").Select(y => new EvnovikSequenceNumberData
                {
                    CustomerLocationNumber = y.CustomerLocationNumber,
                    SequenceNumber = y.SequenceNumber
                })).ToList();
            
            var userInfo = DSMUtilities.Utilities.GetUserInformation();

             // A user blocked by ShouldSyncSapRelatedData gets only the common downloads. The
             // tracking rows have still been created and read by this point.
             if (ShouldSyncSapRelatedData(userInfo))
            {
                // The arguments are positional and come in a different order from the one the
                // lists are built in above. All nine lists have the same element type, so a swap
                // would still compile but would send one type's sequence numbers as another's; the
                // division flag and technician number follow the same rules as the process
                // constructors.
                foreach (var item in userService.GetSapEnabledRelatedChangedEntities(customerList, proposedCustomerChangeList
                        , deviceList, deviceWeighingConfigurationList
                        , deviceDimensioningConfigurationList, deviceBarcodeConfigurationList, deviceAutomaticWeighingConfigurationList, specificationList,
                        serviceEventList, ShouldFilterDivisions(userInfo), TechnicianNumber, true))
                {
                    // Appended after the common items, so the two mappings see all common
                    // downloads first in the combined list.
                    result.Add(item);
                }
             }

            return result;
        }

    }
}
