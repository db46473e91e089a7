/*
 * Flat property bag describing one device: server keys, location, identifiers of attached hardware
 * and software, lifecycle and warranty dates, free-text notes and contract status. It has no
 * constructor or logic, so every property starts at its default (null for strings, nullable keys
 * and dates, false for flags). Nothing checks values or the consistency between them.
 */
using System;

namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class DeviceContract
    {
        /// <summary>
        /// A null ServerId, CustomerServerId or ModelServerId is an unset key, so callers must
        /// check HasValue before using any of them as a numeric id.
        /// </summary>
        public long? ServerId { get; set; }
        public string SerialNumber { get; set; }
        public long? CustomerServerId { get; set; }
        public long? ModelServerId { get; set; }
        public string Description { get; set; }
        public string AssetNumber { get; set; }
        public string LocationNotes { get; set; }
        /// <summary>
        /// Plain flag that nothing in this class sets when other properties change, so whoever
        /// edits the contract must set it.
        /// </summary>
        public bool DataHasChanged { get; set; }
        public string MTReferenceProduct { get; set; }
        public string Building { get; set; }
        public string Floor { get; set; }
        public string Room { get; set; }
        public string SystemName { get; set; }
        public string SystemId { get; set; }
        public string SoftwareVersion { get; set; }
        public string SystemRegistrationNumber { get; set; }
        public bool SpecialEnvironmentFactor { get; set; }
        public bool LegalForTrade { get; set; }
        /// <summary>
        /// This and the five dates that follow start at null, and no ordering between them, such as
        /// start before end, is enforced.
        /// </summary>
        public DateTime? PurchaseDate { get; set; }
        public DateTime? InstallDate { get; set; }
        public DateTime? WarrantyStartDate { get; set; }
        public DateTime? WarrantyEndDate { get; set; }
        public DateTime? OutOfServiceDate { get; set; }
        public DateTime? LastMaintenanceDate { get; set; }
        public string LastMaintenanceTechnician { get; set; }
        public string Note1 { get; set; }
        public string Note2 { get; set; }
        public string Note3 { get; set; }
        public string iBaseNote1 { get; set; }
        public string iBaseNote2 { get; set; }
        public string iBaseNote3 { get; set; }
        public string TerminalSerialNumber { get; set; }
        public string TerminalType { get; set; }
        public string PrinterSerialNumber { get; set; }
        public string ProductId { get; set; }
        public string TechnicianMemoField { get; set; }
        public string InternalIdentificationNumber { get; set; }
        public string StarESoftwareVersion { get; set; }
        public string ModuleId { get; set; }
        public string Hardlock { get; set; }
        public string InternalInspectionNumber { get; set; }
        public string PlatformVersion { get; set; }
        public string Branding { get; set; }
        public string ModuleSerialNumber { get; set; }
        public string PsuSerialNumber { get; set; }
        public string Frequency { get; set; }
        public string Stagger { get; set; }
        public string RejectType { get; set; }
        public string AlternateModelName { get; set; }
        public string DepartmentName { get; set; }
        public string DepartmentId { get; set; }
        public string CustomerCostCenter { get; set; }
        /// <summary>
        /// The proposed values sit beside CustomerServerId and SerialNumber rather than replacing
        /// them, so current and proposed values travel together.
        /// </summary>
        public long? ProposedCustomerServerId { get; set; }
        public string ProposedSerialNumber { get; set; }
        public string SapiObjectId { get; set; }
        public string ConfigurationNotes { get; set; }
        public string ManufacturerName { get; set; }
        public string ReferenceProductDescription { get; set; }
        public string ServiceHierarchySapID { get; set; }
        public string EnvironmentalCode { get; set; }
        public string AlternateAssetID { get; set; }
        public string iObjectNote1 { get; set; }
        public string iObjectNote2 { get; set; }
        public string iObjectNote3 { get; set; }
        /// <summary>
        /// Non-nullable, so a missing value reads as false.
        /// </summary>
        public bool IsUnderContract { get; set; }
        /// <summary>
        /// Held as plain text; no address format is checked.
        /// </summary>
        public string IpAddress { get; set; }
        public DateTime? VerifiedUntilDate { get; set; }
        public string SalesOrgCode { get; set; }
        public string SalesOrgServiceProvider { get; set; }
    }
}
