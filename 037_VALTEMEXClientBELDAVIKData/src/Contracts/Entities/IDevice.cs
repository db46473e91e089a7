/*
 * Installed device record holding its serial number, owning customer, model, manufacturer and
 * location in a site, plus legal-for-trade and contract flags. It also holds lifecycle dates,
 * notes, a service hierarchy, a sales org and linked environmental factors. Many free-text fields
 * identify terminals, printers, modules and software. Like the customer entity, it has a nullable
 * ServerId and a DataHasChanged flag.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDevice : IEntity, IEntity<IDevice>
    {
        /// <summary>
        /// Nullable long, so a device can exist without a server id.
        /// </summary>
        long? ServerId { get; set; }
        string SerialNumber { get; set; }
        ICustomer Customer { get; set; }
        string AlternateModelName { get; set; }
        IModel Model { get; set; }
        string MTReferenceProduct { get; set; }
        string Building { get; set; }
        string Floor { get; set; }
        string Room { get; set; }
        string AssetNumber { get; set; }
        string SoftwareVersion { get; set; }
        string SystemRegistrationNumber { get; set; }
        bool LegalForTrade { get; set; }
        bool DataHasChanged { get; set; }

        /// <summary>
        /// All lifecycle dates here are nullable DateTime, so any of them may be unset.
        /// </summary>
        DateTime? PurchaseDate { get; set; }
        DateTime? InstallDate { get; set; }
        DateTime? WarrantyStartDate { get; set; }
        DateTime? WarrantyEndDate { get; set; }
        DateTime? OutOfServiceDate { get; set; }
        DateTime? LastMaintenanceDate { get; set; }
        string LastMaintenanceTechnician { get; set; }

        /// <summary>
        /// iBaseNote1 to 3 and iObjectNote1 to 3 further down are two separate sets of three
        /// free-text notes.
        /// </summary>
        string iBaseNote1 { get; set; }
        string iBaseNote2 { get; set; }
        string iBaseNote3 { get; set; }

        string TerminalSerialNumber { get; set; }
        string TerminalType { get; set; }
        string PrinterSerialNumber { get; set; }
        string ProductId { get; set; }
        string TechnicianMemoField { get; set; }
        string InternalIdentificationNumber { get; set; }
        string StarESoftwareVersion { get; set; }
        string ModuleId { get; set; }
        string Hardlock { get; set; }
        string InternalInspectionNumber { get; set; }
        string PlatformVersion { get; set; }
        string Branding { get; set; }
        string ModuleSerialNumber { get; set; }
        string PsuSerialNumber { get; set; }
        /// <summary>
        /// Frequency is a string here, unlike the int Frequency on IContractServicePlan.
        /// </summary>
        string Frequency { get; set; }
        string Stagger { get; set; }
        string RejectType { get; set; }
        string DepartmentName { get; set; }
        string DepartmentId { get; set; }
        string CustomerCostCenter { get; set; }
        string LocationNotes { get; set; }
        string SystemName { get; set; }
        string SystemId { get; set; }
        /// <summary>
        /// The proposed customer and serial number are held apart from the current Customer and
        /// SerialNumber.
        /// </summary>
        ICustomer ProposedCustomer { get; set; }
        string ProposedSerialNumber { get; set; }
        string SapiObjectId { get; set; }
        string ConfigurationNotes { get; set; }
        IManufacturer Manufacturer { get; set; }
        string ReferenceProductDescription { get; set; }
        IServiceHierarchy ServiceHierarchy { get; set; }
        /// <summary>
        /// Environmental factors are reached through IDeviceEnvironmentalFactor link entities, and
        /// each link has its own synchronized and deleted flags.
        /// </summary>
        IList<IDeviceEnvironmentalFactor> DeviceEnvironmentalFactors { get; set; }
        string AlternateAssetID { get; set; }
        string iObjectNote1 { get; set; }
        string iObjectNote2 { get; set; }
        string iObjectNote3 { get; set; }
        bool IsUnderContract { get; set; }
        string IpAddress { get; set; }
        string StickerId { get; set; }
        /// <summary>
        /// Nullable, unlike the LegalForTrade flag, so it may be unset.
        /// </summary>
        DateTime? VerifiedUntilDate { get; set; }
        ISalesOrg SalesOrg { get; set; }
    }
}
