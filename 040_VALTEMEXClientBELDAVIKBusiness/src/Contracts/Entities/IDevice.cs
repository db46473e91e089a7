namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;
    using VALTEMEX.Data.Core.DomainDriven;

    /// <summary>
    /// Interface of settings related to the serial number. 
    /// </summary>
    public interface IDevice : IEntity<IDevice>, IValidate
    {
        /// <summary>
        /// Gets or sets ID that is used to identify device in server database.
        /// </summary>
        long? ServerId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets serial number.
        /// </summary>
        string SerialNumber
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets alternative name of a device.
        /// </summary>
        string AlternateModelName
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets customer entity.
        /// </summary>
        ICustomer Customer
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets model entity.
        /// </summary>
        IModel Model
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets reference product. 
        /// </summary>
        string MTReferenceProduct
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets building that contains device.
        /// </summary>
        string Building
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets floor.
        /// </summary>
        string Floor
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets room where device is installed.
        /// </summary>
        string Room
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets asset number.
        /// </summary>
        string AssetNumber
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets department name where the device is.
        /// </summary>
        string DepartmentName
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets department id where the device is.
        /// </summary>
        string DepartmentId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets cost center code of customer.
        /// </summary>
        string CustomerCostCenter
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets note about device location.
        /// </summary>
        string LocationNotes
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets system name.
        /// </summary>
        string SystemName
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets system id.
        /// </summary>
        string SystemId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets installed software version.
        /// </summary>
        string SoftwareVersion
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets system registration number.
        /// </summary>
        string SystemRegistrationNumber
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device is legalized.
        /// </summary>
        bool LegalForTrade
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets date of purchase.
        /// </summary>
        DateTime? PurchaseDate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets date of installation.
        /// </summary>
        DateTime? InstallDate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets warranty start date.
        /// </summary>
        DateTime? WarrantyStartDate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets warranty end date.
        /// </summary>
        DateTime? WarrantyEndDate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a date of moving out of service.
        /// </summary>
        DateTime? OutOfServiceDate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a date of last maintenance.
        /// </summary>
        DateTime? LastMaintenanceDate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a name of a technician who made last maintenance visit.
        /// </summary>
        string LastMaintenanceTechnician
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets iBase note.
        /// </summary>
        string iBaseNote1
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets iBase note.
        /// </summary>
        string iBaseNote2
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets iBase note.
        /// </summary>
        string iBaseNote3
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets terminal's serial number.
        /// </summary>
        string TerminalSerialNumber
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets terminal type.
        /// </summary>
        string TerminalType
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets printer serial number.
        /// </summary>
        string PrinterSerialNumber
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets product id.
        /// </summary>
        string ProductId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets service notes.
        /// </summary>
        string TechnicianMemoField
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets internal identification number.
        /// </summary>
        string InternalIdentificationNumber
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets STARe software version.
        /// </summary>
        string StarESoftwareVersion
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets module ID.
        /// </summary>
        string ModuleId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets hardlock &lt;HwId&gt;;&lt;LpId&gt;
        /// </summary>
        string Hardlock
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets internal inspection number.
        /// </summary>
        string InternalInspectionNumber
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets platform version.
        /// </summary>
        string PlatformVersion
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets branding.
        /// </summary>
        string Branding
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets module serial number.
        /// </summary>
        string ModuleSerialNumber
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets psu serial number.
        /// </summary>
        string PsuSerialNumber
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets frequency.
        /// </summary>
        string Frequency
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets stagger.
        /// </summary>
        string Stagger
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets reject type.
        /// </summary>
        string RejectType
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets proposed customer.
        /// </summary>
        ICustomer ProposedCustomer
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets proposed serial number.
        /// </summary>
        string ProposedSerialNumber
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets SAP object identifier (it can be deviceis or alternateassetid).
        /// </summary>
        string SapiObjectId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets configuration notes.
        /// </summary>
        string ConfigurationNotes
        {
            get; set;
        }

        /// <summary>
        /// Manufacturer of the device, held as its own entity rather than inferred from the model.
        /// </summary>
        IManufacturer Manufacturer
        {
            get; set;
        }

        /// <summary>
        /// Free-text description of the reference product, kept next to MTReferenceProduct.
        /// </summary>
        string ReferenceProductDescription
        {
            get; set;
        }

        /// <summary>
        /// Service hierarchy entity the device is placed under.
        /// </summary>
        IServiceHierarchy ServiceHierarchy
        {
            get; set;
        }

        /// <summary>
        /// Environmental factors linked to this device; this is a mutable list, so an
        /// implementation may expose null or empty when none are set.
        /// </summary>
        IList<IEnvironmentalFactor> EnvironmentalFactors
        {
            get; set;
        }

        /// <summary>
        /// Alternate asset identifier, kept as text like the other identifiers here.
        /// </summary>
        string AlternateAssetID
        {
            get; set;
        }

        /// <summary>
        /// iObject note; three parallel slots, separate from the iBase notes above.
        /// </summary>
        string iObjectNote1
        {
            get; set;
        }

        string iObjectNote2
        {
            get; set;
        }

        string iObjectNote3
        {
            get; set;
        }

        /// <summary>
        /// Read-only; implementations compute it rather than callers setting it. It is separate
        /// from the settable DataHasChanged below.
        /// </summary>
        bool HasChanges
        {
            get;
        }

        /// <summary>
        /// Read-only text for display, derived by the implementation rather than stored.
        /// </summary>
        string DisplayedSerialNumber
        {
            get;
        }

        /// <summary>
        /// Read-only customer location number for display; there is no matching setter on this
        /// interface.
        /// </summary>
        string DisplayedCustomerLocationNumber
        {
            get;
        }

        /// <summary>
        /// Read-only customer name for display, derived by the implementation.
        /// </summary>
        string DisplayedCustomerName
        {
            get;
        }

        /// <summary>
        /// Flag showing whether the device is under contract; it is a plain bool, so it is false
        /// until set.
        /// </summary>
        bool IsUnderContract
        {
            get; set;
        }

        /// <summary>
        /// IP address held as text, with no format enforced by this contract.
        /// </summary>
        string IpAddress
        {
            get; set;
        }

        /// <summary>
        /// Nullable so that a device never verified can be told apart from any real date.
        /// </summary>
        DateTime? VerifiedUntilDate
        {
            get; set;
        }

        /// <summary>
        /// Settable change flag, distinct from the read-only HasChanges.
        /// </summary>
        bool DataHasChanged
        {
            get; set;
        }

        /// <summary>
        /// Sales organisation the device belongs to.
        /// </summary>
        ISalesOrg SalesOrg { get; set; }

        /// <summary>
        /// Sticker identifier, held as free text.
        /// </summary>
        string StickerId { get; set; }
    }
}
