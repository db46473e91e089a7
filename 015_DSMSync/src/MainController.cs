/*
 * Builds the common set of synchronization processes and the per-run tables that say which upload
 * and download processes to run. The constructor reads batch sizes and retry limits once and makes
 * sure the bulk-load folder exists. It then constructs every common process with those values and
 * passes the finished list to the derived class through AddChildProcessToList.
 * GetCommonRequestedItems merges best-measurement-capability sequence numbers into the caller's
 * per-provider records, asks the data update tracking service for the latest sequence number of
 * each reference type, and returns them keyed by type name. AddCommonProcessesForDownload and
 * GetAvailableProcessesForUpload fill a dictionary that maps process type to item count, the first
 * from server-reported downloads and the second from locally changed entities; fixed entries carry
 * 0, and every key except the paired download keys is added with Dictionary.Add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using DSMSync.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using DSMSync.Processes.Data;
using DSMSync.Processes.EasyGen;
using DSMSync.Processes.StiPrintoutDefinition;
using DSMSync.Processes.File;
using DSMSync.Processes.Log;
using DSMSync.Processes.Configuration;
using DSMSync.Processes.InFieldAutomation;
using DSMSync.Processes.SLG;
using DSMSync.Processes.Reporting;
using DSMSync.Processes.TechSurvey;
using DSMSync.Processes.EnvironmentalFactors;
using ClientEntityType = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.EntityType;

namespace DSMSync
{
	/// <summary>
	/// Keeps no per-run state in fields of its own. Tuning values are computed in the constructor
	/// or read through properties each time, and the methods below write only into the dictionaries
	/// and lists the caller passes in. A concrete subclass must implement AddChildProcessToList.
	/// The protected helpers can be reached only from this class and its subclasses.
	/// </summary>
	public abstract class MainController : Controller
	{
		/// <summary>
		/// Contructor
		/// </summary>
		protected MainController()
		{
			// Read through the property once, so every process built below gets the same value
			// even if the configuration changes during construction. The property returns
			// BatchUploadSize times 100; a configured 5 gives 500. This local goes to each
			// constructor that takes an upload batch size, including SparePartOrderDownloadProcess
			// and SparePartOrderStatusCheck.
			int initialUploadBatchSize = GetInitialUploadBatchSize;
			// Same pattern as the upload size, read once from BatchDownloadSize times 100; a
			// configured 2 gives 200. It goes to the batched download processes and, as the first
			// argument, to ModelAutomaticWeighingConfigurationDownloadProcess.
			int initialDownloadBatchSize = GetInitialDownloadBatchSize;
			// Fixed at 500 by the property, with no configuration behind it. It is the third
			// argument of every batched download process that takes three tuning values.
			int objectsInSingleSaveTransaction = GetObjectsInSingleSaveTransaction;
			// Absolute path on drive C, independent of configuration or working directory. Of the
			// processes below, only ModelAutomaticWeighingConfigurationDownloadProcess receives
			// it.
			string bulkLoadFilesDirectory = @"C:\DSM\BulkLoadFiles";
			// Created here, before any process is built, so the process that receives the path
			// finds the folder already in place. Directory.CreateDirectory also creates any
			// missing parent folders. If either call throws, for example because access to the
			// drive is denied, the exception leaves the constructor and no controller is created.
			if(!System.IO.Directory.Exists(bulkLoadFilesDirectory)){
                System.IO.Directory.CreateDirectory(bulkLoadFilesDirectory);
            }
			// Fixed at 4 by the property. The same limit goes to every process that takes a
			// maximum attempts count, upload and download alike.
			int maxProcessedAttemptsCount = GetMaxProcessedItemsNegotiationAttempts;

			// Every process is constructed here, in the order written, so a constructor that
			// throws stops the whole controller from being built. After the first two marked
			// entries, upload and download processes are mixed rather than grouped. Some
			// constructors take the shared Logger, some take the batch and retry values, and many
			// take nothing.
			ProcessList = new List<IProcess>()
			{
				// Upload
				new EventLogUploadProcess(initialUploadBatchSize, maxProcessedAttemptsCount),
				// Download
				new PatchFileDownloadProcess(),
				new AccountingIndicatorDownloadProcess(),
				new AccountingIndicatorLocalizationDownloadProcess(),
				new ActivityLogUploadProcess(initialUploadBatchSize, maxProcessedAttemptsCount),
				new AssignmentDownloadProcess(),
				new AssignmentUploadProcess(),
				new AssignmentTypeDownloadProcess(),
				new AssignmentTypeLocalizationDownloadProcess(),
				new AssignmentAttachmentTypeDownloadProcess(),
				new AssignmentAttachmentTypeLocalizationDownloadProcess(),
				new BreakFixCauseDownloadProcess(),
				new BreakFixCauseLocalizationDownloadProcess(),
				new BreakFixRepairDownloadProcess(),
				new BreakFixRepairLocalizationDownloadProcess(),
				new BreakFixComponentDownloadProcess(),
				new BreakFixComponentLocalizationDownloadProcess(),
				new ConfigurationDownloadProcess(),
				new CountryDownloadProcess(),
				new CountryLocalizationDownloadProcess(),
				new CustomerUploadProcess(),
				new DeleteDataProcess(),
				new DeviceUploadProcess(Logger),
				new DeviceWeighingConfigurationUploadProcess(Logger),
				new InstalledVersionsConfigurationUploadProcess(Logger),
				new ItemCategoryDownloadProcess(),
				new ItemCategoryLocalizationDownloadProcess(),
				new LanguageDownloadProcess(),
				new ManufacturerDownloadProcess(Logger),
				new ManufacturerUploadProcess(),
				new ModelDownloadProcess(Logger),
				new ModelUploadProcess(),
				new ModelWeighingConfigurationDownloadProcess(Logger),
				new ProposedCustomerChangeUploadProcess(),
				new ServiceBundleDownloadProcess(),
				new ServiceBundleLocalizationDownloadProcess(),
				new ServiceDocumentConfigurationDownloadProcess(),
				new ServiceDocumentUploadProcess(),
				new ServiceEventUploadProcess(initialUploadBatchSize, maxProcessedAttemptsCount),
				new ServiceFileDownloadProcess(),
				new FileStorageServiceFileDownloadProcess(),
				new StiPrintoutDefDownloadProcess(Logger),
				new ServiceFileUploadProcess(),
				new ServiceHierarchyDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ServiceHierarchyLocalizationDownloadProcess(),
				new ContactTitleDownloadProcess(Logger),
				new ServiceSubTypeDownloadProcess(),
				new ServiceSubTypeLocalizationDownloadProcess(Logger),
				new SparePartDownloadProcess(),
				new SparePartLocalizationDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new StateProvinceDownloadProcess(),
				new StateProvinceLocalizationDownloadProcess(Logger),
				new CustomerSignatureReasonDownloadProcess(),
				new CustomerSignatureReasonLocalizationDownloadProcess(),
				new SalesOrgDownloadProcess(),
				new EquipmentDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new EquipmentUploadProcess(initialUploadBatchSize, maxProcessedAttemptsCount),
				new SpecificationUploadProcess(Logger),
				new InstrumentTypeDownloadProcess(),
				new InstrumentTypeLocalizationDownloadProcess(),
				new BestMeasurementCapabilityDownloadProcess(),
				new ApplicationSettingUploadProcess(Logger),
				new ApplicationSettingDownloadProcess(Logger),
				new EventTypeDownloadProcess(),
				new ModelTypeInstrumentDownloadProcess(),
				new TechnicianTaskDownloadProcess(),
				new TechnicianTaskUploadProcess(),
				new ModelTypeLocalizationDownloadProcess(),
				new ServiceSubStatusDownloadProcess(),
				new ServiceSubStatusLocalizationDownloadProcess(),
				new LegalVerificationActionDownloadProcess(Logger),
				new LegalVerificationActionLocalizationDownloadProcess(Logger),
				new LegalVerificationActionOptionDownloadProcess(Logger),
				new LegalVerificationActionOptionLocalizationDownloadProcess(Logger),
				new ContractCoverageDownloadProcess(),
				new ContractCoverageLocalizationDownloadProcess(),
				new SalesLeadProductDownloadProcess(),
				new SalesLeadProductLocalizationDownloadProcess(),
				new SalesLeadTypeDownloadProcess(),
				new SalesLeadTypeLocalizationDownloadProcess(),
				new SalesLeadServiceTypeDownloadProcess(),
				new SalesLeadServiceTypeLocalizationDownloadProcess(),
				new SalesLeadUploadProcess(),
				new CertificationCaseUploadProcess(),
				new CertificationCaseDownloadProcess(),
				new ReportingUploadProcess(initialUploadBatchSize, maxProcessedAttemptsCount),
				new DimensionerTypeDownloadProcess(),
				new DimensionerTypeLocalizationDownloadProcess(),
				new BarcodeInstrumentTypeDownloadProcess(),
				new BarcodeInstrumentTypeLocalizationDownloadProcess(),
				new ModelDimensioningConfigurationDownloadProcess(),
				new DeviceDimensioningConfigurationUploadProcess(Logger),
				new ModelBarcodeConfigurationDownloadProcess(),
				new DeviceBarcodeConfigurationUploadProcess(Logger),
				new CalibrationAndMeasurementCapabilitiesProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new SparePartOrderUploadProcess(initialUploadBatchSize, maxProcessedAttemptsCount),
				new SparePartOrderDownloadProcess(initialUploadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ShipToTypeDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ShipToTypeLocalizationDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ShippingMethodDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ShippingMethodLocalizationDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new SparePartsDetailsDownloadProcess(),
				new SparePartOrderStatusCheck(initialUploadBatchSize,maxProcessedAttemptsCount),
				new ContactFunctionDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ContactFunctionLocalizationDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new GenderDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new GenderLocalizationDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new MonthDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new MonthLocalizationDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ContractChangePriorityDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ContractChangePriorityLocalizationDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ContractChangeTypeDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ContractChangeTypeLocalizationDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ContractTypeDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ContractTypeLocalizationDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ContractDetailsDownloadProcess(),
				new ServiceSubStatusChangeReasonDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ServiceSubStatusChangeReasonLocalizationDownloadProcess(initialDownloadBatchSize, maxProcessedAttemptsCount, objectsInSingleSaveTransaction),
				new ContactChangeUploadProcess(initialUploadBatchSize, maxProcessedAttemptsCount),
				new TestSampleLeadTypeDownloadProcess(Logger),
				new TestSampleLeadTypeLocalizationDownloadProcess(Logger),
				new TestSampleLeadMaterialDownloadProcess(Logger),
				new TestSampleLeadMaterialLocalizationDownloadProcess(Logger),
				new TestSampleLeadMaterialSizeDownloadProcess(Logger),
				new AutomaticWeighingTypeDownloadProcess(),
				new AutomaticWeighingTypeLocalizationDownloadProcess(),
				new DeviceAutomaticWeighingConfigurationUploadProcess(),
				new ModelAutomaticWeighingConfigurationUploadProcess(),
				new ModelAutomaticWeighingConfigurationDownloadProcess(initialDownloadBatchSize, bulkLoadFilesDirectory), 

				new SurveyDownloadProcess(),
				new SurveyLocalizationDownloadProcess(),
				new QuestionDownloadProcess(),
				new QuestionLocalizationDownloadProcess(),
				new AnswearDownloadProcess(),
				new AnswearLocalizationDownloadProcess(),
				new SurveyResultUploadProcess(),

				new EnvironmentalFactorDownloadProcess(),
				new EnvironmentalFactorLocalizationDownloadProcess(),
				new DeviceEnvironmentalFactorDownloadProcess(),
				new DeviceEnvironmentalFactorUploadProcess()
			};
			// Runs last, once ProcessList already holds every common process, so the subclass sees
			// the full list. The upload batch size and the bulk-load folder are not passed on.
			// Because this call runs inside the base constructor, the override executes before the
			// subclass's own constructor body, so it must not depend on fields that body assigns.
			AddChildProcessToList(ProcessList, maxProcessedAttemptsCount, initialDownloadBatchSize, objectsInSingleSaveTransaction);
		}

        /// <summary>
        /// Receives the same list object that was just stored, as a mutable IList. The three ints
        /// are the values used for the common processes, so a subclass that passes them on keeps
        /// its processes tuned like the rest.
        /// </summary>
        protected abstract void AddChildProcessToList(IList<IProcess> processList, int maxProcessedItemsNegotiationAttempts, int initialDownloadBatchSize, int objectsInSingleSaveTransaction);

		/// <summary>
		/// Recomputed on every read from the current configuration, with no caching. Configured
		/// values above 21,474,836 push the product past int's range.
		/// </summary>
		protected int GetInitialUploadBatchSize { get { return DSMUtilities.Utilities.ConfigurationData.BatchUploadSize*100; } }
		
		/// <summary>
		/// Example: BatchDownloadSize 3 gives 300. Like the upload size, it is evaluated on each
		/// read and multiplies the configured value by 100.
		/// </summary>
		protected int GetInitialDownloadBatchSize { get { return DSMUtilities.Utilities.ConfigurationData.BatchDownloadSize * 100 ; } }

		/// <summary>
		/// Constant, so changing the transaction size means editing this value; every batched
		/// download process built in the constructor shares it.
		/// </summary>
		protected int GetObjectsInSingleSaveTransaction { get { return 500; } }

		/// <summary>
		/// Constant 4, shared by every batched process as its attempts limit.
		/// </summary>
		protected int GetMaxProcessedItemsNegotiationAttempts { get { return 4; } }
	        
		/// <summary>
		/// Modifies combinedData in place and returns a new dictionary. After the merge loop, the
		/// caller's list holds one best-measurement-capability sequence number per provider and
		/// territory pair. Every other key holds a one-element array with the tracked sequence
		/// number for that type, or 0 when the tracking service has no record. The list must not be
		/// null, because FirstOrDefault and Add are called on it.
		/// </summary>
		protected Dictionary<string, int[]> GetCommonRequestedItems(List<SequenceNumberData> combinedData)
		{
            // GetSequenceNumberData is a static member of the download process and is evaluated
            // once by the foreach. Each item supplies a provider id, a territory and a sequence
            // number. An empty result leaves combinedData untouched.
            foreach (var item in BestMeasurementCapabilityDownloadProcess.GetSequenceNumberData())
            {
                // Matches on both provider id and territory using ordinary string equality, which
                // is case-sensitive. If combinedData already holds two records for the same pair,
                // only the first one is updated. Example: combinedData [(P1,T1,0)] and item
                // (P1,T1,42) sets that record's value to 42.
                var dataForServiceProvider = combinedData.FirstOrDefault(x => x.ServiceProviderId == item.ServiceProviderId && x.ServiceTerritory == item.ServiceTerritory);
                // Null means no record for this pair exists yet, so one is appended instead of
                // updated.
                if (dataForServiceProvider != null)
                {
                    // Overwrites any earlier value. If the source yields the same pair twice, the
                    // second item finds the record made or updated by the first, and the last
                    // sequence number wins.
                    dataForServiceProvider.BestMeasurementCapabilitySequenceNumber = item.SequenceNumber;
                }
                else
                {
                    // A new entry copies the provider id, territory and sequence number, so later
                    // lookups match it under the same pair.
                    combinedData.Add(new SequenceNumberData{BestMeasurementCapabilitySequenceNumber = item.SequenceNumber, ServiceProviderId = item.ServiceProviderId, ServiceTerritory = item.ServiceTerritory});
                }
            }
            // One proxy serves every lookup below, and each Call is a separate request made after
            // the previous one returns. If any request throws, the method ends with combinedData
            // already changed by the loop above and no dictionary returned.
            var serviceProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>();
            // FirstOrDefault keeps only the first record GetByType returns for a type name and
            // gives null when there is none. The null becomes 0 when the result is built below.
            // Each type name used here reappears unchanged as a key of the returned dictionary.
            var dataUpdateTracking_ModelWeighingConfiguration = serviceProxy.Call(x => x.GetByType("ModelWeighingConfiguration")).FirstOrDefault();
            var dataUpdateTracking_ModelDimensioningConfiguration = serviceProxy.Call(x => x.GetByType("ModelDimensioningConfiguration")).FirstOrDefault();
            var dataUpdateTracking_ModelBarcodeConfiguration = serviceProxy.Call(x => x.GetByType("ModelBarcodeConfiguration")).FirstOrDefault();
            var dataUpdateTracking_ModelAutomaticWeighingConfiguration = serviceProxy.Call(x => x.GetByType("ModelAutomaticWeighingConfiguration")).FirstOrDefault();
            // Manufacturer and Model are looked up here even though they also have upload
            // processes; this method asks only for the tracked sequence number, whatever the
            // direction of sync.
            var dataUpdateTracking_Manufacturer = serviceProxy.Call(x => x.GetByType("Manufacturer")).FirstOrDefault();
            var dataUpdateTracking_Model = serviceProxy.Call(x => x.GetByType("Model")).FirstOrDefault();
            var dataUpdateTracking_Assignment = serviceProxy.Call(x => x.GetByType("Assignment")).FirstOrDefault();
            var dataUpdateTracking_BreakFixCause = serviceProxy.Call(x => x.GetByType("BreakFixCause")).FirstOrDefault();
            var dataUpdateTracking_BreakFixComponent = serviceProxy.Call(x => x.GetByType("BreakFixComponent")).FirstOrDefault();
            var dataUpdateTracking_BreakFixRepair = serviceProxy.Call(x => x.GetByType("BreakFixRepair")).FirstOrDefault();
            var dataUpdateTracking_Country = serviceProxy.Call(x => x.GetByType("Country")).FirstOrDefault();
            var dataUpdateTracking_CountryLocalization = serviceProxy.Call(x => x.GetByType("CountryLocalization")).FirstOrDefault();
            var dataUpdateTracking_Language = serviceProxy.Call(x => x.GetByType("Language")).FirstOrDefault();
            var dataUpdateTracking_ServiceBundle = serviceProxy.Call(x => x.GetByType("ServiceBundle")).FirstOrDefault();
            var dataUpdateTracking_ServiceBundleLocalization = serviceProxy.Call(x => x.GetByType("ServiceBundleLocalization")).FirstOrDefault();
            var dataUpdateTracking_ContactTitle = serviceProxy.Call(x => x.GetByType("ContactTitle")).FirstOrDefault();
            var dataUpdateTracking_ServiceSubType = serviceProxy.Call(x => x.GetByType("ServiceSubType")).FirstOrDefault();
            var dataUpdateTracking_ServiceSubTypeLocalization = serviceProxy.Call(x => x.GetByType("ServiceSubTypeLocalization")).FirstOrDefault();
            var dataUpdateTracking_SparePart = serviceProxy.Call(x => x.GetByType("SparePart")).FirstOrDefault();
            var dataUpdateTracking_SparePartLocalization = serviceProxy.Call(x => x.GetByType("SparePartLocalization")).FirstOrDefault();
            var dataUpdateTracking_StateProvince = serviceProxy.Call(x => x.GetByType("StateProvince")).FirstOrDefault();
            var dataUpdateTracking_StateProvinceLocalization = serviceProxy.Call(x => x.GetByType("StateProvinceLocalization")).FirstOrDefault();
            var dataUpdateTracking_AccountingIndicator = serviceProxy.Call(x => x.GetByType("AccountingIndicator")).FirstOrDefault();
            var dataUpdateTracking_AccountingIndicatorLocalization = serviceProxy.Call(x => x.GetByType("AccountingIndicatorLocalization")).FirstOrDefault();
            // The localization lookups do not follow their base types in a fixed pattern here;
            // ServiceHierarchyLocalization comes right after ServiceHierarchy, while the BreakFix
            // localizations come after it.
            var dataUpdateTracking_ServiceHierarchy = serviceProxy.Call(x => x.GetByType("ServiceHierarchy")).FirstOrDefault();
			var dataUpdateTracking_ServiceHierarchyLocalization = serviceProxy.Call(x => x.GetByType("ServiceHierarchyLocalization")).FirstOrDefault();
			var dataUpdateTracking_BreakFixCauseLocalization = serviceProxy.Call(x => x.GetByType("BreakFixCauseLocalization")).FirstOrDefault();
			var dataUpdateTracking_BreakFixComponentLocalization = serviceProxy.Call(x => x.GetByType("BreakFixComponentLocalization")).FirstOrDefault();
			var dataUpdateTracking_BreakFixRepairLocalization = serviceProxy.Call(x => x.GetByType("BreakFixRepairLocalization")).FirstOrDefault();
			var dataUpdateTracking_AssignmentType = serviceProxy.Call(x => x.GetByType("AssignmentType")).FirstOrDefault();
			var dataUpdateTracking_AssignmentTypeLocalization = serviceProxy.Call(x => x.GetByType("AssignmentTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_ItemCategory = serviceProxy.Call(x => x.GetByType("ItemCategory")).FirstOrDefault();
			var dataUpdateTracking_ItemCategoryLocalization = serviceProxy.Call(x => x.GetByType("ItemCategoryLocalization")).FirstOrDefault();
			var dataUpdateTracking_AssignmentAttachmentType = serviceProxy.Call(x => x.GetByType("AssignmentAttachmentType")).FirstOrDefault();
			var dataUpdateTracking_AssignmentAttachmentTypeLocalization = serviceProxy.Call(x => x.GetByType("AssignmentAttachmentTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_CustomerSignatureReason = serviceProxy.Call(x => x.GetByType("CustomerSignatureReason")).FirstOrDefault();
			var dataUpdateTracking_CustomerSignatureReasonLocalization = serviceProxy.Call(x => x.GetByType("CustomerSignatureReasonLocalization")).FirstOrDefault();
			var dataUpdateTracking_SalesOrg = serviceProxy.Call(x => x.GetByType("SalesOrg")).FirstOrDefault();
			// Equipment is tracked here as a single sequence number, unlike
			// BestMeasurementCapability, which is tracked per provider and territory through
			// combinedData.
			var dataUpdateTracking_Equipment = serviceProxy.Call(x => x.GetByType("Equipment")).FirstOrDefault();
			var dataUpdateTracking_InstrumentType = serviceProxy.Call(x => x.GetByType("InstrumentType")).FirstOrDefault();
			var dataUpdateTracking_InstrumentTypeLocalization = serviceProxy.Call(x => x.GetByType("InstrumentTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_DimensionerType = serviceProxy.Call(x => x.GetByType("DimensionerType")).FirstOrDefault();
			var dataUpdateTracking_DimensionerTypeLocalization = serviceProxy.Call(x => x.GetByType("DimensionerTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_BarcodeInstrumentType = serviceProxy.Call(x => x.GetByType("BarcodeInstrumentType")).FirstOrDefault();
			var dataUpdateTracking_BarcodeInstrumentTypeLocalization = serviceProxy.Call(x => x.GetByType("BarcodeInstrumentTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_AutomaticWeighingType = serviceProxy.Call(x => x.GetByType("AutomaticWeighingType")).FirstOrDefault();
			var dataUpdateTracking_AutomaticWeighingTypeLocalization = serviceProxy.Call(x => x.GetByType("AutomaticWeighingTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_ApplicationSetting = serviceProxy.Call(x => x.GetByType("ApplicationSetting")).FirstOrDefault();
			var dataUpdateTracking_EventType = serviceProxy.Call(x => x.GetByType("EventType")).FirstOrDefault();
			var dataUpdateTracking_ModelTypeInstrument = serviceProxy.Call(x => x.GetByType("ModelTypeInstrument")).FirstOrDefault();
			var dataUpdateTracking_ModelTypeLocalization = serviceProxy.Call(x => x.GetByType("ModelTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_ServiceSubStatus = serviceProxy.Call(x => x.GetByType("ServiceSubStatus")).FirstOrDefault();
			var dataUpdateTracking_ServiceSubStatusLocalization = serviceProxy.Call(x => x.GetByType("ServiceSubStatusLocalization")).FirstOrDefault();
			var dataUpdateTracking_LegalVerificationAction = serviceProxy.Call(x => x.GetByType("LegalVerificationAction")).FirstOrDefault();
			var dataUpdateTracking_LegalVerificationActionLocalization = serviceProxy.Call(x => x.GetByType("LegalVerificationActionLocalization")).FirstOrDefault();
			var dataUpdateTracking_LegalVerificationActionOption = serviceProxy.Call(x => x.GetByType("LegalVerificationActionOption")).FirstOrDefault();
			var dataUpdateTracking_LegalVerificationActionOptionLocalization = serviceProxy.Call(x => x.GetByType("LegalVerificationActionOptionLocalization")).FirstOrDefault();
			var dataUpdateTracking_ContractCoverage = serviceProxy.Call(x => x.GetByType("ContractCoverage")).FirstOrDefault();
			var dataUpdateTracking_ContractCoverageLocalization = serviceProxy.Call(x => x.GetByType("ContractCoverageLocalization")).FirstOrDefault();
			var dataUpdateTracking_SalesLeadProduct = serviceProxy.Call(x => x.GetByType("SalesLeadProduct")).FirstOrDefault();
			var dataUpdateTracking_SalesLeadProductLocalization = serviceProxy.Call(x => x.GetByType("SalesLeadProductLocalization")).FirstOrDefault();
			var dataUpdateTracking_SalesLeadServiceType = serviceProxy.Call(x => x.GetByType("SalesLeadServiceType")).FirstOrDefault();
			var dataUpdateTracking_SalesLeadServiceTypeLocalization = serviceProxy.Call(x => x.GetByType("SalesLeadServiceTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_SalesLeadType = serviceProxy.Call(x => x.GetByType("SalesLeadType")).FirstOrDefault();
			var dataUpdateTracking_SalesLeadTypeLocalization = serviceProxy.Call(x => x.GetByType("SalesLeadTypeLocalization")).FirstOrDefault();
			// CertificationCase is looked up between the sales-lead and ship-to types, but its
			// result entry is added much later. A Dictionary does not depend on that order; only
			// the key string matters.
			var dataUpdateTracking_CertificationCase = serviceProxy.Call(x => x.GetByType("CertificationCase")).FirstOrDefault();
			var dataUpdateTracking_ShipToType = serviceProxy.Call(x => x.GetByType("ShipToType")).FirstOrDefault();
			var dataUpdateTracking_ShipToTypeLocalization = serviceProxy.Call(x => x.GetByType("ShipToTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_ShippingMethod = serviceProxy.Call(x => x.GetByType("ShippingMethod")).FirstOrDefault();
			var dataUpdateTracking_ShippingMethodLocalization = serviceProxy.Call(x => x.GetByType("ShippingMethodLocalization")).FirstOrDefault();
			var dataUpdateTracking_ContactFunction = serviceProxy.Call(x => x.GetByType("ContactFunction")).FirstOrDefault();
			var dataUpdateTracking_ContactFunctionLocalization = serviceProxy.Call(x => x.GetByType("ContactFunctionLocalization")).FirstOrDefault();
			var dataUpdateTracking_Gender = serviceProxy.Call(x => x.GetByType("Gender")).FirstOrDefault();
			var dataUpdateTracking_GenderLocalization = serviceProxy.Call(x => x.GetByType("GenderLocalization")).FirstOrDefault();
			var dataUpdateTracking_Month = serviceProxy.Call(x => x.GetByType("Month")).FirstOrDefault();
			var dataUpdateTracking_MonthLocalization = serviceProxy.Call(x => x.GetByType("MonthLocalization")).FirstOrDefault();
			var dataUpdateTracking_ContractChangeType = serviceProxy.Call(x => x.GetByType("ContractChangeType")).FirstOrDefault();
			var dataUpdateTracking_ContractChangeTypeLocalization = serviceProxy.Call(x => x.GetByType("ContractChangeTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_ContractChangePriority = serviceProxy.Call(x => x.GetByType("ContractChangePriority")).FirstOrDefault();
			var dataUpdateTracking_ContractChangePriorityLocalization = serviceProxy.Call(x => x.GetByType("ContractChangePriorityLocalization")).FirstOrDefault();
			var dataUpdateTracking_ContractType = serviceProxy.Call(x => x.GetByType("ContractType")).FirstOrDefault();
			var dataUpdateTracking_ContractTypeLocalization = serviceProxy.Call(x => x.GetByType("ContractTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_ServiceSubStatusChangeReason = serviceProxy.Call(x => x.GetByType("ServiceSubStatusChangeReason")).FirstOrDefault();
			var dataUpdateTracking_ServiceSubStatusChangeReasonLocalization = serviceProxy.Call(x => x.GetByType("ServiceSubStatusChangeReasonLocalization")).FirstOrDefault();
			var dataUpdateTracking_TestSampleLeadType = serviceProxy.Call(x => x.GetByType("TestSampleLeadType")).FirstOrDefault();
			var dataUpdateTracking_TestSampleLeadTypeLocalization = serviceProxy.Call(x => x.GetByType("TestSampleLeadTypeLocalization")).FirstOrDefault();
			var dataUpdateTracking_TestSampleLeadMaterial = serviceProxy.Call(x => x.GetByType("TestSampleLeadMaterial")).FirstOrDefault();
			var dataUpdateTracking_TestSampleLeadMaterialLocalization = serviceProxy.Call(x => x.GetByType("TestSampleLeadMaterialLocalization")).FirstOrDefault();
			var dataUpdateTracking_TestSampleLeadMaterialSize = serviceProxy.Call(x => x.GetByType("TestSampleLeadMaterialSize")).FirstOrDefault();
            // The three environmental-factor lookups feed the last three result keys. A tracked
            // type needs both a lookup here and a matching result.Add below; with only one of the
            // two, the type either has no key in the returned dictionary or its lookup goes
            // unused.
            var dataUpdateTracking_EnvironmentalFactor = serviceProxy.Call(x => x.GetByType("EnvironmentalFactor")).FirstOrDefault();
            var dataUpdateTracking_EnvironmentalFactorLocalization = serviceProxy.Call(x => x.GetByType("EnvironmentalFactorLocalization")).FirstOrDefault();
            var dataUpdateTracking_DeviceEnvironmentalFactor = serviceProxy.Call(x => x.GetByType("DeviceEnvironmentalFactor")).FirstOrDefault();

            // Keys are the same names passed to GetByType, so a caller can find a type's last
            // sequence number by its name. Dictionary.Add throws ArgumentException on a repeated
            // key, so each name may be added only once.
            var result = new Dictionary<string, int[]>();
            // One element per combinedData record, in list order. Example: records (P1,T1,42) and
            // (P2,T2,7) give [42, 7]. A record that no item matched keeps the value it already
            // had, 0 by default. If combinedData and the source are both empty, the array is
            // empty, not [0].
            result.Add("BestMeasurementCapability", combinedData.Select(x => x.BestMeasurementCapabilitySequenceNumber).ToArray());
            // One-element arrays give every value the same int[] shape as the per-provider entry.
            // Example: no ModelWeighingConfiguration record gives new[] { 0 }, and a record with
            // sequence number 15 gives new[] { 15 }.
            result.Add("ModelWeighingConfiguration", new[] { dataUpdateTracking_ModelWeighingConfiguration == null ? 0 : dataUpdateTracking_ModelWeighingConfiguration.SequenceNumber });
            result.Add("ModelDimensioningConfiguration", new[] { dataUpdateTracking_ModelDimensioningConfiguration == null ? 0 : dataUpdateTracking_ModelDimensioningConfiguration.SequenceNumber });
            result.Add("ModelBarcodeConfiguration", new[] { dataUpdateTracking_ModelBarcodeConfiguration == null ? 0 : dataUpdateTracking_ModelBarcodeConfiguration.SequenceNumber });
            result.Add("ModelAutomaticWeighingConfiguration", new[] { dataUpdateTracking_ModelAutomaticWeighingConfiguration == null ? 0 : dataUpdateTracking_ModelAutomaticWeighingConfiguration.SequenceNumber });
            result.Add("Manufacturer", new[] { dataUpdateTracking_Manufacturer == null ? 0 : dataUpdateTracking_Manufacturer.SequenceNumber });
            result.Add("Model", new[] { dataUpdateTracking_Model == null ? 0 : dataUpdateTracking_Model.SequenceNumber });
            result.Add("Assignment", new[] { dataUpdateTracking_Assignment == null ? 0 : dataUpdateTracking_Assignment.SequenceNumber });
            result.Add("BreakFixCause", new[] { dataUpdateTracking_BreakFixCause == null ? 0 : dataUpdateTracking_BreakFixCause.SequenceNumber });
            result.Add("BreakFixComponent", new[] { dataUpdateTracking_BreakFixComponent == null ? 0 : dataUpdateTracking_BreakFixComponent.SequenceNumber });
            result.Add("BreakFixRepair", new[] { dataUpdateTracking_BreakFixRepair == null ? 0 : dataUpdateTracking_BreakFixRepair.SequenceNumber });
            // The BreakFix localization entries are added right after their base types here,
            // although they were looked up later; only the key names tie lookups to entries.
            result.Add("BreakFixCauseLocalization", new[] { dataUpdateTracking_BreakFixCauseLocalization == null ? 0 : dataUpdateTracking_BreakFixCauseLocalization.SequenceNumber });
            result.Add("BreakFixComponentLocalization", new[] { dataUpdateTracking_BreakFixComponentLocalization == null ? 0 : dataUpdateTracking_BreakFixComponentLocalization.SequenceNumber });
            result.Add("BreakFixRepairLocalization", new[] { dataUpdateTracking_BreakFixRepairLocalization == null ? 0 : dataUpdateTracking_BreakFixRepairLocalization.SequenceNumber });
            result.Add("Country", new[] { dataUpdateTracking_Country == null ? 0 : dataUpdateTracking_Country.SequenceNumber });
            result.Add("CountryLocalization", new[] { dataUpdateTracking_CountryLocalization == null ? 0 : dataUpdateTracking_CountryLocalization.SequenceNumber });
            result.Add("Language", new[] { dataUpdateTracking_Language == null ? 0 : dataUpdateTracking_Language.SequenceNumber });
            result.Add("ServiceBundle", new[] { dataUpdateTracking_ServiceBundle == null ? 0 : dataUpdateTracking_ServiceBundle.SequenceNumber });
            result.Add("ServiceBundleLocalization", new[] { dataUpdateTracking_ServiceBundleLocalization == null ? 0 : dataUpdateTracking_ServiceBundleLocalization.SequenceNumber });
            result.Add("ContactTitle", new[] { dataUpdateTracking_ContactTitle == null ? 0 : dataUpdateTracking_ContactTitle.SequenceNumber });
            result.Add("ServiceSubType", new[] { dataUpdateTracking_ServiceSubType == null ? 0 : dataUpdateTracking_ServiceSubType.SequenceNumber });
            result.Add("ServiceSubTypeLocalization", new[] { dataUpdateTracking_ServiceSubTypeLocalization == null ? 0 : dataUpdateTracking_ServiceSubTypeLocalization.SequenceNumber });
            result.Add("SparePart", new[] { dataUpdateTracking_SparePart == null ? 0 : dataUpdateTracking_SparePart.SequenceNumber });
            result.Add("SparePartLocalization", new[] { dataUpdateTracking_SparePartLocalization == null ? 0 : dataUpdateTracking_SparePartLocalization.SequenceNumber });
            result.Add("StateProvince", new[] { dataUpdateTracking_StateProvince == null ? 0 : dataUpdateTracking_StateProvince.SequenceNumber });
            result.Add("StateProvinceLocalization", new[] { dataUpdateTracking_StateProvinceLocalization == null ? 0 : dataUpdateTracking_StateProvinceLocalization.SequenceNumber });
            result.Add("AccountingIndicator", new[] { dataUpdateTracking_AccountingIndicator == null ? 0 : dataUpdateTracking_AccountingIndicator.SequenceNumber });
            result.Add("AccountingIndicatorLocalization", new[] { dataUpdateTracking_AccountingIndicatorLocalization == null ? 0 : dataUpdateTracking_AccountingIndicatorLocalization.SequenceNumber });
            result.Add("ServiceHierarchy", new[] { dataUpdateTracking_ServiceHierarchy == null ? 0 : dataUpdateTracking_ServiceHierarchy.SequenceNumber });
            result.Add("ServiceHierarchyLocalization", new[] { dataUpdateTracking_ServiceHierarchyLocalization == null ? 0 : dataUpdateTracking_ServiceHierarchyLocalization.SequenceNumber });
            result.Add("AssignmentType", new[] { dataUpdateTracking_AssignmentType == null ? 0 : dataUpdateTracking_AssignmentType.SequenceNumber });
            result.Add("AssignmentTypeLocalization", new[] { dataUpdateTracking_AssignmentTypeLocalization == null ? 0 : dataUpdateTracking_AssignmentTypeLocalization.SequenceNumber });
            result.Add("ItemCategory", new[] { dataUpdateTracking_ItemCategory == null ? 0 : dataUpdateTracking_ItemCategory.SequenceNumber });
            result.Add("ItemCategoryLocalization", new[] { dataUpdateTracking_ItemCategoryLocalization == null ? 0 : dataUpdateTracking_ItemCategoryLocalization.SequenceNumber });
            result.Add("AssignmentAttachmentType", new[] { dataUpdateTracking_AssignmentAttachmentType == null ? 0 : dataUpdateTracking_AssignmentAttachmentType.SequenceNumber });
            result.Add("AssignmentAttachmentTypeLocalization", new[] { dataUpdateTracking_AssignmentAttachmentTypeLocalization == null ? 0 : dataUpdateTracking_AssignmentAttachmentTypeLocalization.SequenceNumber });
            result.Add("CustomerSignatureReason", new[] { dataUpdateTracking_CustomerSignatureReason == null ? 0 : dataUpdateTracking_CustomerSignatureReason.SequenceNumber });
            result.Add("CustomerSignatureReasonLocalization", new[] { dataUpdateTracking_CustomerSignatureReasonLocalization == null ? 0 : dataUpdateTracking_CustomerSignatureReasonLocalization.SequenceNumber });
            // SalesOrg and Equipment follow the same null-to-0 rule as every single-type entry, so
            // a caller cannot tell "no record" from a recorded sequence number of 0.
            result.Add("SalesOrg", new[] { dataUpdateTracking_SalesOrg == null ? 0 : dataUpdateTracking_SalesOrg.SequenceNumber });
            result.Add("Equipment", new[] { dataUpdateTracking_Equipment == null ? 0 : dataUpdateTracking_Equipment.SequenceNumber });
            result.Add("InstrumentType", new[] { dataUpdateTracking_InstrumentType == null ? 0 : dataUpdateTracking_InstrumentType.SequenceNumber });
            result.Add("InstrumentTypeLocalization", new[] { dataUpdateTracking_InstrumentTypeLocalization == null ? 0 : dataUpdateTracking_InstrumentTypeLocalization.SequenceNumber });
            result.Add("DimensionerType", new[] { dataUpdateTracking_DimensionerType == null ? 0 : dataUpdateTracking_DimensionerType.SequenceNumber });
            result.Add("DimensionerTypeLocalization", new[] { dataUpdateTracking_DimensionerTypeLocalization == null ? 0 : dataUpdateTracking_DimensionerTypeLocalization.SequenceNumber });
            result.Add("BarcodeInstrumentType", new[] { dataUpdateTracking_BarcodeInstrumentType == null ? 0 : dataUpdateTracking_BarcodeInstrumentType.SequenceNumber });
            result.Add("BarcodeInstrumentTypeLocalization", new[] { dataUpdateTracking_BarcodeInstrumentTypeLocalization == null ? 0 : dataUpdateTracking_BarcodeInstrumentTypeLocalization.SequenceNumber });
            result.Add("AutomaticWeighingType", new[] { dataUpdateTracking_AutomaticWeighingType == null ? 0 : dataUpdateTracking_AutomaticWeighingType.SequenceNumber });
            result.Add("AutomaticWeighingTypeLocalization", new[] { dataUpdateTracking_AutomaticWeighingTypeLocalization == null ? 0 : dataUpdateTracking_AutomaticWeighingTypeLocalization.SequenceNumber });
            result.Add("ApplicationSetting", new[] { dataUpdateTracking_ApplicationSetting == null ? 0 : dataUpdateTracking_ApplicationSetting.SequenceNumber });
            result.Add("EventType", new[] { dataUpdateTracking_EventType == null ? 0 : dataUpdateTracking_EventType.SequenceNumber });
            result.Add("ModelTypeInstrument", new[] { dataUpdateTracking_ModelTypeInstrument == null ? 0 : dataUpdateTracking_ModelTypeInstrument.SequenceNumber });
            result.Add("ModelTypeLocalization", new[] { dataUpdateTracking_ModelTypeLocalization == null ? 0 : dataUpdateTracking_ModelTypeLocalization.SequenceNumber });
            result.Add("ServiceSubStatus", new[] { dataUpdateTracking_ServiceSubStatus == null ? 0 : dataUpdateTracking_ServiceSubStatus.SequenceNumber });
            result.Add("ServiceSubStatusLocalization", new[] { dataUpdateTracking_ServiceSubStatusLocalization == null ? 0 : dataUpdateTracking_ServiceSubStatusLocalization.SequenceNumber });
            result.Add("LegalVerificationAction", new[] { dataUpdateTracking_LegalVerificationAction == null ? 0 : dataUpdateTracking_LegalVerificationAction.SequenceNumber });
            result.Add("LegalVerificationActionLocalization", new[] { dataUpdateTracking_LegalVerificationActionLocalization == null ? 0 : dataUpdateTracking_LegalVerificationActionLocalization.SequenceNumber });
            result.Add("LegalVerificationActionOption", new[] { dataUpdateTracking_LegalVerificationActionOption == null ? 0 : dataUpdateTracking_LegalVerificationActionOption.SequenceNumber });
            result.Add("LegalVerificationActionOptionLocalization", new[] { dataUpdateTracking_LegalVerificationActionOptionLocalization == null ? 0 : dataUpdateTracking_LegalVerificationActionOptionLocalization.SequenceNumber });
            result.Add("ContractCoverage", new[] { dataUpdateTracking_ContractCoverage == null ? 0 : dataUpdateTracking_ContractCoverage.SequenceNumber });
            result.Add("ContractCoverageLocalization", new[] { dataUpdateTracking_ContractCoverageLocalization == null ? 0 : dataUpdateTracking_ContractCoverageLocalization.SequenceNumber });
            result.Add("SalesLeadProduct", new[] { dataUpdateTracking_SalesLeadProduct == null ? 0 : dataUpdateTracking_SalesLeadProduct.SequenceNumber });
            result.Add("SalesLeadProductLocalization", new[] { dataUpdateTracking_SalesLeadProductLocalization == null ? 0 : dataUpdateTracking_SalesLeadProductLocalization.SequenceNumber });
            result.Add("SalesLeadServiceType", new[] { dataUpdateTracking_SalesLeadServiceType == null ? 0 : dataUpdateTracking_SalesLeadServiceType.SequenceNumber });
            result.Add("SalesLeadServiceTypeLocalization", new[] { dataUpdateTracking_SalesLeadServiceTypeLocalization == null ? 0 : dataUpdateTracking_SalesLeadServiceTypeLocalization.SequenceNumber });
            result.Add("SalesLeadType", new[] { dataUpdateTracking_SalesLeadType == null ? 0 : dataUpdateTracking_SalesLeadType.SequenceNumber });
            result.Add("SalesLeadTypeLocalization", new[] { dataUpdateTracking_SalesLeadTypeLocalization == null ? 0 : dataUpdateTracking_SalesLeadTypeLocalization.SequenceNumber });
            result.Add("ShipToType", new[] { dataUpdateTracking_ShipToType == null ? 0 : dataUpdateTracking_ShipToType.SequenceNumber });
            result.Add("ShipToTypeLocalization", new[] { dataUpdateTracking_ShipToTypeLocalization == null ? 0 : dataUpdateTracking_ShipToTypeLocalization.SequenceNumber });
            result.Add("ShippingMethod", new[] { dataUpdateTracking_ShippingMethod == null ? 0 : dataUpdateTracking_ShippingMethod.SequenceNumber });
            result.Add("ShippingMethodLocalization", new[] { dataUpdateTracking_ShippingMethodLocalization == null ? 0 : dataUpdateTracking_ShippingMethodLocalization.SequenceNumber });
            result.Add("ContactFunction", new[] { dataUpdateTracking_ContactFunction == null ? 0 : dataUpdateTracking_ContactFunction.SequenceNumber });
            result.Add("ContactFunctionLocalization", new[] { dataUpdateTracking_ContactFunctionLocalization == null ? 0 : dataUpdateTracking_ContactFunctionLocalization.SequenceNumber });
            result.Add("Gender", new[] { dataUpdateTracking_Gender == null ? 0 : dataUpdateTracking_Gender.SequenceNumber });
            result.Add("GenderLocalization", new[] { dataUpdateTracking_GenderLocalization == null ? 0 : dataUpdateTracking_GenderLocalization.SequenceNumber });
            result.Add("Month", new[] { dataUpdateTracking_Month == null ? 0 : dataUpdateTracking_Month.SequenceNumber });
            result.Add("MonthLocalization", new[] { dataUpdateTracking_MonthLocalization == null ? 0 : dataUpdateTracking_MonthLocalization.SequenceNumber });
            result.Add("ContractChangeType", new[] { dataUpdateTracking_ContractChangeType == null ? 0 : dataUpdateTracking_ContractChangeType.SequenceNumber });
            result.Add("ContractChangeTypeLocalization", new[] { dataUpdateTracking_ContractChangeTypeLocalization == null ? 0 : dataUpdateTracking_ContractChangeTypeLocalization.SequenceNumber });
            result.Add("ContractChangePriority", new[] { dataUpdateTracking_ContractChangePriority == null ? 0 : dataUpdateTracking_ContractChangePriority.SequenceNumber });
            result.Add("ContractChangePriorityLocalization", new[] { dataUpdateTracking_ContractChangePriorityLocalization == null ? 0 : dataUpdateTracking_ContractChangePriorityLocalization.SequenceNumber });
            result.Add("ContractType", new[] { dataUpdateTracking_ContractType == null ? 0 : dataUpdateTracking_ContractType.SequenceNumber });
            result.Add("ContractTypeLocalization", new[] { dataUpdateTracking_ContractTypeLocalization == null ? 0 : dataUpdateTracking_ContractTypeLocalization.SequenceNumber });
            result.Add("ServiceSubStatusChangeReason", new[] { dataUpdateTracking_ServiceSubStatusChangeReason == null ? 0 : dataUpdateTracking_ServiceSubStatusChangeReason.SequenceNumber });
            result.Add("ServiceSubStatusChangeReasonLocalization", new[] { dataUpdateTracking_ServiceSubStatusChangeReasonLocalization == null ? 0 : dataUpdateTracking_ServiceSubStatusChangeReasonLocalization.SequenceNumber });
            // The CertificationCase entry sits here, after the service sub-status change reasons,
            // though it was looked up earlier; its key still matches the name passed to GetByType.
            result.Add("CertificationCase", new[] { dataUpdateTracking_CertificationCase == null ? 0 : dataUpdateTracking_CertificationCase.SequenceNumber });
            result.Add("TestSampleLeadType", new[] { dataUpdateTracking_TestSampleLeadType == null ? 0 : dataUpdateTracking_TestSampleLeadType.SequenceNumber });
            result.Add("TestSampleLeadTypeLocalization", new[] { dataUpdateTracking_TestSampleLeadTypeLocalization == null ? 0 : dataUpdateTracking_TestSampleLeadTypeLocalization.SequenceNumber });
            result.Add("TestSampleLeadMaterial", new[] { dataUpdateTracking_TestSampleLeadMaterial == null ? 0 : dataUpdateTracking_TestSampleLeadMaterial.SequenceNumber });
            result.Add("TestSampleLeadMaterialLocalization", new[] { dataUpdateTracking_TestSampleLeadMaterialLocalization == null ? 0 : dataUpdateTracking_TestSampleLeadMaterialLocalization.SequenceNumber });
            result.Add("TestSampleLeadMaterialSize", new[] { dataUpdateTracking_TestSampleLeadMaterialSize == null ? 0 : dataUpdateTracking_TestSampleLeadMaterialSize.SequenceNumber });
            result.Add("EnvironmentalFactor", new[] { dataUpdateTracking_EnvironmentalFactor == null ? 0 : dataUpdateTracking_EnvironmentalFactor.SequenceNumber });
            result.Add("EnvironmentalFactorLocalization", new[] { dataUpdateTracking_EnvironmentalFactorLocalization == null ? 0 : dataUpdateTracking_EnvironmentalFactorLocalization.SequenceNumber });
            // Last key added. Any new tracked type goes before the return with its own unique key,
            // or Add throws.
            result.Add("DeviceEnvironmentalFactor", new[] { dataUpdateTracking_DeviceEnvironmentalFactor == null ? 0 : dataUpdateTracking_DeviceEnvironmentalFactor.SequenceNumber });
            // The dictionary is new on every call. combinedData, by contrast, is the caller's own
            // list and keeps the changes made above.
            return result;
		}

	    /// <summary>
	    /// Builds the download table. PatchFileDownload comes first, then one entry per mapped
	    /// entity type the server reports, carrying the server's Count, then fixed entries with 0.
	    /// Every key is added with Dictionary.Add, so the method throws ArgumentException if
	    /// processList already holds any of them. That includes download keys such as
	    /// CustomerDownload or DeviceDownload that AddUploadAndDownloadEntityToProcessList may have
	    /// put into the same dictionary.
	    /// </summary>
	    protected void AddCommonProcessesForDownload(Dictionary<ProcessTypes, int> processList, IList<AvailableDownload> availableDownloads)
	    {
            // Added before the loop with count 0, so patch files are part of every download table
            // whatever availableDownloads contains. A caller that had already added this key would
            // make this call throw.
            processList.Add(ProcessTypes.PatchFileDownload, 0);
            // A null list throws at the foreach. An empty list still yields the patch entry and
            // the fixed entries after the loop. Two items with the same mapped EntityType make the
            // second Add throw.
            foreach (var availableDownload in availableDownloads)
		    {
				// Each case copies Count unchanged as the value. Any EntityType value without a
				// case falls through the switch and adds nothing, with no error or log.
				switch (availableDownload.EntityType)
				{
					case EntityType.CountryLocalization:
						processList.Add(ProcessTypes.CountryLocalizationDownload, availableDownload.Count);
						break;
					// Customer, Device, the device configurations, Manufacturer, Model,
					// ProposedCustomerChange, ServiceEvent, Equipment, Specification and
					// ApplicationSetting map to the same download keys that the upload path pairs
					// with uploads. There the counts are summed; here a key that is already
					// present makes Add throw.
					case EntityType.Customer:
						processList.Add(ProcessTypes.CustomerDownload, availableDownload.Count);
						break;
					case EntityType.Device:
						processList.Add(ProcessTypes.DeviceDownload, availableDownload.Count);
						break;
					case EntityType.DeviceWeighingConfiguration:
						processList.Add(ProcessTypes.DeviceWeighingConfigurationDownload, availableDownload.Count);
						break;
					case EntityType.DeviceDimensioningConfiguration:
						processList.Add(ProcessTypes.DeviceDimensioningConfigurationDownload, availableDownload.Count);
						break;
					case EntityType.DeviceBarcodeConfiguration:
						processList.Add(ProcessTypes.DeviceBarcodeConfigurationDownload, availableDownload.Count);
						break;
					case EntityType.DeviceAutomaticWeighingConfiguration:
						processList.Add(ProcessTypes.DeviceAutomaticWeighingConfigurationDownload, availableDownload.Count);
						break;
					case EntityType.Specification:
						processList.Add(ProcessTypes.SpecificationDownload, availableDownload.Count);
						break;
					case EntityType.Language:
						processList.Add(ProcessTypes.LanguageDownload, availableDownload.Count);
						break;
					case EntityType.Manufacturer:
						processList.Add(ProcessTypes.ManufacturerDownload, availableDownload.Count);
						break;
					// Model, like Manufacturer, gets its download count from the server here,
					// while the local change count for the same key is added on the upload side.
					case EntityType.Model:
						processList.Add(ProcessTypes.ModelDownload, availableDownload.Count);
						break;
					case EntityType.ModelWeighingConfiguration:
						processList.Add(ProcessTypes.ModelWeighingConfigurationDownload, availableDownload.Count);
						break;
					case EntityType.ModelDimensioningConfiguration:
						processList.Add(ProcessTypes.ModelDimensioningConfigurationDownload, availableDownload.Count);
						break;
					case EntityType.ModelBarcodeConfiguration:
						processList.Add(ProcessTypes.ModelBarcodeConfigurationDownload, availableDownload.Count);
						break;
					case EntityType.ProposedCustomerChange:
						processList.Add(ProcessTypes.ProposedCustomerChangeDownload, availableDownload.Count);
						break;
					case EntityType.ServiceEvent:
						processList.Add(ProcessTypes.ServiceEventDownload, availableDownload.Count);
						break;
					case EntityType.SalesOrg:
						processList.Add(ProcessTypes.SalesOrgDownload, availableDownload.Count);
						break;
					case EntityType.Equipment:
						processList.Add(ProcessTypes.EquipmentDownload, availableDownload.Count);
						break;
					case EntityType.InstrumentType:
						processList.Add(ProcessTypes.InstrumentTypeDownload, availableDownload.Count);
						break;
					case EntityType.InstrumentTypeLocalization:
						processList.Add(ProcessTypes.InstrumentTypeLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.DimensionerType:
						processList.Add(ProcessTypes.DimensionerTypeDownload, availableDownload.Count);
						break;
					case EntityType.DimensionerTypeLocalization:
						processList.Add(ProcessTypes.DimensionerTypeLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.BarcodeInstrumentType:
						processList.Add(ProcessTypes.BarcodeInstrumentTypeDownload, availableDownload.Count);
						break;
					case EntityType.BarcodeInstrumentTypeLocalization:
						processList.Add(ProcessTypes.BarcodeInstrumentTypeLocalizationDownload, availableDownload.Count);
						break;
					// The entity name is singular and the process key plural. Several keys differ
					// from the entity name in this way, so each mapping has to be checked by name
					// rather than derived from the entity.
					case EntityType.BestMeasurementCapability:
						processList.Add(ProcessTypes.BestMeasurementCapabilitiesDownload, availableDownload.Count);
						break;
					case EntityType.ApplicationSetting:
						processList.Add(ProcessTypes.ApplicationSettingDownload, availableDownload.Count);
						break;
					case EntityType.EventType:
						processList.Add(ProcessTypes.EventTypeDownload, availableDownload.Count);
						break;
					case EntityType.ModelTypeInstrument:
						processList.Add(ProcessTypes.ModelTypeInstrumentDownload, availableDownload.Count);
						break;
					case EntityType.ModelTypeLocalization:
						processList.Add(ProcessTypes.ModelTypeLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.ServiceSubStatus:
						processList.Add(ProcessTypes.ServiceSubStatusDownload, availableDownload.Count);
						break;
					case EntityType.ServiceSubStatusLocalization:
						processList.Add(ProcessTypes.ServiceSubStatusLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.LegalVerificationAction:
						processList.Add(ProcessTypes.LegalVerificationActionDownload, availableDownload.Count);
						break;
					case EntityType.LegalVerificationActionLocalization:
						processList.Add(ProcessTypes.LegalVerificationActionLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.LegalVerificationActionOption:
						processList.Add(ProcessTypes.LegalVerificationActionOptionDownload, availableDownload.Count);
						break;
					case EntityType.LegalVerificationActionOptionLocalization:
						processList.Add(ProcessTypes.LegalVerificationActionOptionLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.ContractCoverage:
						processList.Add(ProcessTypes.ContractCoverageDownload, availableDownload.Count);
						break;
					case EntityType.ContractCoverageLocalization:
						processList.Add(ProcessTypes.ContractCoverageLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.SalesLeadProduct:
						processList.Add(ProcessTypes.SalesLeadProductDownload, availableDownload.Count);
						break;
					case EntityType.SalesLeadProductLocalization:
						processList.Add(ProcessTypes.SalesLeadProductLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.SalesLeadServiceType:
						processList.Add(ProcessTypes.SalesLeadServiceTypeDownload, availableDownload.Count);
						break;
					case EntityType.SalesLeadServiceTypeLocalization:
						processList.Add(ProcessTypes.SalesLeadServiceTypeLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.SalesLeadType:
						processList.Add(ProcessTypes.SalesLeadTypeDownload, availableDownload.Count);
						break;
					case EntityType.SalesLeadTypeLocalization:
						processList.Add(ProcessTypes.SalesLeadTypeLocalizationDownload, availableDownload.Count);
						break;
					// The server's CertificationCase count schedules a download here. On the
					// upload side, changed certification cases add only the upload key, with no
					// paired download.
					case EntityType.CertificationCase:
						processList.Add(ProcessTypes.CertificationCaseDownload, availableDownload.Count);
						break;
					case EntityType.ShipToType:
						processList.Add(ProcessTypes.ShipToTypeDownload, availableDownload.Count);
						break;
					case EntityType.ShipToTypeLocalization:
						processList.Add(ProcessTypes.ShipToTypeLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.ShippingMethod:
						processList.Add(ProcessTypes.ShippingMethodDownload, availableDownload.Count);
						break;
					case EntityType.ShippingMethodLocalization:
						processList.Add(ProcessTypes.ShippingMethodLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.ContactFunction:
						processList.Add(ProcessTypes.ContactFunctionDownload, availableDownload.Count);
						break;
					case EntityType.ContactFunctionLocalization:
						processList.Add(ProcessTypes.ContactFunctionLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.Gender:
						processList.Add(ProcessTypes.GenderDownload, availableDownload.Count);
						break;
					case EntityType.GenderLocalization:
						processList.Add(ProcessTypes.GenderLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.Month:
						processList.Add(ProcessTypes.MonthDownload, availableDownload.Count);
						break;
					case EntityType.MonthLocalization:
						processList.Add(ProcessTypes.MonthLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.ContractChangeType:
						processList.Add(ProcessTypes.ContractChangeTypeDownload, availableDownload.Count);
						break;
					case EntityType.ContractChangeTypeLocalization:
						processList.Add(ProcessTypes.ContractChangeTypeLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.ContractChangePriority:
						processList.Add(ProcessTypes.ContractChangePriorityDownload, availableDownload.Count);
						break;
					case EntityType.ContractChangePriorityLocalization:
						processList.Add(ProcessTypes.ContractChangePriorityLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.ContractType:
						processList.Add(ProcessTypes.ContractTypeDownload, availableDownload.Count);
						break;
					case EntityType.ContractTypeLocalization:
						processList.Add(ProcessTypes.ContractTypeLocalizationDownload, availableDownload.Count);
						break;
					case EntityType.ServiceSubStatusChangeReason:
						processList.Add(ProcessTypes.ServiceSubStatusChangeReasonDownload, availableDownload.Count);
						break;
					case EntityType.ServiceSubStatusChangeReasonLocalization:
						processList.Add(ProcessTypes.ServiceSubStatusChangeReasonLocalizationDownload, availableDownload.Count);
						break;
					// Automatic weighing types and their localizations are scheduled from server
					// counts. The model and device automatic weighing configurations are instead
					// added with a fixed 0 by GetAvailableProcessesForUpload.
					case EntityType.AutomaticWeighingType:
						processList.Add(ProcessTypes.AutomaticWeighingTypeDownload, availableDownload.Count);
						break;
					case EntityType.AutomaticWeighingTypeLocalization:
						processList.Add(ProcessTypes.AutomaticWeighingTypeLocalizationDownload, availableDownload.Count);
						break;
                    // The entity EnvironmentalFactor maps to the plural key
                    // EnvironmentalFactorsDownload, and the same holds for the localization and
                    // device variants below.
                    case EntityType.EnvironmentalFactor:
                        processList.Add(ProcessTypes.EnvironmentalFactorsDownload, availableDownload.Count);
                        break;
                    case EntityType.EnvironmentalFactorLocalization:
                        processList.Add(ProcessTypes.EnvironmentalFactorsLocalizationDownload, availableDownload.Count);
                        break;
                    case EntityType.DeviceEnvironmentalFactor:
                        processList.Add(ProcessTypes.DeviceEnvironmentalFactorsDownload, availableDownload.Count);
                        break;
                }
		    }
            //Download entities that do not have event in BE change tracking table
            processList.Add(ProcessTypes.ConfigurationDownload, 0);
            // Like the entry above it, each fixed entry here carries 0 because no count is
            // supplied for it. They are added after the loop, and none of the switch cases adds
            // these keys, so the loop itself cannot cause a duplicate here.
            processList.Add(ProcessTypes.ServiceDocumentConfigurationDownload, 0);
            processList.Add(ProcessTypes.ServiceFileDownload, 0);
            processList.Add(ProcessTypes.TechnicianTaskDownload, 0);
            processList.Add(ProcessTypes.CalibrationAndMeasurementCapabilitiesDownload, 0);
            // DeleteData is part of every download table built by this method, whatever the server
            // reported.
            processList.Add(ProcessTypes.DeleteData, 0);
            processList.Add(ProcessTypes.SparePartOrderDownload, 0);
            processList.Add(ProcessTypes.SparePartDetailsDownload, 0);
            processList.Add(ProcessTypes.SparePartOrderStatusCheck, 0);
            // An upload key placed in the download table. It is scheduled whenever this method
            // runs and is not added by GetAvailableProcessesForUpload.
            processList.Add(ProcessTypes.ContactChangeUpload, 0);
            processList.Add(ProcessTypes.ContractDetailsDownload, 0);
            processList.Add(ProcessTypes.StiPrintoutDefDownload, 0);
            // The six survey entries keep the spelling of their process keys, Answear included;
            // the constructor builds the matching Survey, Question and Answear download processes.
            processList.Add(ProcessTypes.SurveyDownload, 0);
            processList.Add(ProcessTypes.SurveyLocalizationDownload, 0);
            processList.Add(ProcessTypes.SurveyQuestionDownload, 0);
            processList.Add(ProcessTypes.SurveyQuestionLocalizationDownload, 0);
            processList.Add(ProcessTypes.SurveyAnswearDownload, 0);
            processList.Add(ProcessTypes.SurveyAnswearLocalizationDownload, 0);

            // Added last. It corresponds to FileStorageServiceFileDownloadProcess in the
            // constructor's list.
            processList.Add(ProcessTypes.EasyGenFileStorageServiceFileDownload, 0);
        }

	    /// <summary>
	    /// Builds the upload table in three steps. Reporting and event-log uploads come first with
	    /// 0. Next comes one entry per locally changed entity the tracking service reports, and for
	    /// most types the matching download is added or increased with the same count. Fixed
	    /// uploads with 0 come last. Apart from the paired download keys, every key goes in with
	    /// Add, so the dictionary must not already hold it.
	    /// </summary>
	    protected override void GetAvailableProcessesForUpload(Dictionary<ProcessTypes, int> processList)
	    {
            // Read once per call. Only SapUserType is used, and only to decide whether assignment
            // changes are uploaded.
            var userInformation = DSMUtilities.Utilities.GetUserInformation();
            string sapUserType = userInformation.SapUserType;

			// Both entries are added unconditionally, before the changed-entity loop. None of the
			// branches below adds ReportingUpload or EventLogUpload, so the loop cannot clash with
			// them.
			processList.Add(ProcessTypes.ReportingUpload, 0);
			processList.Add(ProcessTypes.EventLogUpload, 0);
			// Same tracking-process proxy type used by GetCommonRequestedItems, created anew for
			// this call.
			var serviceProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>();
			// Each update is a pair: Item1 is the client-side entity type, from the
			// ClientEntityType alias rather than the EntityType used for downloads, and Item2 is
			// the count stored as the value. An empty result leaves only the fixed entries.
			var updates = serviceProxy.Call(x => x.GetChangedEntities());

			// The checks are separate ifs, not else-ifs, but each compares Item1 with a different
			// value, so at most one branch runs per update. A type with no branch is ignored. If
			// the service reports the same mapped type twice, the second upload Add throws.
			foreach (var update in updates)
			{

				if (update.Item1 == ClientEntityType.Customer)
				{
					// Example: update (Customer, 3) on an empty table adds CustomerUpload 3 and
					// CustomerDownload 3. If CustomerDownload already held 2, it becomes 5.
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.CustomerUpload, ProcessTypes.CustomerDownload, update.Item2);
				}

				if (update.Item1 == ClientEntityType.ProposedCustomerChange)
				{
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.ProposedCustomerChangeUpload, ProcessTypes.ProposedCustomerChangeDownload, update.Item2);
				}

				// Devices and the three device configuration types after it follow the paired
				// pattern. Example: (DeviceBarcodeConfiguration, 1) adds
				// DeviceBarcodeConfigurationUpload 1 and adds 1 to
				// DeviceBarcodeConfigurationDownload.
				if (update.Item1 == ClientEntityType.Device)
				{
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.DeviceUpload, ProcessTypes.DeviceDownload, update.Item2);
				}

				if (update.Item1 == ClientEntityType.DeviceWeighingConfiguration)
				{
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.DeviceWeighingConfigurationUpload, ProcessTypes.DeviceWeighingConfigurationDownload, update.Item2);
				}

				if (update.Item1 == ClientEntityType.DeviceDimensioningConfiguration)
				{
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.DeviceDimensioningConfigurationUpload, ProcessTypes.DeviceDimensioningConfigurationDownload, update.Item2);
				}

				if (update.Item1 == ClientEntityType.DeviceBarcodeConfiguration)
				{
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.DeviceBarcodeConfigurationUpload, ProcessTypes.DeviceBarcodeConfigurationDownload, update.Item2);
				}

				// Manufacturer and Model changes schedule their downloads too, so these download
				// keys can exist before AddCommonProcessesForDownload runs on the same dictionary.
				if (update.Item1 == ClientEntityType.Manufacturer)
				{
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.ManufacturerUpload, ProcessTypes.ManufacturerDownload, update.Item2);
				}

				if (update.Item1 == ClientEntityType.Model)
				{
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.ModelUpload, ProcessTypes.ModelDownload, update.Item2);
				}

				if (update.Item1 == ClientEntityType.ServiceEvent)
				{
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.ServiceEventUpload, ProcessTypes.ServiceEventDownload, update.Item2);
				}

				if (update.Item1 == ClientEntityType.Equipment)
				{
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.EquipmentUpload, ProcessTypes.EquipmentDownload, update.Item2);
				}

				if (update.Item1 == ClientEntityType.Specification)
				{
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.SpecificationUpload, ProcessTypes.SpecificationDownload, update.Item2);
				}

				// Changed event-log entries schedule ActivityLogUpload, not EventLogUpload, which
				// is already present with 0. No download is paired, and Add throws if
				// ActivityLogUpload is already in the table.
				if (update.Item1 == ClientEntityType.EventLogEntry)
				{
					processList.Add(ProcessTypes.ActivityLogUpload, update.Item2);
				}

				// OrdinalIgnoreCase matches the text in any letter case but needs the exact spaces
				// around the hyphen. Example: "NON - SAP" skips the upload, while "Non-SAP" or a
				// null SapUserType does not, so assignments are uploaded in those cases.
				if (update.Item1 == ClientEntityType.Assignment && !String.Equals(sapUserType, "Non - SAP", StringComparison.OrdinalIgnoreCase))
				{
					// Upload only; unlike the paired types, no AssignmentDownload entry is created
					// or increased here.
					processList.Add(ProcessTypes.AssignmentUpload, update.Item2);
				}

				// Application settings are paired like the device types, so a local change also
				// raises the ApplicationSettingDownload count.
				if (update.Item1 == ClientEntityType.ApplicationSetting)
				{
					AddUploadAndDownloadEntityToProcessList(processList, ProcessTypes.ApplicationSettingUpload, ProcessTypes.ApplicationSettingDownload, update.Item2);
				}

				// Sales leads and certification cases add only their upload keys with the reported
				// count; no download is touched.
				if (update.Item1 == ClientEntityType.SalesLead)
				{
					processList.Add(ProcessTypes.SalesLeadUpload, update.Item2);
				}

				if (update.Item1 == ClientEntityType.CertificationCase)
				{
					processList.Add(ProcessTypes.CertificationCaseUpload, update.Item2);
				}

                // The client enum member is plural, DeviceEnvironmentalFactors. Only the upload is
                // added here, although AddCommonProcessesForDownload can add
                // DeviceEnvironmentalFactorsDownload from server data.
                if (update.Item1 == ClientEntityType.DeviceEnvironmentalFactors)
                {
                    processList.Add(ProcessTypes.DeviceEnvironmentalFactorsUpload, update.Item2);
                }
            }
            //Add upload processes
            processList.Add(ProcessTypes.InstalledVersionsConfigurationUpload, 0);
            // These fixed entries come after the loop. None of the changed-entity branches adds
            // any of these keys, so they cannot collide with each other; a caller that pre-filled
            // one of them would make Add throw.
            processList.Add(ProcessTypes.ServiceDocumentUpload, 0);
            processList.Add(ProcessTypes.ServiceFileUpload, 0);
            processList.Add(ProcessTypes.TechnicianTaskUpload, 0);
            processList.Add(ProcessTypes.SparePartOrderUpload, 0);
            // SurveyTechnicianResponseUpload is the key for survey answers; the constructor's list
            // builds SurveyResultUploadProcess for surveys.
            processList.Add(ProcessTypes.SurveyTechnicianResponseUpload, 0);
            // Both automatic weighing configuration uploads are scheduled on every pass with 0,
            // rather than from the changed-entity list.
            processList.Add(ProcessTypes.DeviceAutomaticWeighingConfigurationUpload, 0);
            processList.Add(ProcessTypes.ModelAutomaticWeighingConfigurationUpload, 0);
            // A download key in the upload table. It is the process the constructor builds with
            // the download batch size and the bulk-load folder, and here it is scheduled on every
            // upload pass with 0.
            processList.Add(ProcessTypes.ModelAutomaticWeighingConfigurationDownload, 0);
        }

        /// <summary>
        /// The upload key must be new, while the download key is merged, so counts from several
        /// sources add up. Example: DeviceDownload at 2 with count 3 gives DeviceUpload 3 and
        /// DeviceDownload 5. Counts are summed as given, with no check for negative values.
        /// </summary>
        private void AddUploadAndDownloadEntityToProcessList(Dictionary<ProcessTypes, int> processList, ProcessTypes uploadProcess, ProcessTypes downloadProcess, int count)
        {
            // If uploadProcess is already present, this throws ArgumentException before the
            // download key is touched, so the failed call leaves processList unchanged.
            processList.Add(uploadProcess, count);
            // Checked rather than added blindly, because the download key may already exist from
            // an earlier pairing that shares the download process or from entries the caller put
            // in.
            if (processList.ContainsKey(downloadProcess))
            {
                // The indexer reads and writes the existing count, adding this call's count to it.
                processList[downloadProcess] += count;
            }
            else
            {
                // First appearance of this download key, so it starts at this call's count.
                processList.Add(downloadProcess, count);
            }
        }

        /// <summary>
        /// Mutable record of sequence numbers for one service provider and territory pair. Within
        /// this class, only BestMeasurementCapabilitySequenceNumber is written, by
        /// GetCommonRequestedItems. Instances are shared by reference, so changes made there are
        /// visible through the caller's list.
        /// </summary>
        protected class SequenceNumberData
        {
            /// <summary>
            /// Defaults to the string "0", not null. A record created without setting it therefore
            /// matches a source item whose provider id is "0", and the same holds for
            /// ServiceTerritory.
            /// </summary>
            public string ServiceProviderId = "0";
            public string ServiceTerritory = "0";
            /// <summary>
            /// Stays at its default of 0 for any record no source item matched, and that 0 goes
            /// straight into the returned BestMeasurementCapability array.
            /// </summary>
            public int BestMeasurementCapabilitySequenceNumber;
            /// <summary>
            /// These public int fields default to 0. The methods of this class neither read nor
            /// write them, so any value they hold comes from code that fills the records before or
            /// after GetCommonRequestedItems.
            /// </summary>
            public int CustomerSequenceNumber;
            public int DeviceBarcodeConfigSequenceNumber;
            public int DeviceAutomaticWeighingConfigSequenceNumber;
            public int DeviceConfigSequenceNumber;
            public int DeviceDimensioningConfigSequenceNumber;
            public int DeviceSequenceNumber;
            public int ProposedCustomerChangeSequenceNumber;
            public int ServiceEventSequenceNumber;
            public int SpecificationSequenceNumber;
	    }
	}
}
