/*
 * Device entity for one installed item. It holds the item's serial and asset numbers, the customer
 * and model it is tied to, its manufacturer, service hierarchy and sales organization, and where
 * it sits by building, floor and room. It also carries software and hardware identifiers, several
 * free-text note fields, and dates for purchase, install, warranty, going out of service, last
 * maintenance and verification. Every reference is typed by an interface, so any implementation of
 * ICustomer, IModel and the others can be attached. Like the other entities, it gets its Id and
 * Save from DataEntityBase.
 */
#region Using statements
using System;
using System.Collections.Generic;
using System.Security.Principal;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Device : DataEntityBase<IDevice>, IDevice
    {
        /// <summary>
        /// Nullable and separate from the inherited Id, so a device can have an Id while this stays
        /// null.
        /// </summary>
        public virtual long? ServerId { get; set; }
        public virtual string SerialNumber { get; set; }
        /// <summary>
        /// Customer holds the current customer. ProposedCustomer and ProposedSerialNumber further
        /// down hold separate proposed values, and nothing here copies one into the other.
        /// </summary>
        public virtual ICustomer Customer { get; set; }
        public virtual IModel Model { get; set; }
        public virtual string Description { get; set; }
        public virtual string AssetNumber { get; set; }
        public virtual string LocationNotes { get; set; }
        /// <summary>
        /// A plain flag: no logic in this class sets or clears it.
        /// </summary>
        public virtual bool DataHasChanged { get; set; }
        public virtual string MTReferenceProduct { get; set; }
        public virtual string Building { get; set; }
        public virtual string Floor { get; set; }
        public virtual string Room { get; set; }
        public virtual string SystemName { get; set; }
        public virtual string SystemId { get; set; }
        public virtual string SoftwareVersion { get; set; }
        public virtual string SystemRegistrationNumber { get; set; }
        /// <summary>
        /// SpecialEnvironmentFactor, LegalForTrade and later IsUnderContract are non-nullable
        /// bools, so on a new device they read false until set.
        /// </summary>
        public virtual bool SpecialEnvironmentFactor { get; set; }
        public virtual bool LegalForTrade { get; set; }
        /// <summary>
        /// Every date on the device is nullable, so a date that was never given reads as null
        /// rather than as a default DateTime.
        /// </summary>
        public virtual DateTime? PurchaseDate { get; set; }
        public virtual DateTime? InstallDate { get; set; }
        public virtual DateTime? WarrantyStartDate { get; set; }
        public virtual DateTime? WarrantyEndDate { get; set; }
        public virtual DateTime? OutOfServiceDate { get; set; }
        public virtual DateTime? LastMaintenanceDate { get; set; }
        public virtual string LastMaintenanceTechnician { get; set; }
        public virtual string iBaseNote1 { get; set; }
        public virtual string iBaseNote2 { get; set; }
        public virtual string iBaseNote3 { get; set; }
        public virtual string TerminalSerialNumber { get; set; }
        public virtual string TerminalType { get; set; }
        public virtual string PrinterSerialNumber { get; set; }
        public virtual string ProductId { get; set; }
        public virtual string TechnicianMemoField { get; set; }
        public virtual string InternalIdentificationNumber { get; set; }
        public virtual string StarESoftwareVersion { get; set; }
        public virtual string ModuleId { get; set; }
        public virtual string Hardlock { get; set; }
        public virtual string InternalInspectionNumber { get; set; }
        public virtual string PlatformVersion { get; set; }
        public virtual string Branding { get; set; }
        public virtual string ModuleSerialNumber { get; set; }
        public virtual string PsuSerialNumber { get; set; }
        public virtual string Frequency { get; set; }
        public virtual string Stagger { get; set; }
        public virtual string RejectType { get; set; }
        public virtual string AlternateModelName { get; set; }
        public virtual string DepartmentName { get; set; }
        public virtual string DepartmentId { get; set; }
        public virtual string CustomerCostCenter { get; set; }
        public virtual ICustomer ProposedCustomer { get; set; }
        public virtual string ProposedSerialNumber { get; set; }
        public virtual string SapiObjectId { get; set; }
        public virtual string ConfigurationNotes { get; set; }
        /// <summary>
        /// The device keeps its own Manufacturer reference even though Model also has one. The two
        /// are independent, and nothing here keeps them equal.
        /// </summary>
        public virtual IManufacturer Manufacturer { get; set; }
        public virtual string ReferenceProductDescription { get; set; }
        public virtual IServiceHierarchy ServiceHierarchy { get; set; }
        /// <summary>
        /// This single code string sits beside the SpecialEnvironmentFactor flag and the
        /// DeviceEnvironmentalFactors list, and this class does not relate the three.
        /// </summary>
        public virtual string EnvironmentalCode { get; set; }
        public virtual string AlternateAssetID { get; set; }
        public virtual string iObjectNote1 { get; set; }
        public virtual string iObjectNote2 { get; set; }
        public virtual string iObjectNote3 { get; set; }
        public virtual bool IsUnderContract { get; set; }
        public virtual string IpAddress { get; set; }
        public virtual DateTime? VerifiedUntilDate { get; set; }
        public virtual ISalesOrg SalesOrg { get; set; }

        public virtual string StickerId { get; set; }
        /// <summary>
        /// Null on a new device, because no constructor here creates the list.
        /// </summary>
        public virtual IList<IDeviceEnvironmentalFactor> DeviceEnvironmentalFactors { get; set; }
    }
}
