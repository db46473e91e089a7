/*
 * Binds the data layer's contract interfaces to concrete classes in a dependency container, so
 * that any code resolving an interface such as ICustomerService or ICustomer receives the matching
 * class. DsmDataRegistry implements IRegistry and keeps no state. Its Register method takes the
 * container and makes one Register<TInterface, TImplementation>(false) call per binding. Service
 * contracts come from the Contracts.Capabilities import and record contracts from
 * Contracts.Entities, while the concrete classes are named through the Capabilities and Entities
 * qualifiers. Most groups pair a record with its service, and localization records usually sit in
 * or beside their parent's group.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Registry
{
	/// <summary>
	/// The class has no fields, so an instance can run Register against any number of containers,
	/// and each run adds the same bindings to the container it is given.
	/// </summary>
	public class DsmDataRegistry : IRegistry
	{
		/// <summary>
		/// The method's only effect is the calls it makes on the container. It returns nothing and
		/// never reads back what the container holds, so this method does not detect a missing or
		/// mismatched binding.
		/// </summary>
		public void Register(IContainer container)
		{
			// Every call in this method passes the same literal false, and its meaning lies with
			// IContainer.Register. The Capabilities qualifier is needed because a using directive
			// imports types, not nested namespaces, so C# resolves Capabilities by searching
			// outward from the enclosing VALTEMEX.Client.BELDAVIK.Data.Registry namespace rather
			// than through the Contracts.Capabilities import.
			container.Register<IActivityLogService, Capabilities.ActivityLogService>(false);
			container.Register<IClassService, Capabilities.ClassService>(false);
			container.Register<ICustomerService, Capabilities.CustomerService>(false);
			container.Register<IDataChangeHistoryService, Capabilities.DataChangeHistoryService>(false);
			container.Register<IDeviceService, Capabilities.DeviceService>(false);
			container.Register<IDeviceWeighingConfigurationService, Capabilities.DeviceWeighingConfigurationService>(false);
			container.Register<IEccentricityService, Capabilities.EccentricityService>(false);
			container.Register<IEquipmentService, Capabilities.EquipmentService>(false);
			container.Register<IEquipmentTypeService, Capabilities.EquipmentTypeService>(false);
			container.Register<IEquipmentClassService, Capabilities.EquipmentClassService>(false);
			container.Register<IEventTypeService, Capabilities.EventTypeService>(false);
			// IExtendedSessionService gets no record contract anywhere in this method. The same
			// holds for ITransactionService and IReportingService further down.
			container.Register<IExtendedSessionService, Capabilities.ExtendedSessionService>(false);
			container.Register<IFamilyService, Capabilities.FamilyService>(false);
			container.Register<IFamilyHierarchyService, Capabilities.FamilyHierarchyService>(false);
			container.Register<IFileDownloadDataService, Capabilities.FileDownloadDataService>(false);
			container.Register<ILinearityService, Capabilities.LinearityService>(false);
			container.Register<IManufacturerService, Capabilities.ManufacturerService>(false);
			container.Register<IModelService, Capabilities.ModelService>(false);
			container.Register<IModelWeighingConfigurationService, Capabilities.ModelWeighingConfigurationService>(false);
			container.Register<IModelDimensioningConfigurationService, Capabilities.ModelDimensioningConfigurationService>(false);
			container.Register<IModelTypeService, Capabilities.ModelTypeService>(false);
			container.Register<IPlatterShapeService, Capabilities.PlatterShapeService>(false);
			container.Register<IRangeTypeService, Capabilities.RangeTypeService>(false);
			container.Register<IRepeatabilityService, Capabilities.RepeatabilityService>(false);
			container.Register<ISensitivityService, Capabilities.SensitivityService>(false);
			container.Register<IServiceDocumentQueueService, Capabilities.ServiceDocumentQueueService>(false);
			container.Register<IServiceDocumentStatusService, Capabilities.ServiceDocumentStatusService>(false);
			container.Register<IServiceDocumentTypeService, Capabilities.ServiceDocumentTypeService>(false);
			container.Register<IServiceEventService, Capabilities.ServiceEventService>(false);
			container.Register<IServiceTaskService, Capabilities.ServiceTaskService>(false);
			container.Register<IServiceToolService, Capabilities.ServiceToolService>(false);
			container.Register<ISpecificationService, Capabilities.SpecificationService>(false);
			container.Register<ITaskTypeService, Capabilities.TaskTypeService>(false);
			container.Register<ITemperatureService, Capabilities.TemperatureService>(false);
			container.Register<ITemperatureToleranceService, Capabilities.TemperatureToleranceService>(false);
			container.Register<ITemperatureUnitOfMeasureService, Capabilities.TemperatureUnitOfMeasureService>(false);
			container.Register<ITerritoryService, Capabilities.TerritoryService>(false);
			container.Register<ITransactionService, Capabilities.TransactionService>(false);
			container.Register<IUnitOfMeasureService, Capabilities.UnitOfMeasureService>(false);
			container.Register<IVersionService, Capabilities.VersionService>(false);
			container.Register<IModelTypeService, Capabilities.ModelTypeService>(false);
			container.Register<IFamilyService, Capabilities.FamilyService>(false);
			container.Register<IModelService, Capabilities.ModelService>(false);
			container.Register<IProposedCustomerChangeService, Capabilities.ProposedCustomerChangeService>(false);
			container.Register<IDataUpdateTrackingService, Capabilities.DataUpdateTrackingService>(false);
			// IEvnovikDataUpdateTrackingService is a separate contract from
			// IDataUpdateTrackingService, with a class of its own, so resolving one never yields
			// the other's implementation.
			container.Register<IEvnovikDataUpdateTrackingService, Capabilities.EvnovikDataUpdateTrackingService>(false);
			container.Register<IStatusService, Capabilities.StatusService>(false);
			// From here down to IStatus, the record contracts largely follow the order of the
			// services above. Each maps to the like-named class in Entities, which needs its
			// qualifier for the same namespace-lookup reason as Capabilities.
			container.Register<IActivityLog, Entities.ActivityLog>(false);
			container.Register<IClass, Entities.Class>(false);
			container.Register<ICustomer, Entities.Customer>(false);
			container.Register<IDataChangeHistory, Entities.DataChangeHistory>(false);
			container.Register<IDevice, Entities.Device>(false);
			container.Register<IDeviceWeighingConfiguration, Entities.DeviceWeighingConfiguration>(false);
			container.Register<IEccentricity, Entities.Eccentricity>(false);
			container.Register<IEquipment, Entities.Equipment>(false);
			container.Register<IEquipmentType, Entities.EquipmentType>(false);
			container.Register<IEquipmentClass, Entities.EquipmentClass>(false);
			container.Register<IEventType, Entities.EventType>(false);
			container.Register<IFamily, Entities.Family>(false);
			container.Register<IFamilyHierarchy, Entities.FamilyHierarchy>(false);
			container.Register<IFileDownloadData, Entities.FileDownloadData>(false);
			container.Register<ILinearity, Entities.Linearity>(false);
			container.Register<IManufacturer, Entities.Manufacturer>(false);
			container.Register<IModel, Entities.Model>(false);
			container.Register<IModelWeighingConfiguration, Entities.ModelWeighingConfiguration>(false);
			container.Register<IModelDimensioningConfiguration, Entities.ModelDimensioningConfiguration>(false);
			container.Register<IModelType, Entities.ModelType>(false);
			container.Register<IPlatterShape, Entities.PlatterShape>(false);
			container.Register<IRangeType, Entities.RangeType>(false);
			container.Register<IRepeatability, Entities.Repeatability>(false);
			container.Register<ISensitivity, Entities.Sensitivity>(false);
			container.Register<IServiceDocumentQueue, Entities.ServiceDocumentQueue>(false);
			container.Register<IServiceDocumentStatus, Entities.ServiceDocumentStatus>(false);
			container.Register<IServiceDocumentType, Entities.ServiceDocumentType>(false);
			container.Register<IServiceEvent, Entities.ServiceEvent>(false);
			container.Register<IServiceTask, Entities.ServiceTask>(false);
			container.Register<IServiceTool, Entities.ServiceTool>(false);
			container.Register<ISpecification, Entities.Specification>(false);
			container.Register<ITaskType, Entities.TaskType>(false);
			container.Register<ITemperature, Entities.Temperature>(false);
			container.Register<ITemperatureTolerance, Entities.TemperatureTolerance>(false);
			container.Register<ITemperatureUnitOfMeasure, Entities.TemperatureUnitOfMeasure>(false);
			container.Register<ITerritory, Entities.Territory>(false);
			container.Register<IUnitOfMeasure, Entities.UnitOfMeasure>(false);
			container.Register<IVersion, Entities.Version>(false);
			container.Register<IProposedCustomerChange, Entities.ProposedCustomerChange>(false);
			container.Register<IDataUpdateTracking, Entities.DataUpdateTracking>(false);
			container.Register<IEvnovikDataUpdateTracking, Entities.EvnovikDataUpdateTracking>(false);
			container.Register<IStatus, Entities.Status>(false);

			// From here on, each blank-line block usually covers one area: its record, any
			// localization records, then its service. The three break-fix blocks each bind two
			// records to a single service.
			container.Register<IBreakFixCause, Entities.BreakFixCause>(false);
			container.Register<IBreakFixCauseLocalization, Entities.BreakFixCauseLocalization>(false);
			container.Register<IBreakFixCauseService, Capabilities.BreakFixCauseService>(false);

			container.Register<IBreakFixRepair, Entities.BreakFixRepair>(false);
			container.Register<IBreakFixRepairLocalization, Entities.BreakFixRepairLocalization>(false);
			container.Register<IBreakFixRepairService, Capabilities.BreakFixRepairService>(false);

			container.Register<IBreakFixComponent, Entities.BreakFixComponent>(false);
			container.Register<IBreakFixComponentLocalization, Entities.BreakFixComponentLocalization>(false);
			container.Register<IBreakFixComponentService, Capabilities.BreakFixComponentService>(false);

			// The assignment status, sub-status and type groups each bind one record and one
			// service. IAssignmentTypeLocalization is registered only in the last block of this
			// method.
			container.Register<IAssignmentStatus, Entities.AssignmentStatus>(false);
			container.Register<IAssignmentStatusService, Capabilities.AssignmentStatusService>(false);

			container.Register<IAssignmentSubStatus, Entities.AssignmentSubStatus>(false);
			container.Register<IAssignmentSubStatusService, Capabilities.AssignmentSubStatusService>(false);

			container.Register<IAssignmentType, Entities.AssignmentType>(false);
			container.Register<IAssignmentTypeService, Capabilities.AssignmentTypeService>(false);

			// Item categories follow the break-fix layout, with the record, its localization and
			// then the service.
			container.Register<IItemCategory, Entities.ItemCategory>(false);
			container.Register<IItemCategoryLocalization, Entities.ItemCategoryLocalization>(false);
			container.Register<IItemCategoryService, Capabilities.ItemCategoryService>(false);

			container.Register<IAssignmentAttachmentType, Entities.AssignmentAttachmentType>(false);
			container.Register<IAssignmentAttachmentTypeService, Capabilities.AssignmentAttachmentTypeService>(false);

			container.Register<IServiceBundle, Entities.ServiceBundle>(false);
			container.Register<IServiceBundleService, Capabilities.ServiceBundleService>(false);

			// Language has a record and a service, and no localization record is bound for it.
			container.Register<ILanguage, Entities.Language>(false);
			container.Register<ILanguageService, Capabilities.LanguageService>(false);

			container.Register<ISparePart, Entities.SparePart>(false);
			container.Register<ISparePartService, Capabilities.SparePartService>(false);

			container.Register<IServiceSubType, Entities.ServiceSubType>(false);
			container.Register<IServiceSubTypeService, Capabilities.ServiceSubTypeService>(false);

			// These three localization records belong to the service sub type, service bundle and
			// spare part groups bound just above. None of them gets a service of its own.
			container.Register<IServiceSubTypeLocalization, Entities.ServiceSubTypeLocalization>(false);
			container.Register<IServiceBundleLocalization, Entities.ServiceBundleLocalization>(false);
			container.Register<ISparePartLocalization, Entities.SparePartLocalization>(false);

			// Assignment has its own service. Its attachments, bound further down, get only a
			// record contract, and the attachment type has the service registered earlier.
			container.Register<IAssignment, Entities.Assignment>(false);
			container.Register<IAssignmentService, Capabilities.AssignmentService>(false);

			// From here, several groups put the localization record in its own block after the
			// service: Country, StateProvince, ServiceHierarchy, CustomerSignatureReason and
			// ContractCoverage.
			container.Register<ICountry, Entities.Country>(false);
			container.Register<ICountryService, Capabilities.CountryService>(false);

			// Country localization is bound as a record alone, and ICountryService is the only
			// service for this group.
			container.Register<ICountryLocalization, Entities.CountryLocalization>(false);

			container.Register<IStateProvince, Entities.StateProvince>(false);
			container.Register<IStateProvinceService, Capabilities.StateProvinceService>(false);

			container.Register<IStateProvinceLocalization, Entities.StateProvinceLocalization>(false);

			// IAccountingIndicator and its service are bound here.
			// IAccountingIndicatorLocalization is added only in the last block.
			container.Register<IAccountingIndicator, Entities.AccountingIndicator>(false);
			container.Register<IAccountingIndicatorService, Capabilities.AccountingIndicatorService>(false);

			container.Register<IServiceHierarchy, Entities.ServiceHierarchy>(false);
			container.Register<IServiceHierarchyService, Capabilities.ServiceHierarchyService>(false);

			container.Register<IServiceHierarchyLocalization, Entities.ServiceHierarchyLocalization>(false);

			// IAssignmentAttachment is a record contract with no service contract of its own
			// anywhere in this method.
			container.Register<IAssignmentAttachment, Entities.AssignmentAttachment>(false);

			container.Register<ICustomerSignatureReason, Entities.CustomerSignatureReason>(false);
			container.Register<ICustomerSignatureReasonService, Capabilities.CustomerSignatureReasonService>(false);

			container.Register<ICustomerSignatureReasonLocalization, Entities.CustomerSignatureReasonLocalization>(false);

			// Sales organisation has a record and a service and no localization record.
			container.Register<ISalesOrg, Entities.SalesOrg>(false);
			container.Register<ISalesOrgService, Capabilities.SalesOrgService>(false);

			// IInstrumentTypeLocalization, which belongs to this group, is the final binding of
			// the method.
			container.Register<IInstrumentType, Entities.InstrumentType>(false);
			container.Register<IInstrumentTypeService, Capabilities.InstrumentTypeService>(false);

			// BestMeasurementCapability and SensitivityDriftUnitOfMeasure each follow the plain
			// layout of one record and one service.
			container.Register<IBestMeasurementCapability, Entities.BestMeasurementCapability>(false);
			container.Register<IBestMeasurementCapabilityService, Capabilities.BestMeasurementCapabilityService>(false);

			container.Register<ISensitivityDriftUnitOfMeasure, Entities.SensitivityDriftUnitOfMeasure>(false);
			container.Register<ISensitivityDriftUnitOfMeasureService, Capabilities.SensitivityDriftUnitOfMeasureService>(false);

			// Application settings get the same record-and-service pairing as the other groups,
			// resolved by their own interfaces.
			container.Register<IApplicationSetting, Entities.ApplicationSetting>(false);
			container.Register<IApplicationSettingService, Capabilities.ApplicationSettingService>(false);

			// IModelTypeInstrument is a contract separate from IModelType, and each resolves to
			// its own class and service.
			container.Register<IModelTypeInstrument, Entities.ModelTypeInstrument>(false);
			container.Register<IModelTypeInstrumentService, Capabilities.ModelTypeInstrumentService>(false);

			container.Register<ITechnicianTask, Entities.TechnicianTask>(false);
			container.Register<ITechnicianTaskService, Capabilities.TechnicianTaskService>(false);

			// Unlike most localization records here, the model type localization has a service
			// contract of its own.
			container.Register<IModelTypeLocalization, Entities.ModelTypeLocalization>(false);
			container.Register<IModelTypeLocalizationService, Capabilities.ModelTypeLocalizationService>(false);

			// Service sub-status keeps the record, its localization and the service in one block,
			// like the break-fix groups.
			container.Register<IServiceSubStatus, Entities.ServiceSubStatus>(false);
			container.Register<IServiceSubStatusLocalization, Entities.ServiceSubStatusLocalization>(false);
			container.Register<IServiceSubStatusService, Capabilities.ServiceSubStatusService>(false);

			// IContractCoverageLocalization is bound in the next block, apart from this
			// record-and-service pair.
			container.Register<IContractCoverage, Entities.ContractCoverage>(false);
			container.Register<IContractCoverageService, Capabilities.ContractCoverageService>(false);

			container.Register<IContractCoverageLocalization, Entities.ContractCoverageLocalization>(false);

			// Four record contracts share a single service in this group: the action, its options,
			// and a localization for each of them.
			container.Register<ILegalVerificationAction, Entities.LegalVerificationAction>(false);
			container.Register<ILegalVerificationActionLocalization, Entities.LegalVerificationActionLocalization>(false);
			container.Register<ILegalVerificationActionOption, Entities.LegalVerificationActionOption>(false);
			container.Register<ILegalVerificationActionOptionLocalization, Entities.LegalVerificationActionOptionLocalization>(false);
			container.Register<ILegalVerificationActionService, Capabilities.LegalVerificationActionService>(false);

			// IFD_File is the only one of the three FD_ records with a service. IFD_FileAccessed
			// and IFD_SearchConditions are bound as records alone.
			container.Register<IFD_File, Entities.FD_File>(false);
			container.Register<IFD_FileService, Capabilities.FD_FileService>(false);

			container.Register<IFD_FileAccessed, Entities.FD_FileAccessed>(false);

			container.Register<IFD_SearchConditions, Entities.FD_SearchConditions>(false);

			// The five sales lead groups each pair a record with its own service, including the
			// attachment, product and service type records.
			container.Register<ISalesLeadType, Entities.SalesLeadType>(false);
			container.Register<ISalesLeadTypeService, Capabilities.SalesLeadTypeService>(false);

			container.Register<ISalesLeadAttachment, Entities.SalesLeadAttachment>(false);
			container.Register<ISalesLeadAttachmentService, Capabilities.SalesLeadAttachmentService>(false);

			container.Register<ISalesLead, Entities.SalesLead>(false);
			container.Register<ISalesLeadService, Capabilities.SalesLeadService>(false);

			container.Register<ISalesLeadProduct, Entities.SalesLeadProduct>(false);
			container.Register<ISalesLeadProductService, Capabilities.SalesLeadProductService>(false);

			container.Register<ISalesLeadServiceType, Entities.SalesLeadServiceType>(false);
			container.Register<ISalesLeadServiceTypeService, Capabilities.SalesLeadServiceTypeService>(false);

			// Certification cases, service document data and certificate spec data each bind a
			// record and a service.
			container.Register<ICertificationCase, Entities.CertificationCase>(false);
			container.Register<ICertificationCaseService, Capabilities.CertificationCaseService>(false);

			container.Register<IServiceDocumentData, Entities.ServiceDocumentData>(false);
			container.Register<IServiceDocumentDataService, Capabilities.ServiceDocumentDataService>(false);

			container.Register<ICertificateSpecData, Entities.CertificateSpecData>(false);
			container.Register<ICertificateSpecDataService, Capabilities.CertificateSpecDataService>(false);

			// ILengthUnitOfMeasure and ISpeedUnitOfMeasure are separate from
			// ISpeedLengthUnitOfMeasure and ISpeedTimeUnitOfMeasure in the last block, and each
			// contract resolves to its own class.
			container.Register<ILengthUnitOfMeasure, Entities.LengthUnitOfMeasure>(false);
			container.Register<ILengthUnitOfMeasureService, Capabilities.LengthUnitOfMeasureService>(false);

			container.Register<ISpeedUnitOfMeasure, Entities.SpeedUnitOfMeasure>(false);
			container.Register<ISpeedUnitOfMeasureService, Capabilities.SpeedUnitOfMeasureService>(false);

			// IReportingService is bound with no record contract.
			container.Register<IReportingService, Capabilities.ReportingService>(false);

			// Device dimensioning configuration gets a record and a service here.
			// IModelDimensioningConfigurationService is bound near the top and again two lines
			// below.
			container.Register<IDeviceDimensioningConfiguration, Entities.DeviceDimensioningConfiguration>(false);
			container.Register<IDeviceDimensioningConfigurationService, Capabilities.DeviceDimensioningConfigurationService>(false);

			// This localization service is bound here, but its record,
			// IDimensionerTypeLocalization, appears only in the last block. Register resolves
			// nothing while it runs, so the method does not depend on that order.
			container.Register<IDimensionerTypeLocalizationService, Capabilities.DimensionerTypeLocalizationService>(false);
			container.Register<IModelDimensioningConfigurationService, Capabilities.ModelDimensioningConfigurationService>(false);


			// This localization record comes before its parent IBarcodeInstrumentType, which is
			// bound a few lines below. As above, Register itself does not rely on the order.
			container.Register<IBarcodeInstrumentTypeLocalization, Entities.BarcodeInstrumentTypeLocalization>(false);

			container.Register<IDimensionerType, Entities.DimensionerType>(false);
			container.Register<IDimensionerTypeService, Capabilities.DimensionerTypeService>(false);

			container.Register<IBarcodeInstrumentType, Entities.BarcodeInstrumentType>(false);
			container.Register<IBarcodeInstrumentTypeService, Capabilities.BarcodeInstrumentTypeService>(false);

			// The device and model barcode configuration groups mirror the weighing and
			// dimensioning configurations, each with its own record and service.
			container.Register<IDeviceBarcodeConfiguration, Entities.DeviceBarcodeConfiguration>(false);
			container.Register<IDeviceBarcodeConfigurationService, Capabilities.DeviceBarcodeConfigurationService>(false);

			container.Register<IModelBarcodeConfiguration, Entities.ModelBarcodeConfiguration>(false);
			container.Register<IModelBarcodeConfigurationService, Capabilities.ModelBarcodeConfigurationService>(false);

			// IProductFile and its service are bound as one more record-and-service pair.
			container.Register<IProductFile, Entities.ProductFile>(false);
			container.Register<IProductFileService, Capabilities.ProductFileService>(false);

			// Seven groups follow, covering SparePartsOrder, SparePartOrderDetail,
			// SparePartOrderStatus, SparePartSerialNumber, ShipToType, ShippingMethod and
			// SparePartOrderTracking. Each binds a record and its own service.
			container.Register<ISparePartsOrder, Entities.SparePartsOrder>(false);
			container.Register<ISparePartsOrderService, Capabilities.SparePartsOrderService>(false);

			container.Register<ISparePartOrderDetail, Entities.SparePartOrderDetail>(false);
			container.Register<ISparePartOrderDetailService, Capabilities.SparePartOrderDetailService>(false);

			container.Register<ISparePartOrderStatus, Entities.SparePartOrderStatus>(false);
			container.Register<ISparePartOrderStatusService, Capabilities.SparePartOrderStatusService>(false);

			container.Register<ISparePartSerialNumber, Entities.SparePartSerialNumber>(false);
			container.Register<ISparePartSerialNumberService, Capabilities.SparePartSerialNumberService>(false);

			container.Register<IShipToType, Entities.ShipToType>(false);
			container.Register<IShipToTypeService, Capabilities.ShipToTypeService>(false);

			container.Register<IShippingMethod, Entities.ShippingMethod>(false);
			container.Register<IShippingMethodService, Capabilities.ShippingMethodService>(false);

			container.Register<ISparePartOrderTracking, Entities.SparePartOrderTracking>(false);
			container.Register<ISparePartOrderTrackingService, Capabilities.SparePartOrderTrackingService>(false);

			// Contact functions and contact changes each get a record and a service. The link
			// record IContactChange_Function is bound alone below.
			container.Register<IContactFunction, Entities.ContactFunction>(false);
			container.Register<IContactFunctionService, Capabilities.ContactFunctionService>(false);

			container.Register<IContactChange, Entities.ContactChange>(false);
			container.Register<IContactChangeService, Capabilities.ContactChangeService>(false);

			// IContactChange_Function is a record contract with no service of its own.
			container.Register<IContactChange_Function, Entities.ContactChange_Function>(false);

			// Gender, the two contract change groups and Month each follow the plain layout of one
			// record and one service.
			container.Register<IGender, Entities.Gender>(false);
			container.Register<IGenderService, Capabilities.GenderService>(false);

			container.Register<IContractChangeType, Entities.ContractChangeType>(false);
			container.Register<IContractChangeTypeService, Capabilities.ContractChangeTypeService>(false);

			container.Register<IContractChangePriority, Entities.ContractChangePriority>(false);
			container.Register<IContractChangePriorityService, Capabilities.ContractChangePriorityService>(false);

			container.Register<IMonth, Entities.Month>(false);
			container.Register<IMonthService, Capabilities.MonthService>(false);

			container.Register<IContractType, Entities.ContractType>(false);
			container.Register<IContractTypeService, Capabilities.ContractTypeService>(false);

			// IContract has one service. ContractServiceSubType, ContractServicePlan,
			// ContractServiceIObject and ContractTargetDate below are bound as records with no
			// service of their own.
			container.Register<IContract, Entities.Contract>(false);
			container.Register<IContractService, Capabilities.ContractService>(false);

			container.Register<IContractServiceSubType, Entities.ContractServiceSubType>(false);

			container.Register<IContractServicePlan, Entities.ContractServicePlan>(false);

			container.Register<IContractServiceIObject, Entities.ContractServiceIObject>(false);

			container.Register<IContractTargetDate, Entities.ContractTargetDate>(false);

			// The service sub-status change reason is the last paired block before the final
			// grouped section.
			container.Register<IServiceSubStatusChangeReason, Entities.ServiceSubStatusChangeReason>(false);
			container.Register<IServiceSubStatusChangeReasonService, Capabilities.ServiceSubStatusChangeReasonService>(false);

			// The services and records of the data layer that the business processes of 040 reach and that
			// the pairs above do not name yet (automatic weighing, environmental factors, event log,
			// contact titles, speed units, test sample leads and some localizations).
			container.Register<IAutomaticWeighingClassService, Capabilities.AutomaticWeighingClassService>(false);
			// Services in this block come first, sorted by name, and the records follow from
			// AccountingIndicatorLocalization down, also sorted by name apart from the final
			// InstrumentTypeLocalization.
			container.Register<IAutomaticWeighingTypeService, Capabilities.AutomaticWeighingTypeService>(false);
			container.Register<IContactTitleService, Capabilities.ContactTitleService>(false);
			container.Register<IDeviceAutomaticWeighingConfigurationService, Capabilities.DeviceAutomaticWeighingConfigurationService>(false);
			container.Register<IEnvironmentalFactorService, Capabilities.EnvironmentalFactorService>(false);
			container.Register<IEventLogService, Capabilities.EventLogService>(false);
			container.Register<IModelAutomaticWeighingConfigurationService, Capabilities.ModelAutomaticWeighingConfigurationService>(false);
			container.Register<ISpeedLengthUnitOfMeasureService, Capabilities.SpeedLengthUnitOfMeasureService>(false);
			container.Register<ISpeedTimeUnitOfMeasureService, Capabilities.SpeedTimeUnitOfMeasureService>(false);
			container.Register<ITestSampleLeadMaterialService, Capabilities.TestSampleLeadMaterialService>(false);
			container.Register<ITestSampleLeadMaterialSizeService, Capabilities.TestSampleLeadMaterialSizeService>(false);
			container.Register<ITestSampleLeadTypeService, Capabilities.TestSampleLeadTypeService>(false);
			// These three localization records belong to the accounting indicator, assignment
			// attachment type and assignment type groups, whose records and services are bound
			// earlier.
			container.Register<IAccountingIndicatorLocalization, Entities.AccountingIndicatorLocalization>(false);
			container.Register<IAssignmentAttachmentTypeLocalization, Entities.AssignmentAttachmentTypeLocalization>(false);
			container.Register<IAssignmentTypeLocalization, Entities.AssignmentTypeLocalization>(false);
			container.Register<IAutomaticWeighingClass, Entities.AutomaticWeighingClass>(false);
			container.Register<IAutomaticWeighingType, Entities.AutomaticWeighingType>(false);
			container.Register<IAutomaticWeighingTypeLocalization, Entities.AutomaticWeighingTypeLocalization>(false);
			container.Register<IContactTitle, Entities.ContactTitle>(false);
			// ICustomerTerritory and IDeviceEnvironmentalFactor are records with no service of
			// their own here. IEnvironmentalFactorService above is bound for the environmental
			// factor record.
			container.Register<ICustomerTerritory, Entities.CustomerTerritory>(false);
			container.Register<IDeviceAutomaticWeighingConfiguration, Entities.DeviceAutomaticWeighingConfiguration>(false);
			container.Register<IDeviceEnvironmentalFactor, Entities.DeviceEnvironmentalFactor>(false);
			// This is the record for the IDimensionerTypeLocalizationService bound in the
			// dimensioner block.
			container.Register<IDimensionerTypeLocalization, Entities.DimensionerTypeLocalization>(false);
			container.Register<IEnvironmentalFactor, Entities.EnvironmentalFactor>(false);
			container.Register<IEnvironmentalFactorLocalization, Entities.EnvironmentalFactorLocalization>(false);
			container.Register<IEventLog, Entities.EventLog>(false);
			container.Register<IModelAutomaticWeighingConfiguration, Entities.ModelAutomaticWeighingConfiguration>(false);
			container.Register<ISpeedLengthUnitOfMeasure, Entities.SpeedLengthUnitOfMeasure>(false);
			container.Register<ISpeedTimeUnitOfMeasure, Entities.SpeedTimeUnitOfMeasure>(false);
			// The test sample lead material and type each carry a localization record. The
			// material size has a record and service but no localization.
			container.Register<ITestSampleLeadMaterial, Entities.TestSampleLeadMaterial>(false);
			container.Register<ITestSampleLeadMaterialLocalization, Entities.TestSampleLeadMaterialLocalization>(false);
			container.Register<ITestSampleLeadMaterialSize, Entities.TestSampleLeadMaterialSize>(false);
			container.Register<ITestSampleLeadType, Entities.TestSampleLeadType>(false);
			container.Register<ITestSampleLeadTypeLocalization, Entities.TestSampleLeadTypeLocalization>(false);
			// This last binding completes the instrument type group registered earlier, and the
			// method ends after it.
			container.Register<IInstrumentTypeLocalization, Entities.InstrumentTypeLocalization>(false);
		}
	}
}
