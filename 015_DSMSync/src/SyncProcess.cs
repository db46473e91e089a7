/*
 * Lists the kinds of data the sync handles, from devices, customers and spare parts to their
 * localization tables and lookup lists such as months, genders and contract types.
 */
namespace DSMSync
{
    public enum SyncProcess
    {
        /// <summary>
        /// No values are given, so ActivityLog is 0, Device is 1 and so on; inserting or reordering
        /// members shifts the numbers of every later member.
        /// </summary>
        ActivityLog,
        Device,
        Equipment,
        Reporting,
        ServiceEvent,
        ServiceHierarchy,
        SparePartLocalization,
        Model,
        Customer,
        CalibrationAndMeasurementCapabilities,
        ShippingMethod,
        ShippingMethodLocalization,
        ShipToType,
        ShipToTypeLocalization,
        SparePart,
        SparePartOrder,
        SparePartDetail,
        SparePartSerialNumber,
        SparePartOrderStatusCheck,
        ContactFunction,
        ContactFunctionLocalization,
        ContactChange,
        Gender,
        GenderLocalization,
        DeviceBarcodeConfiguration,
        DeviceDimensioningConfiguration,
        DeviceWeighingConfiguration,
        DeviceAutomaticWeighingConfiguration,
        ModelAutomaticWeighingConfiguration,
        ProposedCustomerChange,
        Specification,
        Month,
        MonthLocalization,
        ContractChangeType,
        ContractChangeTypeLocalization,
        ContractChangePriority,
        ContractChangePriorityLocalization,
        ContractType,
        ContractTypeLocalization,
        ServiceSubStatusChangeReason,
        ServiceSubStatusChangeReasonLocalization,
        EventLog,
        StateProvinceLocalization
    }
}
