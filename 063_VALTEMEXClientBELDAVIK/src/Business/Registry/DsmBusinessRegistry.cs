using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Registry
{
    /// <summary>
    /// Registry that binds every business-layer contract interface of the DSM client to its
    /// concrete class. It covers both process (service-logic) types and entity types. The container
    /// calls Register once while it is being built; resolving any listed interface before that call
    /// has run cannot find a binding.
    /// </summary>
    public class DsmBusinessRegistry : IRegistry
    {
        /// <summary>
        /// Each call pairs an interface from the Contracts namespace with the implementation of the
        /// same name from the Processes or Entities namespace. Keep that naming pairing when adding
        /// entries, so a reader can find the implementation from the interface alone. Every entry
        /// passes transientLifeStyle explicitly rather than relying on a default, so the lifetime
        /// of each binding is visible here.
        /// </summary>
        public void Register(IContainer container)
        {
            #region Processes
            // Process registrations all pass transientLifeStyle false, so they share one
            // non-transient lifetime. A process that keeps per-call or per-user state in fields
            // would carry it across every caller that resolves it. Keep such state in method
            // locals or parameters instead.
            container.Register<
                Contracts.Processes.IActivityLogProcess,
                Processes.ActivityLogProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IClassProcess,
                Processes.ClassProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ICustomerProcess,
                Processes.CustomerProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IDataChangeHistoryProcess,
                Processes.DataChangeHistoryProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IDeviceProcess,
                Processes.DeviceProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IDeviceWeighingConfigurationProcess,
                Processes.DeviceWeighingConfigurationProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IEccentricityProcess,
                Processes.EccentricityProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IEquipmentProcess,
                Processes.EquipmentProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IEquipmentTypeProcess,
                Processes.EquipmentTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IEquipmentClassProcess,
                Processes.EquipmentClassProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ICertificationCaseProcess,
                Processes.CertificationCaseProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IEventTypeProcess,
                Processes.EventTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IExtendedSessionProcess,
                Processes.ExtendedSessionProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IFamilyProcess,
                Processes.FamilyProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IFamilyHierarchyProcess,
                Processes.FamilyHierarchyProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IFileDownloadDataProcess,
                Processes.FileDownloadDataProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ILinearityProcess,
                Processes.LinearityProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IManufacturerProcess,
                Processes.ManufacturerProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IModelProcess,
                Processes.ModelProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IModelWeighingConfigurationProcess,
                Processes.ModelWeighingConfigurationProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IModelTypeProcess,
                Processes.ModelTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IPlatterShapeProcess,
                Processes.PlatterShapeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IRangeTypeProcess,
                Processes.RangeTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IRepeatabilityProcess,
                Processes.RepeatabilityProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISensitivityProcess,
                Processes.SensitivityProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IServiceDocumentQueueProcess,
                Processes.ServiceDocumentQueueProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IServiceDocumentTypeProcess,
                Processes.ServiceDocumentTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IServiceEventProcess,
                Processes.ServiceEventProcess>(transientLifeStyle: false);
                
            container.Register<
                Contracts.Processes.IServiceTaskProcess,
                Processes.ServiceTaskProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IServiceToolProcess,
                Processes.ServiceToolProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISpecificationProcess,
                Processes.SpecificationProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ITaskTypeProcess,
                Processes.TaskTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ITemperatureProcess,
                Processes.TemperatureProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ITemperatureToleranceProcess,
                Processes.TemperatureToleranceProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ITemperatureUnitOfMeasureProcess,
                Processes.TemperatureUnitOfMeasureProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ITerritoryProcess,
                Processes.TerritoryProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ITransactionProcess,
                Processes.TransactionProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IUnitOfMeasureProcess,
                Processes.UnitOfMeasureProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IVersionProcess,
                Processes.VersionProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IModelTypeProcess,
                Processes.ModelTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IFamilyProcess,
                Processes.FamilyProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IModelProcess,
                Processes.ModelProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IProposedCustomerChangeProcess,
                Processes.ProposedCustomerChangeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IDataUpdateTrackingProcess,
                Processes.DataUpdateTrackingProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IEvnovikDataUpdateTrackingProcess,
                Processes.EvnovikDataUpdateTrackingProcess>(transientLifeStyle: false);

            // From here on, entity interfaces are bound as well, each usually just before the
            // process that works with it. They use the same non-transient flag as the processes.
            // An entity resolved from the container is therefore not a fresh object per resolve
            // unless the container treats false differently. Construct entities directly where
            // independent instances are needed.
            container.Register<
                Contracts.Entities.IAccountingIndicator,
                Entities.AccountingIndicator>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IAccountingIndicatorProcess,
                Processes.AccountingIndicatorProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IInstrumentType,
                Entities.InstrumentType>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IInstrumentTypeProcess,
                Processes.InstrumentTypeProcess>(transientLifeStyle: false);
            #endregion

            // This is the only registration in the method that passes transientLifeStyle true.
            // Every other binding uses false, so ICache is the one service here whose lifetime
            // differs from the rest. Changing this flag changes how many MemoryCache instances
            // exist and whether cached entries are visible across the components that resolve
            // ICache.
            container.Register<
                ICache,
                MemoryCache>(transientLifeStyle: true);

            // The break-fix group (repair, cause, component) is registered together. Keep the
            // three in step when one of them is renamed or replaced, so the related interfaces
            // stay bound.
            container.Register<
                Contracts.Processes.IBreakFixRepairProcess,
                Processes.BreakFixRepairProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IBreakFixCauseProcess,
                Processes.BreakFixCauseProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IBreakFixComponentProcess,
                Processes.BreakFixComponentProcess>(transientLifeStyle: false);

            // Assignment reference data (status, type, attachment type) is bound before
            // IAssignmentProcess further down. Registration order inside this method does not
            // change how the container builds objects: all bindings exist once Register returns.
            container.Register<
                Contracts.Processes.IAssignmentStatusProcess,
                Processes.AssignmentStatusProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IAssignmentTypeProcess,
                Processes.AssignmentTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IAssignmentAttachmentTypeProcess,
                Processes.AssignmentAttachmentTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IItemCategoryProcess,
                Processes.ItemCategoryProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IServiceBundleProcess,
                Processes.ServiceBundleProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ILanguageProcess,
                Processes.LanguageProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISparePartProcess,
                Processes.SparePartProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IServiceSubTypeProcess,
                Processes.ServiceSubTypeProcess>(transientLifeStyle: false);

            // Central process for service assignments. Its data carrier on the client side is
            // AssignmentContract.
            container.Register<
                Contracts.Processes.IAssignmentProcess,
                 Processes.AssignmentProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ICountryProcess,
                Processes.CountryProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IStateProvinceProcess,
                Processes.StateProvinceProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IServiceHierarchyProcess,
                Processes.ServiceHierarchyProcess>(transientLifeStyle: false);

            // Attachment entities are bound through the container, so a class that depends on
            // IAssignmentAttachment receives the Entities.AssignmentAttachment implementation.
            container.Register<
                Contracts.Entities.IAssignmentAttachment,
                Entities.AssignmentAttachment>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ICustomerSignatureReasonProcess,
                Processes.CustomerSignatureReasonProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.ISalesOrg,
                Entities.SalesOrg>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISalesOrgProcess,
                Processes.SalesOrgProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IBestMeasurementCapability,
                Entities.BestMeasurementCapability>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IBestMeasurementCapabilityProcess,
                Processes.BestMeasurementCapabilityProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.ISensitivityDriftUnitOfMeasure,
                Entities.SensitivityDriftUnitOfMeasure>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISensitivityDriftUnitOfMeasureProcess,
                Processes.SensitivityDriftUnitOfMeasureProcess>(transientLifeStyle: false);

            // Entity and process for application settings. The plain data carrier for the same
            // values is ApplicationSettingContract.
            container.Register<
                Contracts.Entities.IApplicationSetting,
                Entities.ApplicationSetting>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IApplicationSettingProcess,
                Processes.ApplicationSettingProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IModelTypeInstrument,
                Entities.ModelTypeInstrument>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IModelTypeInstrumentProcess,
                Processes.ModelTypeInstrumentProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.ITechnicianTask,
                Entities.TechnicianTask>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ITechnicianTaskProcess,
                Processes.TechnicianTaskProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IModelTypeLocalization,
                Entities.ModelTypeLocalization>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IModelTypeLocalizationProcess,
                Processes.ModelTypeLocalizationProcess>(transientLifeStyle: false);

            // Sub-status has two entity bindings, the status itself and its localization, but a
            // single process. Register any new localized entity in the same way, next to its base
            // entity.
            container.Register<
                Contracts.Entities.IServiceSubStatus,
                Entities.ServiceSubStatus>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IServiceSubStatusLocalization,
                Entities.ServiceSubStatusLocalization>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IServiceSubStatusProcess,
                Processes.ServiceSubStatusProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IContractCoverage,
                Entities.ContractCoverage>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IContractCoverageProcess,
                Processes.ContractCoverageProcess>(transientLifeStyle: false);

            // Legal verification uses two entity types, an action and its options, served by one
            // process.
            container.Register<
                Contracts.Entities.ILegalVerificationAction,
                Entities.LegalVerificationAction>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.ILegalVerificationActionOption,
                Entities.LegalVerificationActionOption>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ILegalVerificationActionProcess,
                Processes.LegalVerificationActionProcess>(transientLifeStyle: false);

            // The FD_ names are kept exactly as the contract interfaces declare them. The
            // interface and class names must match the declared types, or the binding will not
            // compile.
            container.Register<
                Contracts.Entities.IFD_File,
                Entities.FD_File>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IFD_FileProcess,
                Processes.FD_FileProcess>(transientLifeStyle: false);

            // FD_FileAccessed and FD_SearchConditions are bound as entities only. No process
            // interface of their own is registered here.
            container.Register<
                Contracts.Entities.IFD_FileAccessed,
                Entities.FD_FileAccessed>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IFD_SearchConditions,
                Entities.FD_SearchConditions>(transientLifeStyle: false);

            // The sales-lead group has no entity bindings here. Only its processes are registered.
            container.Register<
                Contracts.Processes.ISalesLeadTypeProcess,
                Processes.SalesLeadTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISalesLeadAttachmentProcess,
                Processes.SalesLeadAttachmentProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISalesLeadProcess,
                Processes.SalesLeadProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISalesLeadProductProcess,
                Processes.SalesLeadProductProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISalesLeadServiceTypeProcess,
                Processes.SalesLeadServiceTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IServiceDocumentData,
                Entities.ServiceDocumentData>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IServiceDocumentDataProcess,
                Processes.ServiceDocumentDataProcess>(transientLifeStyle: false);


            container.Register<
                Contracts.Entities.ICertificateSpecData,
                Entities.CertificateSpecData>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ICertificateSpecDataProcess,
                Processes.CertificateSpecDataProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ILengthUnitOfMeasureProcess,
                Processes.LengthUnitOfMeasureProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISpeedUnitOfMeasureProcess,
                Processes.SpeedUnitOfMeasureProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IReportingProcess,
                Processes.ReportingProcess>(transientLifeStyle: false);

            // Dimensioning configuration is split into device level and model level, each with its
            // own process, mirroring the weighing pair registered earlier.
            container.Register<
                Contracts.Processes.IDeviceDimensioningConfigurationProcess,
                Processes.DeviceDimensioningConfigurationProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IDimensionerTypeLocalizationProcess,
                 Processes.DimensionerTypeLocalizationProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IModelDimensioningConfigurationProcess,
                Processes.ModelDimensioningConfigurationProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IDimensionerTypeProcess,
                Processes.DimensionerTypeProcess>(transientLifeStyle: false);

            // Barcode configuration follows the same device/model split as weighing and
            // dimensioning, plus an instrument-type binding.
            container.Register<
                Contracts.Entities.IBarcodeInstrumentType,
                Entities.BarcodeInstrumentType>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IBarcodeInstrumentTypeProcess,
                Processes.BarcodeInstrumentTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IDeviceBarcodeConfiguration,
                Entities.DeviceBarcodeConfiguration>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IDeviceBarcodeConfigurationProcess,
                Processes.DeviceBarcodeConfigurationProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IModelBarcodeConfiguration,
                Entities.ModelBarcodeConfiguration>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IModelBarcodeConfigurationProcess,
                Processes.ModelBarcodeConfigurationProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IProductFile,
                Entities.ProductFile>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IProductFileProcess,
                Processes.ProductFileProcess>(transientLifeStyle: false);

            // Spare-part order bindings: the order, its details, status, serial numbers, ship-to
            // type, shipping method and tracking. Each entity is bound next to its process.
            container.Register<
                Contracts.Entities.ISparePartsOrder,
                Entities.SparePartsOrder>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISparePartsOrderProcess,
                Processes.SparePartsOrderProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.ISparePartOrderDetail,
                Entities.SparePartOrderDetail>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISparePartOrderDetailProcess,
                Processes.SparePartOrderDetailProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.ISparePartOrderStatus,
                Entities.SparePartOrderStatus>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISparePartOrderStatusProcess,
                Processes.SparePartOrderStatusProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.ISparePartSerialNumber,
                Entities.SparePartSerialNumber>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISparePartSerialNumberProcess,
                Processes.SparePartSerialNumberProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IShipToType,
                Entities.ShipToType>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IShipToTypeProcess,
                Processes.ShipToTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IShippingMethod,
                Entities.ShippingMethod>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IShippingMethodProcess,
                Processes.ShippingMethodProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.ISparePartOrderTracking,
                Entities.SparePartOrderTracking>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.ISparePartOrderTrackingProcess,
                Processes.SparePartOrderTrackingProcess>(transientLifeStyle: false);

            // Contact change data. ContactChange_Function is an entity with no process registered
            // for it in this method.
            container.Register<
                Contracts.Entities.IContactFunction,
                Entities.ContactFunction>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IContactFunctionProcess,
                Processes.ContactFunctionProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IContactChange,
                Entities.ContactChange>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IContactChangeProcess,
                Processes.ContactChangeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IContactChange_Function,
                Entities.ContactChange_Function>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IGender,
                Entities.Gender>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IGenderProcess,
                Processes.GenderProcess>(transientLifeStyle: false);

            // Contract reference data (change type, change priority, contract type, month) is
            // registered before IContractProcess.
            container.Register<
                Contracts.Entities.IContractChangeType,
                Entities.ContractChangeType>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IContractChangeTypeProcess,
                Processes.ContractChangeTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IContractChangePriority,
                Entities.ContractChangePriority>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IContractChangePriorityProcess,
                Processes.ContractChangePriorityProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IContractType,
                Entities.ContractType>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IContractTypeProcess,
                Processes.ContractTypeProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IMonth,
                Entities.Month>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IMonthProcess,
                Processes.MonthProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IContractProcess,
                Processes.ContractProcess>(transientLifeStyle: false);

            container.Register<
                Contracts.Entities.IServiceSubStatusChangeReason,
                Entities.ServiceSubStatusChangeReason>(transientLifeStyle: false);

            container.Register<
                Contracts.Processes.IServiceSubStatusChangeReasonProcess,
                Processes.ServiceSubStatusChangeReasonProcess>(transientLifeStyle: false);

            // Last binding in the method. New registrations can go after it, because order here
            // does not affect resolution.
            container.Register<
                Contracts.Processes.ICalibrationAndMeasurementCapabilitiesProcess,
                Processes.CalibrationAndMeasurementCapabilitiesProcess>(transientLifeStyle: false);
        }
    }
}
