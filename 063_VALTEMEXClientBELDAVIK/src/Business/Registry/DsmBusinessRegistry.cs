/*
 * Fills a dependency container with the business layer's bindings: for each contract interface, it
 * names the concrete class the container should build when that interface is requested. Register
 * takes the container from its caller and makes one Register<TInterface, TImplementation> call per
 * binding. The calls run straight through, with no conditions, loops or return value, so one call
 * wires every binding and nothing is read back. Process interfaces make up most entries. Entity
 * interfaces are placed next to related processes in the later part, and one cache binding sits
 * between two runs of processes.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Registry
{
    /// <summary>
    /// Implements IRegistry, so whatever code builds the container can call Register on an instance
    /// of this class. The class declares no fields, so an instance keeps no state between calls;
    /// every binding it makes lives in the container passed in.
    /// </summary>
    public class DsmBusinessRegistry : IRegistry
    {
        /// <summary>
        /// Each call pairs an interface from the Contracts namespace with the implementation of the
        /// same name from the Processes or Entities namespace. Keep that naming pairing when adding
        /// entries, so a reader can find the implementation from the interface alone. Every entry
        /// passes isSingleton explicitly rather than relying on a default, so the lifetime
        /// of each binding is visible here.
        /// </summary>
        public void Register(IContainer container)
        {
            #region Processes
            // Process registrations all pass isSingleton false, so each resolve gets its own
            // instance.
            container.Register<
                Contracts.Processes.IActivityLogProcess,
                Processes.ActivityLogProcess>(isSingleton: false);

            // The short qualifiers Contracts, Processes and Entities have no using directive of
            // their own. C# resolves them by searching the enclosing namespaces from
            // VALTEMEX.Client.BELDAVIK.Business.Registry outward and taking the first nested
            // namespace with that name. Adding a namespace with one of these names closer in would
            // change where every line here points.
            container.Register<
                Contracts.Processes.IClassProcess,
                Processes.ClassProcess>(isSingleton: false);

            // ICustomerProcess is a different interface from IProposedCustomerChangeProcess and
            // ICustomerSignatureReasonProcess, which are bound later, each to its own class.
            container.Register<
                Contracts.Processes.ICustomerProcess,
                Processes.CustomerProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IDataChangeHistoryProcess,
                Processes.DataChangeHistoryProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IDeviceProcess,
                Processes.DeviceProcess>(isSingleton: false);

            // Device-level weighing configuration has its own interface and class, separate from
            // IModelWeighingConfigurationProcess bound further down; a consumer gets one or the
            // other by the interface it asks for.
            container.Register<
                Contracts.Processes.IDeviceWeighingConfigurationProcess,
                Processes.DeviceWeighingConfigurationProcess>(isSingleton: false);

            // IEccentricityProcess, ILinearityProcess, IRepeatabilityProcess and
            // ISensitivityProcess are four separate bindings. They end up apart because this run
            // is mostly ordered by interface name, not by topic.
            container.Register<
                Contracts.Processes.IEccentricityProcess,
                Processes.EccentricityProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IEquipmentProcess,
                Processes.EquipmentProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IEquipmentTypeProcess,
                Processes.EquipmentTypeProcess>(isSingleton: false);

            // IEquipmentClassProcess is distinct both from IEquipmentTypeProcess just above and
            // from IClassProcess near the top; these three interfaces map to three different
            // classes.
            container.Register<
                Contracts.Processes.IEquipmentClassProcess,
                Processes.EquipmentClassProcess>(isSingleton: false);

            // ICertificationCaseProcess sits after IEquipmentClassProcess, one of the few places
            // where this run breaks its alphabetical order; search by interface name rather than
            // by position.
            container.Register<
                Contracts.Processes.ICertificationCaseProcess,
                Processes.CertificationCaseProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IEventTypeProcess,
                Processes.EventTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IExtendedSessionProcess,
                Processes.ExtendedSessionProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IFamilyProcess,
                Processes.FamilyProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IFamilyHierarchyProcess,
                Processes.FamilyHierarchyProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IFileDownloadDataProcess,
                Processes.FileDownloadDataProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ILinearityProcess,
                Processes.LinearityProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IManufacturerProcess,
                Processes.ManufacturerProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IModelProcess,
                Processes.ModelProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IModelWeighingConfigurationProcess,
                Processes.ModelWeighingConfigurationProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IModelTypeProcess,
                Processes.ModelTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IPlatterShapeProcess,
                Processes.PlatterShapeProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IRangeTypeProcess,
                Processes.RangeTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IRepeatabilityProcess,
                Processes.RepeatabilityProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISensitivityProcess,
                Processes.SensitivityProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IServiceDocumentQueueProcess,
                Processes.ServiceDocumentQueueProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IServiceDocumentTypeProcess,
                Processes.ServiceDocumentTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IServiceEventProcess,
                Processes.ServiceEventProcess>(isSingleton: false);
                
            container.Register<
                Contracts.Processes.IServiceTaskProcess,
                Processes.ServiceTaskProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IServiceToolProcess,
                Processes.ServiceToolProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISpecificationProcess,
                Processes.SpecificationProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ITaskTypeProcess,
                Processes.TaskTypeProcess>(isSingleton: false);

            // Three temperature bindings follow in sequence: the process itself, its tolerance and
            // its unit of measure. The other unit-of-measure processes (plain, length, speed and
            // sensitivity drift) are spread over the method.
            container.Register<
                Contracts.Processes.ITemperatureProcess,
                Processes.TemperatureProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ITemperatureToleranceProcess,
                Processes.TemperatureToleranceProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ITemperatureUnitOfMeasureProcess,
                Processes.TemperatureUnitOfMeasureProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ITerritoryProcess,
                Processes.TerritoryProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ITransactionProcess,
                Processes.TransactionProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IUnitOfMeasureProcess,
                Processes.UnitOfMeasureProcess>(isSingleton: false);

            // IVersionProcess ends the mostly alphabetical run that began with
            // IActivityLogProcess. The bindings after it follow no sorting, so a new entry can be
            // added anywhere as long as the interface and class names pair up.
            container.Register<
                Contracts.Processes.IVersionProcess,
                Processes.VersionProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IModelTypeProcess,
                Processes.ModelTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IFamilyProcess,
                Processes.FamilyProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IModelProcess,
                Processes.ModelProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IProposedCustomerChangeProcess,
                Processes.ProposedCustomerChangeProcess>(isSingleton: false);

            // IDataUpdateTrackingProcess and IEvnovikDataUpdateTrackingProcess are two distinct
            // interfaces, each bound to its own class. IDataChangeHistoryProcess, bound in the
            // alphabetical run, is a third and separate binding.
            container.Register<
                Contracts.Processes.IDataUpdateTrackingProcess,
                Processes.DataUpdateTrackingProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IEvnovikDataUpdateTrackingProcess,
                Processes.EvnovikDataUpdateTrackingProcess>(isSingleton: false);

            // From here on, entity interfaces are bound as well, each usually just before the
            // process that works with it. They use the same flag as the processes, so an entity
            // resolved from the container is a fresh object per resolve.
            container.Register<
                Contracts.Entities.IAccountingIndicator,
                Entities.AccountingIndicator>(isSingleton: false);

            container.Register<
                Contracts.Processes.IAccountingIndicatorProcess,
                Processes.AccountingIndicatorProcess>(isSingleton: false);

            // The IInstrumentType entity and its process are separate from the
            // IBarcodeInstrumentType and IModelTypeInstrument pairs bound later, which use their
            // own interfaces and classes.
            container.Register<
                Contracts.Entities.IInstrumentType,
                Entities.InstrumentType>(isSingleton: false);

            container.Register<
                Contracts.Processes.IInstrumentTypeProcess,
                Processes.InstrumentTypeProcess>(isSingleton: false);
            #endregion

            // This is the only registration in the method that passes isSingleton true.
            // Every other binding uses false, so ICache is the one service here whose lifetime
            // differs from the rest. Changing this flag changes how many MemoryCache instances
            // exist and whether cached entries are visible across the components that resolve
            // ICache.
            container.Register<
                ICache,
                MemoryCache>(isSingleton: true);

            // Bindings from here on sit after the region and after the cache binding, but they
            // follow the same interface-to-class pattern with isSingleton false. The region
            // boundary has no effect at run time, because #region only groups lines for the
            // editor.
            container.Register<
                Contracts.Processes.IBreakFixRepairProcess,
                Processes.BreakFixRepairProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IBreakFixCauseProcess,
                Processes.BreakFixCauseProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IBreakFixComponentProcess,
                Processes.BreakFixComponentProcess>(isSingleton: false);

            // Three assignment lookups (status, type and attachment type) are bound here.
            // IAssignmentProcess comes a few entries later and the IAssignmentAttachment entity
            // later still, so the assignment bindings are not contiguous.
            container.Register<
                Contracts.Processes.IAssignmentStatusProcess,
                Processes.AssignmentStatusProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IAssignmentTypeProcess,
                Processes.AssignmentTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IAssignmentAttachmentTypeProcess,
                Processes.AssignmentAttachmentTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IItemCategoryProcess,
                Processes.ItemCategoryProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IServiceBundleProcess,
                Processes.ServiceBundleProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ILanguageProcess,
                Processes.LanguageProcess>(isSingleton: false);

            // ISparePartProcess is bound on its own here, apart from the spare-parts order group
            // near the end of the method.
            container.Register<
                Contracts.Processes.ISparePartProcess,
                Processes.SparePartProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IServiceSubTypeProcess,
                Processes.ServiceSubTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IAssignmentProcess,
                 Processes.AssignmentProcess>(isSingleton: false);

            // ICountryProcess and IStateProvinceProcess are adjacent process-only bindings; this
            // method binds no entity interface for either.
            container.Register<
                Contracts.Processes.ICountryProcess,
                Processes.CountryProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IStateProvinceProcess,
                Processes.StateProvinceProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IServiceHierarchyProcess,
                Processes.ServiceHierarchyProcess>(isSingleton: false);

            // IAssignmentAttachment is an entity binding with no process next to it;
            // IAssignmentAttachmentTypeProcess, bound earlier, is a different interface.
            container.Register<
                Contracts.Entities.IAssignmentAttachment,
                Entities.AssignmentAttachment>(isSingleton: false);

            container.Register<
                Contracts.Processes.ICustomerSignatureReasonProcess,
                Processes.CustomerSignatureReasonProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.ISalesOrg,
                Entities.SalesOrg>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISalesOrgProcess,
                Processes.SalesOrgProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IBestMeasurementCapability,
                Entities.BestMeasurementCapability>(isSingleton: false);

            container.Register<
                Contracts.Processes.IBestMeasurementCapabilityProcess,
                Processes.BestMeasurementCapabilityProcess>(isSingleton: false);

            // ISensitivityDriftUnitOfMeasure and its process are separate from ISensitivityProcess
            // and from the other unit-of-measure processes.
            container.Register<
                Contracts.Entities.ISensitivityDriftUnitOfMeasure,
                Entities.SensitivityDriftUnitOfMeasure>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISensitivityDriftUnitOfMeasureProcess,
                Processes.SensitivityDriftUnitOfMeasureProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IApplicationSetting,
                Entities.ApplicationSetting>(isSingleton: false);

            container.Register<
                Contracts.Processes.IApplicationSettingProcess,
                Processes.ApplicationSettingProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IModelTypeInstrument,
                Entities.ModelTypeInstrument>(isSingleton: false);

            container.Register<
                Contracts.Processes.IModelTypeInstrumentProcess,
                Processes.ModelTypeInstrumentProcess>(isSingleton: false);

            // The ITechnicianTask entity and its process are distinct from IServiceTaskProcess and
            // ITaskTypeProcess, which are bound in the first run.
            container.Register<
                Contracts.Entities.ITechnicianTask,
                Entities.TechnicianTask>(isSingleton: false);

            container.Register<
                Contracts.Processes.ITechnicianTaskProcess,
                Processes.TechnicianTaskProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IModelTypeLocalization,
                Entities.ModelTypeLocalization>(isSingleton: false);

            container.Register<
                Contracts.Processes.IModelTypeLocalizationProcess,
                Processes.ModelTypeLocalizationProcess>(isSingleton: false);

            // Two entities, IServiceSubStatus and its localization, come before a single
            // IServiceSubStatusProcess. Unlike IModelTypeLocalization just above, this
            // localization entity has no process of its own.
            container.Register<
                Contracts.Entities.IServiceSubStatus,
                Entities.ServiceSubStatus>(isSingleton: false);

            container.Register<
                Contracts.Entities.IServiceSubStatusLocalization,
                Entities.ServiceSubStatusLocalization>(isSingleton: false);

            container.Register<
                Contracts.Processes.IServiceSubStatusProcess,
                Processes.ServiceSubStatusProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IContractCoverage,
                Entities.ContractCoverage>(isSingleton: false);

            container.Register<
                Contracts.Processes.IContractCoverageProcess,
                Processes.ContractCoverageProcess>(isSingleton: false);

            // As in the service sub-status group, two entities, the action and its option, share
            // the one process that follows them.
            container.Register<
                Contracts.Entities.ILegalVerificationAction,
                Entities.LegalVerificationAction>(isSingleton: false);

            container.Register<
                Contracts.Entities.ILegalVerificationActionOption,
                Entities.LegalVerificationActionOption>(isSingleton: false);

            container.Register<
                Contracts.Processes.ILegalVerificationActionProcess,
                Processes.LegalVerificationActionProcess>(isSingleton: false);

            // The FD_ group binds three entities (IFD_File, IFD_FileAccessed and
            // IFD_SearchConditions) but only one process, IFD_FileProcess. That process sits
            // between the first entity and the other two, so keep the underscore form when adding
            // related names.
            container.Register<
                Contracts.Entities.IFD_File,
                Entities.FD_File>(isSingleton: false);

            container.Register<
                Contracts.Processes.IFD_FileProcess,
                Processes.FD_FileProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IFD_FileAccessed,
                Entities.FD_FileAccessed>(isSingleton: false);

            container.Register<
                Contracts.Entities.IFD_SearchConditions,
                Entities.FD_SearchConditions>(isSingleton: false);

            // Five sales-lead processes (type, attachment, lead, product and service type) are
            // bound in a row with no entity bindings, unlike the entity-and-process pairs around
            // them.
            container.Register<
                Contracts.Processes.ISalesLeadTypeProcess,
                Processes.SalesLeadTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISalesLeadAttachmentProcess,
                Processes.SalesLeadAttachmentProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISalesLeadProcess,
                Processes.SalesLeadProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISalesLeadProductProcess,
                Processes.SalesLeadProductProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISalesLeadServiceTypeProcess,
                Processes.SalesLeadServiceTypeProcess>(isSingleton: false);

            // The service document data entity and its process are bound together here; the queue
            // and type processes for service documents were bound in the first run.
            container.Register<
                Contracts.Entities.IServiceDocumentData,
                Entities.ServiceDocumentData>(isSingleton: false);

            container.Register<
                Contracts.Processes.IServiceDocumentDataProcess,
                Processes.ServiceDocumentDataProcess>(isSingleton: false);


            container.Register<
                Contracts.Entities.ICertificateSpecData,
                Entities.CertificateSpecData>(isSingleton: false);

            container.Register<
                Contracts.Processes.ICertificateSpecDataProcess,
                Processes.CertificateSpecDataProcess>(isSingleton: false);

            // The length and speed unit-of-measure bindings are process-only, like
            // IUnitOfMeasureProcess and ITemperatureUnitOfMeasureProcess earlier.
            container.Register<
                Contracts.Processes.ILengthUnitOfMeasureProcess,
                Processes.LengthUnitOfMeasureProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISpeedUnitOfMeasureProcess,
                Processes.SpeedUnitOfMeasureProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IReportingProcess,
                Processes.ReportingProcess>(isSingleton: false);

            // The dimensioning bindings follow the weighing ones: a device-level and a model-level
            // configuration process, plus IDimensionerTypeProcess and its localization process.
            // All four are process-only.
            container.Register<
                Contracts.Processes.IDeviceDimensioningConfigurationProcess,
                Processes.DeviceDimensioningConfigurationProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IDimensionerTypeLocalizationProcess,
                 Processes.DimensionerTypeLocalizationProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IModelDimensioningConfigurationProcess,
                Processes.ModelDimensioningConfigurationProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IDimensionerTypeProcess,
                Processes.DimensionerTypeProcess>(isSingleton: false);

            // The barcode group repeats the device and model split, but here each of the three
            // processes has its entity bound directly before it.
            container.Register<
                Contracts.Entities.IBarcodeInstrumentType,
                Entities.BarcodeInstrumentType>(isSingleton: false);

            container.Register<
                Contracts.Processes.IBarcodeInstrumentTypeProcess,
                Processes.BarcodeInstrumentTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IDeviceBarcodeConfiguration,
                Entities.DeviceBarcodeConfiguration>(isSingleton: false);

            container.Register<
                Contracts.Processes.IDeviceBarcodeConfigurationProcess,
                Processes.DeviceBarcodeConfigurationProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IModelBarcodeConfiguration,
                Entities.ModelBarcodeConfiguration>(isSingleton: false);

            container.Register<
                Contracts.Processes.IModelBarcodeConfigurationProcess,
                Processes.ModelBarcodeConfigurationProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IProductFile,
                Entities.ProductFile>(isSingleton: false);

            container.Register<
                Contracts.Processes.IProductFileProcess,
                Processes.ProductFileProcess>(isSingleton: false);

            // Seven entity-and-process pairs follow, from ISparePartsOrder to
            // ISparePartOrderTracking, with the ship-to type and shipping method pairs placed
            // before tracking. The order interface is spelled SpareParts, plural, while the
            // detail, status, serial number and tracking names use SparePart, so copy names
            // exactly.
            container.Register<
                Contracts.Entities.ISparePartsOrder,
                Entities.SparePartsOrder>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISparePartsOrderProcess,
                Processes.SparePartsOrderProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.ISparePartOrderDetail,
                Entities.SparePartOrderDetail>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISparePartOrderDetailProcess,
                Processes.SparePartOrderDetailProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.ISparePartOrderStatus,
                Entities.SparePartOrderStatus>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISparePartOrderStatusProcess,
                Processes.SparePartOrderStatusProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.ISparePartSerialNumber,
                Entities.SparePartSerialNumber>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISparePartSerialNumberProcess,
                Processes.SparePartSerialNumberProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IShipToType,
                Entities.ShipToType>(isSingleton: false);

            container.Register<
                Contracts.Processes.IShipToTypeProcess,
                Processes.ShipToTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IShippingMethod,
                Entities.ShippingMethod>(isSingleton: false);

            container.Register<
                Contracts.Processes.IShippingMethodProcess,
                Processes.ShippingMethodProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.ISparePartOrderTracking,
                Entities.SparePartOrderTracking>(isSingleton: false);

            container.Register<
                Contracts.Processes.ISparePartOrderTrackingProcess,
                Processes.SparePartOrderTrackingProcess>(isSingleton: false);

            // IContactFunction and IContactChange each get an entity and a process, while
            // IContactChange_Function, written with an underscore, is bound as an entity only.
            container.Register<
                Contracts.Entities.IContactFunction,
                Entities.ContactFunction>(isSingleton: false);

            container.Register<
                Contracts.Processes.IContactFunctionProcess,
                Processes.ContactFunctionProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IContactChange,
                Entities.ContactChange>(isSingleton: false);

            container.Register<
                Contracts.Processes.IContactChangeProcess,
                Processes.ContactChangeProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IContactChange_Function,
                Entities.ContactChange_Function>(isSingleton: false);

            container.Register<
                Contracts.Entities.IGender,
                Entities.Gender>(isSingleton: false);

            container.Register<
                Contracts.Processes.IGenderProcess,
                Processes.GenderProcess>(isSingleton: false);

            // The contract change type, change priority and contract type are entity-and-process
            // pairs, with the IMonth pair after them. IContractProcess closes this run with no
            // entity binding, and IContractCoverage was bound earlier as its own pair.
            container.Register<
                Contracts.Entities.IContractChangeType,
                Entities.ContractChangeType>(isSingleton: false);

            container.Register<
                Contracts.Processes.IContractChangeTypeProcess,
                Processes.ContractChangeTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IContractChangePriority,
                Entities.ContractChangePriority>(isSingleton: false);

            container.Register<
                Contracts.Processes.IContractChangePriorityProcess,
                Processes.ContractChangePriorityProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IContractType,
                Entities.ContractType>(isSingleton: false);

            container.Register<
                Contracts.Processes.IContractTypeProcess,
                Processes.ContractTypeProcess>(isSingleton: false);

            container.Register<
                Contracts.Entities.IMonth,
                Entities.Month>(isSingleton: false);

            container.Register<
                Contracts.Processes.IMonthProcess,
                Processes.MonthProcess>(isSingleton: false);

            container.Register<
                Contracts.Processes.IContractProcess,
                Processes.ContractProcess>(isSingleton: false);

            // By name this pair relates to the IServiceSubStatus bindings earlier, but it is a
            // separate entity with its own process interface, distinct from
            // IServiceSubStatusProcess.
            container.Register<
                Contracts.Entities.IServiceSubStatusChangeReason,
                Entities.ServiceSubStatusChangeReason>(isSingleton: false);

            container.Register<
                Contracts.Processes.IServiceSubStatusChangeReasonProcess,
                Processes.ServiceSubStatusChangeReasonProcess>(isSingleton: false);

            // The last binding, process-only. ICalibrationAndMeasurementCapabilitiesProcess is a
            // separate interface from the IBestMeasurementCapability entity and process bound
            // earlier.
            container.Register<
                Contracts.Processes.ICalibrationAndMeasurementCapabilitiesProcess,
                Processes.CalibrationAndMeasurementCapabilitiesProcess>(isSingleton: false);
        }
    }
}
