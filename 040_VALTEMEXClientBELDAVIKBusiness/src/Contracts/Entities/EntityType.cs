namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Kind of local entity that has changes waiting to be uploaded. IDataUpdateTrackingProcess
    /// parses the names the GetChangedEntities query returns into these members, so each member is
    /// spelled like the entity it stands for.
    /// </summary>
    public enum EntityType
    {
        ApplicationSetting,
        Assignment,
        CertificationCase,
        Customer,
        Device,
        DeviceBarcodeConfiguration,
        DeviceDimensioningConfiguration,
        DeviceEnvironmentalFactors,
        DeviceWeighingConfiguration,
        Equipment,
        EventLogEntry,
        Manufacturer,
        Model,
        ProposedCustomerChange,
        SalesLead,
        ServiceEvent,
        Specification
    }
}
