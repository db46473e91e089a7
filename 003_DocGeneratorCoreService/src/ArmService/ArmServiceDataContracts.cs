// The data contracts of the ARM service (DSMApplication.Service.V1.Models, hosted by DSM) as the service
// reference of this client sees them: the members DocGenerator reads and writes.
namespace DocGenerator.Core.Service.ArmService
{
    using System;
    using System.Collections.Generic;

    [System.Runtime.Serialization.DataContractAttribute(Name = "Device", Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public partial class Device
    {
        /// <summary>
        /// No Name is given, so each data member is matched on the wire by its member name.
        /// Renaming Id or any member below still compiles but stops it matching the service.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long Id { get; set; }
        /// <summary>
        /// Customer ids are text here, unlike the numeric device Id; the nested Customer below
        /// carries its own CustomerId as well.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerName { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SerialNumber { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ModelName { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AlternateModelName { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Manufacturer { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AssetNumber { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Location { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Building { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Floor { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Room { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ModelType { get; set; }
        /// <summary>
        /// DataHasChanged, DataIsNew and ChangesExist are plain serialized flags. When absent from
        /// a payload they read as false, because no member here is marked IsRequired.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DataHasChanged { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DataIsNew { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ChangesExist { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AlternateAssetId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TerminalSerialNumber { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProposedSerialNumber { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SoftwareVersion { get; set; }
        /// <summary>
        /// WarrantyEndDate is a public field, not a property. DataMember serializes fields in the
        /// same way, but data binding in WPF sees only properties.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime? WarrantyEndDate;
        /// <summary>
        /// Also a field, and nullable, so a missing start date stays null rather than
        /// DateTime.MinValue.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime? WarrantyStartDate;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsWeighing { get; set; }
        /// <summary>
        /// The nested Customer contract is serialized inline with the device and is null when the
        /// payload carries none.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Customer Customer { get; set; }
        /// <summary>
        /// Another public field; null is written as a nil element, because EmitDefaultValue is left
        /// at its default.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime? PurchaseDate;
        /// <summary>
        /// Nullable dates let an unknown date stay null instead of DateTime.MinValue.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime? InstallDate { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime? OutOfServiceDate { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime? LastMaintenanceDate { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastMaintenanceTechnician { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MTReferenceProduct { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ReferenceProductDescription { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerCostCenter { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SystemName { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LegalForTrade { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ConfigurationNotes { get; set; }
        /// <summary>
        /// A public field holding the device's events. The serializer runs no constructors, so when
        /// the payload omits it the list is null, not empty.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<ServiceEvent> ServiceEvents;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DepartmentName { get; set; }
        /// <summary>
        /// iObjectNote1 to iObjectNote3 must keep their exact spelling, because the member name is
        /// the wire name.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string iObjectNote1 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string iObjectNote2 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string iObjectNote3 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SystemRegistrationNumber { get; set; }
        /// <summary>
        /// Read as false when missing, like every non-nullable bool in these contracts.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsGenericModel { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "Customer", Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public partial class Customer
    {
        /// <summary>
        /// Customer follows the same name-as-wire-name rule; absent members keep their defaults,
        /// null for strings and false for flags.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name2 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name3 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name4 { get; set; }
        /// <summary>
        /// Name and address lines are separate members, and nothing in this contract joins them.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Address1 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Address2 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Address3 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Address4 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Address5 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string City { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StateProvince { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostalCode { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Country { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Phone { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Contact { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DataHasChanged { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DataIsNew { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ChangesExist { get; set; }
        /// <summary>
        /// Although Email is last in code, DataContractSerializer orders members alphabetically
        /// when no Order is given, so reordering members here does not change the wire format.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Email { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "ServiceDocumentQueue", Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public partial class ServiceDocumentQueue
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PdfPath { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DataFilePath { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SerialNumber { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Status { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so it reads as DateTime.MinValue when absent from the payload.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime LastUpdated { get; set; }
        /// <summary>
        /// Links the queue entry to a device by the device's numeric Id.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long DeviceId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServiceTools ServiceTool { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime DateCreated { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FilePath { get; set; }
        /// <summary>
        /// The small contract below, carrying a SystemName and a DisplayName.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServiceDocumentType ServiceDocumentType { get; set; }
        /// <summary>
        /// IsCanceled, IsPrinted and IsTransferred are independent flags, each false when missing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsCanceled { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPrinted { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsTransferred { get; set; }
        /// <summary>
        /// The entry's own numeric key, separate from DocumentId, which is text.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long Id { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "ServiceDocumentType", Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public partial class ServiceDocumentType
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SystemName { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "ServiceEvent", Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public partial class ServiceEvent
    {
        /// <summary>
        /// The accessors are written set before get, which changes nothing for serialization.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EventName { set; get; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime TimeStamp { set; get; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string File { set; get; }
        /// <summary>
        /// Nullable, so an event can carry true, false or no result at all.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? Result { set; get; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TechnicianId { set; get; }
        /// <summary>
        /// A plain int, 0 when the payload omits it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SequenceNumber { set; get; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SerialNumber { set; get; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerId { set; get; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentLocation { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "Specification", Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecificationExtended))]
    public partial class Specification
    {
        /// <summary>
        /// The KnownType on Specification lets a payload typed as Specification hold a
        /// SpecificationExtended, recognised by its xsi:type and read back as the derived class.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long Id { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long DeviceId { get; set; }
        /// <summary>
        /// ServerId is nullable while Id and DeviceId are not, so a missing ServerId stays null
        /// where the others default to 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long? ServerId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Certificate { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Source { get; set; }
        /// <summary>
        /// Data is an opaque string to these contracts, and nothing here parses it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDeleted { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "SpecificationExtended", Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public partial class SpecificationExtended : Specification
    {
        /// <summary>
        /// The whole Device contract travels inline, so serializing an extended specification also
        /// serializes that device's Customer and ServiceEvents when they are set.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Device Device { get; set; }
        /// <summary>
        /// Non-nullable, so DateTime.MinValue when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime DatePerformed { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ReportId { get; set; }
        /// <summary>
        /// ReportType, like ReportId, is free text with no check in the contract.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ReportType { get; set; }
    }
}
