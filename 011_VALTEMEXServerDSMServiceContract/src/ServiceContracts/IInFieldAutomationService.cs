using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides access to infield automation data
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IInFieldAutomationService : IServiceContractBase
    {
        /// <summary>
        /// Gets list of accounting indicator data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of accounting indicator data</returns>
        [OperationContract]
        IList<AccountingIndicatorLocalization> GetAccountingIndicatorLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of accounting indicator data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of accounting indicator data</returns>
        [OperationContract]
        IList<AccountingIndicator> GetAccountingIndicators(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets a service assignment
        /// </summary>
        /// <param name="userName">User requesting assignment</param>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <returns>Assignment object</returns>
        [OperationContract]
        Assignment GetAssignment(string userName, int sequenceNumber);

        /// <summary>
        /// Gets list of assignment attachment type data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of assignment attachment type data</returns>
        [OperationContract]
        IList<AssignmentAttachmentType> GetAssignmentAttachmentType(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of assignment attachment type localization data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of assignment attachment type localization data</returns>
        [OperationContract]
        IList<AssignmentAttachmentTypeLocalization> GetAssignmentAttachmentTypeLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of assignment type localization data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of assignment type localization data</returns>
        [OperationContract]
        IList<AssignmentTypeLocalization> GetAssignmentTypeLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of assignment type data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <returns>List of assignment type data</returns>
        [OperationContract]
        IList<AssignmentType> GetAssignmentTypes(int sequenceNumber);

        /// <summary>
        /// Gets list of break fix cause localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of break fix cause localized data</returns>
        [OperationContract]
        IList<BreakFixCauseLocalization> GetBreakFixCauseLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of break fix cause data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of break fix cause data</returns>
        [OperationContract]
        IList<BreakFixCause> GetBreakFixCauses(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of break fix component localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of break fix component localized data</returns>
        [OperationContract]
        IList<BreakFixComponentLocalization> GetBreakFixComponentLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of break fix component data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of break fix component data</returns>
        [OperationContract]
        IList<BreakFixComponent> GetBreakFixComponents(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of break fix repair localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of break fix repair localized data</returns>
        [OperationContract]
        IList<BreakFixRepairLocalization> GetBreakFixRepairLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of break fix repair data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of break fix repair data</returns>
        [OperationContract]
        IList<BreakFixRepair> GetBreakFixRepairs(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of contract coverage localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of contract coverage localized data</returns>
        [OperationContract]
        IList<ContractCoverageLocalization> GetContractCoverageLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of contract coverage data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of contract coverage data</returns>
        [OperationContract]
        IList<ContractCoverage> GetContractCoverages(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of country data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of country data</returns>
        [OperationContract]
        IList<Country> GetCountries(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of country localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of country localized data</returns>
        [OperationContract]
        IList<CountryLocalization> GetCountryLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of customer signature reason data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of customer signature reason data</returns>
        [OperationContract]
        IList<CustomerSignatureReason> GetCustomerSignatureReason(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of customer signature reason localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of customer signature reason localized data</returns>
        [OperationContract]
        IList<CustomerSignatureReasonLocalization> GetCustomerSignatureReasonLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of item category data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <returns>List of item category data</returns>
        [OperationContract]
        IList<ItemCategory> GetItemCategories(int sequenceNumber);

        /// <summary>
        /// Gets list of item category localization data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of item category localization data</returns>
        [OperationContract]
        IList<ItemCategoryLocalization> GetItemCategoryLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of legal verification action localization data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of legal verification action localization data</returns>
        [OperationContract]
        IList<LegalVerificationActionLocalization> GetLegalVerificationActionLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of legal verification action option localization data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of legal verification action option localization data</returns>
        [OperationContract]
        IList<LegalVerificationActionOptionLocalization> GetLegalVerificationActionOptionLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of legal verification action option data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of legal verification action option data</returns>
        [OperationContract]
        IList<LegalVerificationActionOption> GetLegalVerificationActionOptions(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of legal verification action data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of legal verification action data</returns>
        [OperationContract]
        IList<LegalVerificationAction> GetLegalVerificationActions(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of sales organization data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of sales organization data</returns>
        [OperationContract]
        IList<ServiceSalesOrgData> GetSalesOrgs(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of service bundle localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of service bundle localized data</returns>
        [OperationContract]
        IList<ServiceBundleLocalization> GetServiceBundleLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of service bundle data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of service bundle data</returns>
        [OperationContract]
        IList<ServiceBundle> GetServiceBundles(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of service sub status data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of service sub status data</returns>
        [OperationContract]
        IList<ServiceSubStatus> GetServiceSubStatuses(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of service sub status localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of service sub status localized data</returns>
        [OperationContract]
        IList<ServiceSubStatusLocalization> GetServiceSubStatusLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of service subtype localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of service subtype localization data</returns>
        [OperationContract]
        IList<ServiceSubTypeLocalization> GetServiceSubTypeLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of service sub type data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of service sub type data</returns>
        [OperationContract]
        IList<ServiceSubType> GetServiceSubTypes(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of contact title data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of contact title data</returns>
        [OperationContract]
        IList<ContactTitle> GetContactTitles(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of shipping method localization data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <param name="defaultServiceProvider">Default service provider</param>
        /// <returns>List of shipping method localization data compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ShippingMethodLocalization>> GetShippingMethodLocalizations(int sequenceNumber, int batchSize, string defaultServiceProvider);

        /// <summary>
        /// Gets list of shipping method data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <param name="defaultServiceProvider">Default service provider</param>
        /// <returns>List of shipping method data compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ShippingMethod>> GetShippingMethods(int sequenceNumber, int batchSize, string defaultServiceProvider);

        /// <summary>
        /// Gets list of ship to types data.
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of ship to types data compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ShipToType>> GetShipToTypes(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of ship to types localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of ship to types localized data compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ShipToTypeLocalization>> GetShipToTypesLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of spare part localization data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <param name="plant">Sap plant, for BUs without SAP warehouse filtering is this plant</param>
        /// <returns>List of spare part localization data compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<SparePartLocalization>> GetSparePartLocalizations(long sequenceNumber, int batchSize, string plant);

        /// <summary>
        /// Gets list of spare part data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <param name="plant">Sap plant, for BUs without SAP warehouse filtering is this plant</param>
        /// <returns>List of spare part or spare bundle data</returns>
        [OperationContract]
        IList<SparePart> GetSpareParts(long sequenceNumber, int batchSize, string plant);

        /// <summary>
        /// Gets the spare parts for a technician
        /// </summary>
        /// <param name="technicianNumber">The Technician Number</param>
        /// <returns>Spare parts in the technician's location compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<SparePartInLocation>> GetSparePartsInLocation(string technicianNumber);

        /// <summary>
        /// Gets list of state province localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of state province localization data</returns>
        [OperationContract]
        IList<StateProvinceLocalization> GetStateProvinceLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of state/province data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of state/province data</returns>
        [OperationContract]
        IList<StateProvince> GetStateProvinces(int sequenceNumber, int batchSize);

        /// <summary>
        /// Send assignments to DSM
        /// </summary>
        /// <param name="username">Assignment owner</param>
        /// <param name="assignment">Assignment to send</param>
        [OperationContract]
        void SendAssignment(string username, Assignment assignment);

        /// <summary>
        /// Send contact functions to DSM
        /// </summary>
        /// <param name="contactChanges">Compressed message list of contact changes, including technician notes if any</param>
        /// <param name="technicianNumber">The Technician Number</param>
        [OperationContract]
        void SendContactFunctions(CompressedMessage<IList<ContactChange>> contactChanges, string technicianNumber);

        /// <summary>
        /// Gets list of contact functions
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of contact functions compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ContactFunction>> GetContactFunctions(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of contact functions localizations
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of contact functions localizations compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ContactFunctionLocalization>> GetContactFunctionsLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of Genders
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of Genders compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<Gender>> GetGenders(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of Genders localizations
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of Genders localizations compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<GenderLocalization>> GetGenderLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of Months
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of Months compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<Month>> GetMonths(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of Months localizations
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of Months localizations compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<MonthLocalization>> GetMonthLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of changes for contracts
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of changes for contracts compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ContractChangeType>> GetContractChangeTypes(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of changes for contracts localizations
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of changes for contracts localizations compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ContractChangeTypeLocalization>> GetContractChangeTypeLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of contract change priorities
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of contract change priorities compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ContractChangePriority>> GetContractChangePriorities(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of contract change priorities localizations
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of contract change priorities localizations compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ContractChangePriorityLocalization>> GetContractChangePriorityLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of Contracts for assignments
        /// </summary>
        /// <param name="assignmentIds">List of assignment ids</param>
        /// <returns>List of Contracts compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<Contract>> GetContractsData(List<string> assignmentIds);

        /// <summary>
        /// Gets list of contract types
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of contract types compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ContractType>> GetContractTypes(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of contract types localizations
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of contract types localizations compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ContractTypeLocalization>> GetContractTypeLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of Service Sub Status Change Reasons
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of Service Sub Status Change Reasons compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ServiceSubStatusChangeReason>> GetServiceSubStatusChangeReasons(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of Service Sub Status Change Reasons localizations
        /// </summary>
        /// <param name="sequenceNumber">Starting sequence number</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>List of Service Sub Status Change Reasons Localizations compressed into a string</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ServiceSubStatusChangeReasonLocalization>> GetServiceSubStatusChangeReasonLocalizations(int sequenceNumber, int batchSize);
    }
}
