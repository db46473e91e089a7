/*
 * Tags each patch payload with the kind of record it carries, using explicit integer values so
 * that adding a member never shifts the others. DataContractSerializer writes enum members by
 * name, so both ends must agree on every name; the numbers matter wherever a value is stored or
 * cast to or from an integer. Many kinds appear as a base entry followed by its Localization entry
 * at the next number, but several pairs are far apart, so pairing has to go by name rather than by
 * adjacent values.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    /// <summary>
    ///     This enum is used to identify the type of patch payload being sent and received for processing.
    /// </summary>
    [DataContract]
    public enum EntityType
    {
        /// <summary>
        /// Numbering starts at 1, so 0 names no member. An unset EntityType field holds 0, which
        /// DataContractSerializer refuses to write because it is not an EnumMember.
        /// </summary>
        [EnumMember]
        Manufacturer = 1,
        [EnumMember]
        Customer = 2,
        [EnumMember]
        Model = 3,
        [EnumMember]
        ModelWeighingConfiguration = 4,
        [EnumMember]
        Device = 5,
        [EnumMember]
        DeviceWeighingConfiguration = 6,
        [EnumMember]
        ServiceEvent = 7,
        /// <summary>
        /// Values 9 and 10 are skipped. Casting either integer to EntityType gives an unnamed
        /// value.
        /// </summary>
        [EnumMember]
        ProposedCustomerChange = 8,
        [EnumMember]
        BreakFixCause = 11,
        [EnumMember]
        BreakFixComponent = 12,
        [EnumMember]
        BreakFixRepair = 13,
        [EnumMember]
        SparePart = 14,
        [EnumMember]
        ServiceBundle = 15,
        [EnumMember]
        ServiceBundleLocalization = 16,
        [EnumMember]
        ServiceSubType = 17,
        [EnumMember]
        ServiceSubTypeLocalization = 18,
        /// <summary>
        /// SparePartLocalization is 19, five places after SparePart at 14, not next to it.
        /// </summary>
        [EnumMember]
        SparePartLocalization = 19,
        [EnumMember]
        Assignment = 20,
        [EnumMember]
        Country = 21,
        [EnumMember]
        StateProvince = 22,
        [EnumMember]
        Language = 23,
        [EnumMember]
        AccountingIndicator = 24,
        [EnumMember]
        AccountingIndicatorLocalization = 25,
        [EnumMember]
        ServiceHierarchy = 26,
        [EnumMember]
        ServiceHierarchyLocalization = 27,
        /// <summary>
        /// The three BreakFix localizations sit at 28 through 30, apart from their base entries at
        /// 11 through 13.
        /// </summary>
        [EnumMember]
        BreakFixCauseLocalization = 28,
        [EnumMember]
        BreakFixComponentLocalization = 29,
        [EnumMember]
        BreakFixRepairLocalization = 30,
        [EnumMember]
        AssignmentType = 31,
        [EnumMember]
        AssignmentTypeLocalization = 32,
        [EnumMember]
        ItemCategory = 33,
        [EnumMember]
        ItemCategoryLocalization = 34,
        [EnumMember]
        AssignmentAttachmentType = 35,
        [EnumMember]
        AssignmentAttachmentTypeLocalization = 36,
        [EnumMember]
        CustomerSignatureReason = 37,
        [EnumMember]
        CustomerSignatureReasonLocalization = 38,
        [EnumMember]
        SalesOrg = 39,
        [EnumMember]
        Equipment = 40,
        [EnumMember]
        EquipmentType = 41,
        [EnumMember]
        EquipmentClass = 42,
        [EnumMember]
        Specification = 43,
        [EnumMember]
        InstrumentType = 44,
        [EnumMember]
        InstrumentTypeLocalization = 45,
        [EnumMember]
        BestMeasurementCapability = 46,
        [EnumMember]
        ApplicationSetting = 47,
        [EnumMember]
        EventType = 48,
        [EnumMember]
        ModelTypeInstrument = 49,
        /// <summary>
        /// There is no ModelType member for this localization to pair with. Its neighbour is
        /// ModelTypeInstrument at 49.
        /// </summary>
        [EnumMember]
        ModelTypeLocalization = 50,
        [EnumMember]
        ServiceSubStatus = 51,
        [EnumMember]
        ServiceSubStatusLocalization = 52,
        [EnumMember]
        LegalVerificationAction = 53,
        [EnumMember]
        LegalVerificationActionLocalization = 54,
        [EnumMember]
        LegalVerificationActionOption = 55,
        [EnumMember]
        LegalVerificationActionOptionLocalization = 56,
        [EnumMember]
        ContractCoverage = 57,
        [EnumMember]
        ContractCoverageLocalization = 58,
        [EnumMember]
        FileDistribution = 59,
        [EnumMember]
        SalesLeadProduct = 60,
        [EnumMember]
        SalesLeadProductLocalization = 61,
        [EnumMember]
        SalesLeadServiceType = 62,
        [EnumMember]
        SalesLeadServiceTypeLocalization = 63,
        [EnumMember]
        SalesLeadType = 64,
        [EnumMember]
        SalesLeadTypeLocalization = 65,
        [EnumMember]
        CertificationCase = 66,
        [EnumMember]
        DimensionerType = 67,
        [EnumMember]
        DimensionerTypeLocalization = 68,
        [EnumMember]
        DeviceDimensioningConfiguration = 69,
        [EnumMember]
        ModelDimensioningConfiguration = 70,
        [EnumMember]
        BarcodeInstrumentType = 71,
        [EnumMember]
        BarcodeInstrumentTypeLocalization = 72,
        [EnumMember]
        DeviceBarcodeConfiguration = 73,
        [EnumMember]
        ModelBarcodeConfiguration = 74,
        /// <summary>
        /// CountryLocalization and StateProvinceLocalization sit at 75 and 76, far from Country at
        /// 21 and StateProvince at 22.
        /// </summary>
        [EnumMember]
        CountryLocalization = 75,
        [EnumMember]
        StateProvinceLocalization = 76,
        [EnumMember]
        SparePartOrder = 77,
        [EnumMember]
        ShipToType = 78,
        [EnumMember]
        ShipToTypeLocalization = 79,
        [EnumMember]
        ShippingMethod = 80,
        [EnumMember]
        ShippingMethodLocalization = 81,
        [EnumMember]
        ContactFunction = 82,
        [EnumMember]
        ContactFunctionLocalization = 83,
        [EnumMember]
        Gender = 84,
        [EnumMember]
        GenderLocalization = 85,
        [EnumMember]
        Month = 86,
        [EnumMember]
        MonthLocalization = 87,
        [EnumMember]
        ContractChangeType = 88,
        [EnumMember]
        ContractChangeTypeLocalization = 89,
        [EnumMember]
        ContractChangePriority = 90,
        [EnumMember]
        ContractChangePriorityLocalization = 91,
        [EnumMember]
        ContractType = 92,
        [EnumMember]
        ContractTypeLocalization = 93,
        [EnumMember]
        ServiceSubStatusChangeReason = 94,
        [EnumMember]
        ServiceSubStatusChangeReasonLocalization = 95,
        [EnumMember]
        TestSampleLeadType = 96,
        [EnumMember]
        TestSampleLeadTypeLocalization = 97,
        [EnumMember]
        TestSampleLeadMaterial = 98,
        [EnumMember]
        TestSampleLeadMaterialLocalization = 99,
        /// <summary>
        /// TestSampleLeadMaterialSize has no Localization entry, unlike the lead type and lead
        /// material entries before it.
        /// </summary>
        [EnumMember]
        TestSampleLeadMaterialSize = 100,
        [EnumMember]
        DeviceAutomaticWeighingConfiguration = 101,
        [EnumMember]
        ModelAutomaticWeighingConfiguration = 102,
        [EnumMember]
        AutomaticWeighingType = 103,
        [EnumMember]
        AutomaticWeighingTypeLocalization = 104,
        /// <summary>
        /// Values 105 through 109 are unused, so ContactTitle at 110 follows
        /// AutomaticWeighingTypeLocalization at 104.
        /// </summary>
        [EnumMember]
        ContactTitle = 110,
        [EnumMember]
        EnvironmentalFactor =111,
        [EnumMember]
        EnvironmentalFactorLocalization = 112,
        /// <summary>
        /// This is the highest value. A new member needs a name and a number not used above: two
        /// names with the same number compare equal in C#, and reusing a name does not compile.
        /// </summary>
        [EnumMember]
        DeviceEnvironmentalFactor = 113
    }
}
