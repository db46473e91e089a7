/*
 * Fills a dependency-injection container with the BELDAVIK business layer's mappings. Each call
 * pairs a contract interface with the concrete class to register for it. Process contracts make up
 * the bulk, and from the AccountingIndicator group onward many of them sit next to an entity
 * contract of the same name. BeldavikBusinessRegistry implements IRegistry, so whatever drives the
 * registry hands it an IContainer and this one method adds every mapping in a single straight
 * pass. The class keeps no state of its own. Most calls pass false as a second argument, a handful
 * pass nothing, and ICache to MemoryCache is the only mapping given true.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Registry
{
    /// <summary>
    /// Has no fields or constructor logic, so an instance carries nothing between calls. Each call
    /// to Register adds the same fixed list of mappings to whichever container it receives.
    /// Implementing IRegistry is what lets it be handed a container alongside other registries.
    /// </summary>
    public class BeldavikBusinessRegistry : IRegistry
    {
        /// <summary>
        /// Runs with no branches or loops: every mapping below is added unconditionally and in
        /// source order. Nothing is read back from the container and nothing is returned, so the
        /// effect of this method lies entirely in how IContainer.Register records each pair and its
        /// flag. A null container makes the first call throw a NullReferenceException before any
        /// mapping is added. An exception from any later call leaves the mappings before it in
        /// place and skips the rest.
        /// </summary>
        public void Register(IContainer container)
        {
            // Uses the short names Contracts.Processes and Processes rather than the full BELDAVIK
            // namespace. C# looks such names up from the enclosing namespace
            // VALTEMEX.Client.BELDAVIK.Business.Registry outward, so they bind to the first
            // Contracts and Processes namespaces found on that path. This call and the next also
            // pass no flag argument, unlike the long run that follows.
            container.Register<Contracts.Processes.IEventLogProcess, Processes.EventLogProcess>();
            container.Register<Contracts.Processes.IActivityLogProcess, Processes.ActivityLogProcess>();
            // Names its contract and class through the full VALTEMEX.Client.BELDAVIK.Business path
            // and passes false. The line above reaches an IActivityLogProcess through the short
            // Contracts.Processes form with no flag. Which namespace that short form lands on
            // decides whether both lines name the same pair.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IActivityLogProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ActivityLogProcess>(false);
            // Starts the long block of fully qualified process registrations, each passing false.
            // The explicit path does not depend on the outward lookup that the short Contracts and
            // Processes names use. Renaming or moving a namespace therefore affects these lines
            // differently from the short-form ones. This block registers process contracts only;
            // no entity contract appears in it.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISpeedTimeUnitOfMeasureProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SpeedTimeUnitOfMeasureProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISpeedLengthUnitOfMeasureProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SpeedLengthUnitOfMeasureProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IClassProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ClassProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICustomerProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.CustomerProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataChangeHistoryProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.DataChangeHistoryProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDeviceProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.DeviceProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDeviceWeighingConfigurationProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.DeviceWeighingConfigurationProcess>(false);
            // Eccentricity, Linearity, Repeatability and Sensitivity appear in this block as
            // separate process contracts, each mapped to its own class. They are registered one
            // per line in alphabetical order rather than grouped together. Removing one of these
            // lines would leave any class that depends on that contract without a mapping from
            // this method.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IEccentricityProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.EccentricityProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IEquipmentProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.EquipmentProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IEquipmentTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.EquipmentTypeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IEquipmentClassProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.EquipmentClassProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICertificationCaseProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.CertificationCaseProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IEventTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.EventTypeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IExtendedSessionProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ExtendedSessionProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IFamilyProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.FamilyProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IFamilyHierarchyProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.FamilyHierarchyProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IFileDownloadDataProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.FileDownloadDataProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ILinearityProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.LinearityProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IManufacturerProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ManufacturerProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ModelProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelWeighingConfigurationProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ModelWeighingConfigurationProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ModelTypeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IPlatterShapeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.PlatterShapeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IRangeTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.RangeTypeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IRepeatabilityProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.RepeatabilityProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISensitivityProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SensitivityProcess>(false);
            // The ServiceDocument queue and type processes are registered here. The related
            // ServiceDocumentData entity and process are added much further down, beside the sales
            // lead group. Anything changing service document handling may need to touch both
            // places.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceDocumentQueueProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ServiceDocumentQueueProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceDocumentTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ServiceDocumentTypeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceEventProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ServiceEventProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceTaskProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ServiceTaskProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceToolProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ServiceToolProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISpecificationProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SpecificationProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITaskTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.TaskTypeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITemperatureProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.TemperatureProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITemperatureToleranceProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.TemperatureToleranceProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITemperatureUnitOfMeasureProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.TemperatureUnitOfMeasureProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITerritoryProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.TerritoryProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITransactionProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.TransactionProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IUnitOfMeasureProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.UnitOfMeasureProcess>(false);
            // Closes the alphabetical run of fully qualified process mappings, which goes from
            // SpeedTime and SpeedLength units of measure through Version.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IVersionProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.VersionProcess>(false);

            // ModelType, Family and Model process pairs are each registered here on their own
            // line, separated by blank lines. The same contract and class pairs also occur in the
            // alphabetical block above with the same false flag.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ModelTypeProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IFamilyProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.FamilyProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ModelProcess>(false);
            // ProposedCustomerChange and DataUpdateTracking processes are registered with the
            // fully qualified form and false. They sit just before the short-form Evnovik tracking
            // process on the next line.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IProposedCustomerChangeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ProposedCustomerChangeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.DataUpdateTrackingProcess>(false);
            // Returns to the short Contracts.Processes form and omits the flag, like the first two
            // calls. EvnovikDataUpdateTrackingProcess is mapped as its own contract, separate from
            // the BELDAVIK-qualified IDataUpdateTrackingProcess above. Code asking for one
            // interface is therefore given the class registered for that interface only.
            container.Register<Contracts.Processes.IEvnovikDataUpdateTrackingProcess, Processes.EvnovikDataUpdateTrackingProcess>();

            // Begins the entity-then-process pattern that most of the remaining groups follow. An
            // entity contract is mapped to its class, and the process contract of the same name is
            // mapped on the next line. Both the data object and the process working on it can then
            // be requested through their interfaces. This group and the InstrumentType group use
            // the short names and pass no flag.
            container.Register<Contracts.Entities.IAccountingIndicator, Entities.AccountingIndicator>();
            container.Register<Contracts.Processes.IAccountingIndicatorProcess, Processes.AccountingIndicatorProcess>();

            container.Register<Contracts.Entities.IInstrumentType, Entities.InstrumentType>();
            container.Register<Contracts.Processes.IInstrumentTypeProcess, Processes.InstrumentTypeProcess>();

            // The one mapping in the whole method that passes true. ICache is bound to
            // MemoryCache. Every other call passes false or leaves the argument out, so this flag
            // value is the only thing in the call that distinguishes the cache mapping from the
            // process and entity mappings. Because it sits among the process registrations rather
            // than before them, any ordering rules the container has apply to it in this position.
            container.Register<ICache, MemoryCache>(true);

            // The three BreakFix process contracts for repair, cause and component are registered
            // together. No entity contracts are added for them in this method.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IBreakFixRepairProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.BreakFixRepairProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IBreakFixCauseProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.BreakFixCauseProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IBreakFixComponentProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.BreakFixComponentProcess>(false);

            // The Assignment status, type and attachment type processes form one group of
            // process-only mappings. The IAssignmentProcess contract itself is registered later,
            // with country and state or province.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IAssignmentStatusProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.AssignmentStatusProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IAssignmentTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.AssignmentTypeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IAssignmentAttachmentTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.AssignmentAttachmentTypeProcess>(false);

            // Item category, service bundle, language, spare part, contact title and service
            // subtype processes form a run of process-only mappings with false.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IItemCategoryProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ItemCategoryProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceBundleProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ServiceBundleProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ILanguageProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.LanguageProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISparePartProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SparePartProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IContactTitleProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ContactTitleProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceSubTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ServiceSubTypeProcess>(false);


            // Assignment, Country, StateProvince and ServiceHierarchy processes are added here as
            // process contracts only.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IAssignmentProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.AssignmentProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICountryProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.CountryProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IStateProvinceProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.StateProvinceProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceHierarchyProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ServiceHierarchyProcess>(false);


            // For AssignmentAttachment only the entity contract is registered in this method. The
            // nearby attachment process is AssignmentAttachmentTypeProcess, which is a different
            // contract. CustomerSignatureReasonProcess follows on its own.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IAssignmentAttachment, VALTEMEX.Client.BELDAVIK.Business.Entities.AssignmentAttachment>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICustomerSignatureReasonProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.CustomerSignatureReasonProcess>(false);


            // From here most groups register an entity contract and then its process contract with
            // the same stem. Examples are SalesOrg, BestMeasurementCapability,
            // SensitivityDriftUnitOfMeasure, ApplicationSetting, ModelTypeInstrument,
            // TechnicianTask and ModelTypeLocalization.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISalesOrg, VALTEMEX.Client.BELDAVIK.Business.Entities.SalesOrg>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISalesOrgProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SalesOrgProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBestMeasurementCapability, VALTEMEX.Client.BELDAVIK.Business.Entities.BestMeasurementCapability>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IBestMeasurementCapabilityProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.BestMeasurementCapabilityProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISensitivityDriftUnitOfMeasure, VALTEMEX.Client.BELDAVIK.Business.Entities.SensitivityDriftUnitOfMeasure>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISensitivityDriftUnitOfMeasureProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SensitivityDriftUnitOfMeasureProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IApplicationSetting, VALTEMEX.Client.BELDAVIK.Business.Entities.ApplicationSetting>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IApplicationSettingProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ApplicationSettingProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModelTypeInstrument, VALTEMEX.Client.BELDAVIK.Business.Entities.ModelTypeInstrument>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelTypeInstrumentProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ModelTypeInstrumentProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITechnicianTask, VALTEMEX.Client.BELDAVIK.Business.Entities.TechnicianTask>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITechnicianTaskProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.TechnicianTaskProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModelTypeLocalization, VALTEMEX.Client.BELDAVIK.Business.Entities.ModelTypeLocalization>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelTypeLocalizationProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ModelTypeLocalizationProcess>(false);


            // ServiceSubStatus has two entity contracts, the status and its localization, but a
            // single process contract. Both entities are registered before
            // ServiceSubStatusProcess.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IServiceSubStatus, VALTEMEX.Client.BELDAVIK.Business.Entities.ServiceSubStatus>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IServiceSubStatusLocalization, VALTEMEX.Client.BELDAVIK.Business.Entities.ServiceSubStatusLocalization>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceSubStatusProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ServiceSubStatusProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IContractCoverage, VALTEMEX.Client.BELDAVIK.Business.Entities.ContractCoverage>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IContractCoverageProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ContractCoverageProcess>(false);

            // Follows the same shape as ServiceSubStatus: two entity contracts, the action and its
            // option, are registered ahead of one LegalVerificationActionProcess.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ILegalVerificationAction, VALTEMEX.Client.BELDAVIK.Business.Entities.LegalVerificationAction>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ILegalVerificationActionOption, VALTEMEX.Client.BELDAVIK.Business.Entities.LegalVerificationActionOption>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ILegalVerificationActionProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.LegalVerificationActionProcess>(false);

            // The FD_ group has one process contract, FD_FileProcess, and three entity contracts:
            // FD_File, FD_FileAccessed and FD_SearchConditions. Only FD_File is immediately
            // followed by its process. The other two entities are registered after it with no
            // process of their own.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IFD_File, VALTEMEX.Client.BELDAVIK.Business.Entities.FD_File>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IFD_FileProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.FD_FileProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IFD_FileAccessed, VALTEMEX.Client.BELDAVIK.Business.Entities.FD_FileAccessed>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IFD_SearchConditions, VALTEMEX.Client.BELDAVIK.Business.Entities.FD_SearchConditions>(false);

            // The five SalesLead process contracts for type, attachment, lead, product and service
            // type are registered without entity contracts. The ServiceDocumentData and
            // CertificateSpecData entity and process pairs follow in the same block.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISalesLeadTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SalesLeadTypeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISalesLeadAttachmentProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SalesLeadAttachmentProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISalesLeadProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SalesLeadProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISalesLeadProductProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SalesLeadProductProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISalesLeadServiceTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SalesLeadServiceTypeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IServiceDocumentData, VALTEMEX.Client.BELDAVIK.Business.Entities.ServiceDocumentData>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceDocumentDataProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ServiceDocumentDataProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ICertificateSpecData, VALTEMEX.Client.BELDAVIK.Business.Entities.CertificateSpecData>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICertificateSpecDataProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.CertificateSpecDataProcess>(false);

            // The Length and Speed unit-of-measure processes are separate contracts from the
            // SpeedTime and SpeedLength unit-of-measure processes registered at the top of the
            // method. Each contract is mapped to its own class.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ILengthUnitOfMeasureProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.LengthUnitOfMeasureProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISpeedUnitOfMeasureProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SpeedUnitOfMeasureProcess>(false);

            // ReportingProcess is registered on its own, as a process contract only.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IReportingProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ReportingProcess>(false);

            // The dimensioning group registers device and model configuration processes plus
            // DimensionerType and its localization, all as processes with no entity contracts.
            // This differs from the barcode group that follows, which pairs each process with an
            // entity.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDeviceDimensioningConfigurationProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.DeviceDimensioningConfigurationProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDimensionerTypeLocalizationProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.DimensionerTypeLocalizationProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelDimensioningConfigurationProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ModelDimensioningConfigurationProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDimensionerTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.DimensionerTypeProcess>(false);

            // The barcode group has three entity and process pairs, for instrument type, device
            // configuration and model configuration. Each entity contract is registered directly
            // before its process contract.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBarcodeInstrumentType, VALTEMEX.Client.BELDAVIK.Business.Entities.BarcodeInstrumentType>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IBarcodeInstrumentTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.BarcodeInstrumentTypeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDeviceBarcodeConfiguration, VALTEMEX.Client.BELDAVIK.Business.Entities.DeviceBarcodeConfiguration>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDeviceBarcodeConfigurationProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.DeviceBarcodeConfigurationProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModelBarcodeConfiguration, VALTEMEX.Client.BELDAVIK.Business.Entities.ModelBarcodeConfiguration>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelBarcodeConfigurationProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ModelBarcodeConfigurationProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IProductFile, VALTEMEX.Client.BELDAVIK.Business.Entities.ProductFile>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IProductFileProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ProductFileProcess>(false);

            // The spare parts order flow is registered as a series of entity and process pairs
            // with false. It covers the order, order detail, order status and spare part serial
            // number, then ship-to type, shipping method and order tracking.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISparePartsOrder, VALTEMEX.Client.BELDAVIK.Business.Entities.SparePartsOrder>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISparePartsOrderProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SparePartsOrderProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISparePartOrderDetail, VALTEMEX.Client.BELDAVIK.Business.Entities.SparePartOrderDetail>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISparePartOrderDetailProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SparePartOrderDetailProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISparePartOrderStatus, VALTEMEX.Client.BELDAVIK.Business.Entities.SparePartOrderStatus>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISparePartOrderStatusProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SparePartOrderStatusProcess>(false);


            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISparePartSerialNumber, VALTEMEX.Client.BELDAVIK.Business.Entities.SparePartSerialNumber>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISparePartSerialNumberProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SparePartSerialNumberProcess>(false);



            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IShipToType, VALTEMEX.Client.BELDAVIK.Business.Entities.ShipToType>(false);            
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IShipToTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ShipToTypeProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IShippingMethod, VALTEMEX.Client.BELDAVIK.Business.Entities.ShippingMethod>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IShippingMethodProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ShippingMethodProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISparePartOrderTracking, VALTEMEX.Client.BELDAVIK.Business.Entities.SparePartOrderTracking>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISparePartOrderTrackingProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.SparePartOrderTrackingProcess>(false);

            // ContactFunction and ContactChange are each registered as an entity and process pair.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IContactFunction, VALTEMEX.Client.BELDAVIK.Business.Entities.ContactFunction>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IContactFunctionProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ContactFunctionProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IContactChange, VALTEMEX.Client.BELDAVIK.Business.Entities.ContactChange>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IContactChangeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ContactChangeProcess>(false);

            // ContactChange_Function gets only an entity contract here; no process contract with
            // that name is registered anywhere in this method.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IContactChange_Function, VALTEMEX.Client.BELDAVIK.Business.Entities.ContactChange_Function>(false);


            // Gender switches back to the short Contracts.Entities and Contracts.Processes names
            // and passes no flag. The only earlier groups written this way are the
            // AccountingIndicator and InstrumentType groups.
            container.Register<Contracts.Entities.IGender, Entities.Gender>();
            container.Register<Contracts.Processes.IGenderProcess, Processes.GenderProcess>();

            // Contract change type, contract change priority, contract type and month are each
            // registered as an entity and process pair. They are followed by IContractProcess,
            // which has no entity contract of its own in this method.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IContractChangeType, VALTEMEX.Client.BELDAVIK.Business.Entities.ContractChangeType>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IContractChangeTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ContractChangeTypeProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IContractChangePriority, VALTEMEX.Client.BELDAVIK.Business.Entities.ContractChangePriority>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IContractChangePriorityProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ContractChangePriorityProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IContractType, VALTEMEX.Client.BELDAVIK.Business.Entities.ContractType>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IContractTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ContractTypeProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IMonth, VALTEMEX.Client.BELDAVIK.Business.Entities.Month>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IMonthProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.MonthProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IContractProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ContractProcess>(false);

            // Uses the short namespace form but, unlike Gender just above, passes false explicitly
            // for both the entity and the process contract.
            container.Register<Contracts.Entities.IServiceSubStatusChangeReason, Entities.ServiceSubStatusChangeReason>(false);
            container.Register<Contracts.Processes.IServiceSubStatusChangeReasonProcess, Processes.ServiceSubStatusChangeReasonProcess>(false);

            // CalibrationAndMeasurementCapabilities is registered as a process contract only. It
            // is separate from the BestMeasurementCapability entity and process pair registered
            // earlier.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICalibrationAndMeasurementCapabilitiesProcess,  VALTEMEX.Client.BELDAVIK.Business.Processes.CalibrationAndMeasurementCapabilitiesProcess>(false);

            // The TestSampleLead type, material and material size processes are registered as
            // process-only mappings.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITestSampleLeadTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.TestSampleLeadTypeProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITestSampleLeadMaterialProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.TestSampleLeadMaterialProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITestSampleLeadMaterialSizeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.TestSampleLeadMaterialSizeProcess>(false);

            // The AutomaticWeighingType and AutomaticWeighingClass groups keep the
            // entity-then-process order used above.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IAutomaticWeighingType, VALTEMEX.Client.BELDAVIK.Business.Entities.AutomaticWeighingType>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IAutomaticWeighingTypeProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.AutomaticWeighingTypeProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IAutomaticWeighingClass, VALTEMEX.Client.BELDAVIK.Business.Entities.AutomaticWeighingClass>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IAutomaticWeighingClassProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.AutomaticWeighingClassProcess>(false);

            // The device and model automatic weighing configuration processes are registered
            // before their entity contracts, which follow in the next group. This reverses the
            // entity-first order used for most pairs above.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDeviceAutomaticWeighingConfigurationProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.DeviceAutomaticWeighingConfigurationProcess>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelAutomaticWeighingConfigurationProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.ModelAutomaticWeighingConfigurationProcess>(false);

            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDeviceAutomaticWeighingConfiguration, VALTEMEX.Client.BELDAVIK.Business.Entities.DeviceAutomaticWeighingConfiguration>(false);
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModelAutomaticWeighingConfiguration, VALTEMEX.Client.BELDAVIK.Business.Entities.ModelAutomaticWeighingConfiguration>(false);

            // The last mapping in the method. EnvironmentalFactorProcess is registered as a
            // process contract only, with false.
            container.Register<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IEnvironmentalFactorProcess, VALTEMEX.Client.BELDAVIK.Business.Processes.EnvironmentalFactorProcess>(false);

        }
    }
}
