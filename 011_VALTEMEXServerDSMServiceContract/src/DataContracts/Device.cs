/*
 * A full device record: identity numbers, location within a site, install, warranty, maintenance
 * and verification dates, software versions, and the owning customer, model and service providers.
 * Customer and ProposedCustomer embed whole Customer objects, and Model and SalesOrg embed other
 * contracts, so serializing a Device serializes those graphs too. Every member except GroupName
 * carries DataMember, and property names become the wire names.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class Device
    {
        [DataMember]
        public string AlternateAssetID { get; set; }

        [DataMember]
        public string AlternateModelName { get; set; }

        [DataMember]
        public string AssetNumber { get; set; }

        [DataMember]
        public string Branding { get; set; }

        [DataMember]
        public string Building { get; set; }

        [DataMember]
        public string ConfigurationNotes { get; set; }

        /// <summary>
        /// Embeds the whole Customer, including its address lines and service provider list. A null
        /// value is written as a nil element.
        /// </summary>
        [DataMember]
        public Customer Customer { get; set; }

        [DataMember]
        public string CustomerCostCenter { get; set; }

        /// <summary>
        /// A plain flag that nothing in this class sets. Its value comes only from whoever builds
        /// the object or deserializes it.
        /// </summary>
        [DataMember]
        public bool DataHasChanged { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public string DepartmentName { get; set; }

        [DataMember]
        public string EnvironmentalCode { get; set; }

        [DataMember]
        public string Floor { get; set; }

        /// <summary>
        /// Text here, while ContractServicePlan.Frequency is an int.
        /// </summary>
        [DataMember]
        public string Frequency { get; set; }

        /// <summary>
        /// Has no DataMember, so DataContractSerializer drops it and a received Device has
        /// GroupName null, as with Customer.GroupName.
        /// </summary>
        public string GroupName { get; set; }

        [DataMember]
        public string Hardlock { get; set; }

        [DataMember]
        public string iBaseNote1 { get; set; }

        [DataMember]
        public string iBaseNote2 { get; set; }

        [DataMember]
        public string iBaseNote3 { get; set; }

        /// <summary>
        /// Can be null; a null value is serialized as nil rather than as a date. The other
        /// DateTime? members here behave the same way.
        /// </summary>
        [DataMember]
        public DateTime? InstallDate { get; set; }

        [DataMember]
        public string InternalIdentificationNumber { get; set; }

        [DataMember]
        public string InternalInspectionNumber { get; set; }

        [DataMember]
        public string iObjectNote1 { get; set; }

        [DataMember]
        public string iObjectNote2 { get; set; }

        [DataMember]
        public string iObjectNote3 { get; set; }

        [DataMember]
        public string IpAddress { get; set; }

        [DataMember]
        public string StickerId { get; set; }

        /// <summary>
        /// A bool, so a missing element reads as false.
        /// </summary>
        [DataMember]
        public bool IsUnderContract { get; set; }

        [DataMember]
        public DateTime? LastMaintenanceDate { get; set; }

        [DataMember]
        public string LastMaintenanceTechnician { get; set; }

        [DataMember]
        public bool LegalForTrade { get; set; }

        [DataMember]
        public string Location { get; set; }

        [DataMember]
        public string ManufacturerName { get; set; }

        [DataMember]
        public Model Model { get; set; }

        [DataMember]
        public string ModuleId { get; set; }

        [DataMember]
        public string ModuleSerialNumber { get; set; }

        [DataMember]
        public string MTReferenceProduct { get; set; }

        /// <summary>
        /// Obsolete only raises compiler warnings where code uses these three notes. Because
        /// DataMember is still present, they are still serialized.
        /// </summary>
        [DataMember]
        [Obsolete("This will be removed in the next release.")]
        public string Note1 { get; set; }

        [DataMember]
        [Obsolete("This will be removed in the next release.")]
        public string Note2 { get; set; }

        [DataMember]
        [Obsolete("This will be removed in the next release.")]
        public string Note3 { get; set; }

        [DataMember]
        public DateTime? OutOfServiceDate { get; set; }

        [DataMember]
        public string PlatformVersion { get; set; }

        [DataMember]
        public string PrinterSerialNumber { get; set; }

        [DataMember]
        public string ProductId { get; set; }

        /// <summary>
        /// A second embedded Customer next to Customer; when it is set, it is serialized in full.
        /// </summary>
        [DataMember]
        public Customer ProposedCustomer { get; set; }

        /// <summary>
        /// A separate member from SerialNumber, and nothing in this class copies one into the
        /// other.
        /// </summary>
        [DataMember]
        public string ProposedSerialNumber { get; set; }

        [DataMember]
        public string PsuSerialNumber { get; set; }

        [DataMember]
        public DateTime? PurchaseDate { get; set; }

        [DataMember]
        public string ReferenceProductDescription { get; set; }

        [DataMember]
        public string RejectType { get; set; }

        [DataMember]
        public string Room { get; set; }

        [DataMember]
        public string SapiObjectId { get; set; }

        /// <summary>
        /// A plain long that defaults to zero when absent, whereas ServerId below is nullable.
        /// </summary>
        [DataMember]
        public long SequenceNumber { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public long? ServerId { get; set; }

        [DataMember]
        public string ServiceHierarchySapId { get; set; }

        /// <summary>
        /// Has no initializer, so the list is null unless it is set; each entry is a
        /// ServiceTerritoryData.
        /// </summary>
        [DataMember]
        public IList<ServiceTerritoryData> ServiceProviders { get; set; }

        [DataMember]
        public string SoftwareVersion { get; set; }

        [DataMember]
        public string Stagger { get; set; }

        [DataMember]
        public string StarESoftwareVersion { get; set; }

        [DataMember]
        public string SystemName { get; set; }

        [DataMember]
        public string SystemRegistrationNumber { get; set; }

        [DataMember]
        public string TechnicianMemoField { get; set; }

        [DataMember]
        public string TerminalSerialNumber { get; set; }

        [DataMember]
        public string TerminalType { get; set; }

        /// <summary>
        /// This and the warranty dates below are nullable, so each of them can be missing on its
        /// own.
        /// </summary>
        [DataMember]
        public DateTime? VerifiedUntilDate { get; set; }

        [DataMember]
        public DateTime? WarrantyEndDate { get; set; }

        [DataMember]
        public DateTime? WarrantyStartDate { get; set; }

        /// <summary>
        /// EmitDefaultValue false leaves SalesOrg out of the output when it is null. IsRequired
        /// false lets a payload without it deserialize, leaving it null.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public ServiceSalesOrgData SalesOrg { get; set; }
    }
}
