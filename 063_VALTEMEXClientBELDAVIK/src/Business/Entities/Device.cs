/*
 * Device record carrying identity, customer links, location, dates, notes and configuration
 * values, nearly all stored through DataChangeCheck. A differing assignment raises DataHasChanged
 * until ResetDataHasChanged clears it, while ServerId and SalesOrg are auto-properties and never
 * raise it. A second, independent notion of change comes from ProposedCustomer and
 * ProposedSerialNumber. HasChanges reports those two, and the Displayed properties prefer them
 * over Customer and SerialNumber. Validate checks only that SerialNumber is present.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class Device : DataChangedEntityBase<IDevice>, IDevice
    {
        /// <summary>
        /// Same shape as Customer.Validate: it begins valid and fails only on a missing
        /// SerialNumber, adding one message keyed SerialNumberRequired. A device with a
        /// ProposedSerialNumber but no SerialNumber still fails, because only SerialNumber is
        /// checked.
        /// </summary>
        public override ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult { IsValid = true };

            // IsNullOrEmpty rejects null and empty strings but lets whitespace through, so a
            // SerialNumber of a single space counts as present.
            if (string.IsNullOrEmpty(this.SerialNumber))
            {
                result.IsValid = false;
                result.AddMessage(new ValidationMessage { Entity = this, Key = "SerialNumberRequired", Message = "Serial Number is required" });
            }
            return result;
        }

        /// <summary>
        /// Nullable auto-property outside change tracking; assigning it leaves DataHasChanged
        /// untouched.
        /// </summary>
        public long? ServerId { get; set; }

        /// <summary>
        /// Holds the value Validate requires and the one DisplayedSerialNumber falls back to.
        /// Changing it raises DataHasChanged but never affects HasChanges.
        /// </summary>
        private string _serialNumber;
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { DataChangeCheck(ref _serialNumber, value); }
        }

        /// <summary>
        /// Reference to the current customer. DataChangeCheck compares references through
        /// ValuesEqual, so whether swapping in a different but equal-looking customer object counts
        /// as a change depends on that comparison.
        /// </summary>
        private ICustomer _customer;
        public ICustomer Customer
        {
            get { return _customer; }
            set { DataChangeCheck(ref _customer, value); }
        }

        private string _alternateModelName;
        public string AlternateModelName
        {
            get { return _alternateModelName; }
            set { DataChangeCheck(ref _alternateModelName, value); }
        }

        /// <summary>
        /// Model, Manufacturer and ServiceHierarchy are tracked the same way as Customer. Only the
        /// assigned reference is compared, so later edits made inside the referenced object do not
        /// raise this device's DataHasChanged.
        /// </summary>
        private IModel _model;
        public IModel Model
        {
            get { return _model; }
            set { DataChangeCheck(ref _model, value); }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { DataChangeCheck(ref _description, value); }
        }

        private string _assetNumber;
        public string AssetNumber
        {
            get { return _assetNumber; }
            set { DataChangeCheck(ref _assetNumber, value); }
        }
        
        private string _locationNotes;
        public string LocationNotes
        {
            get { return _locationNotes; }
            set { DataChangeCheck(ref _locationNotes, value); }
        }

        private string _mtReferenceProduct;
        public string MTReferenceProduct
        {
            get { return _mtReferenceProduct; }
            set { DataChangeCheck(ref _mtReferenceProduct, value); }
        }

        private string _building;
        public string Building
        {
            get { return _building; }
            set { DataChangeCheck(ref _building, value); }
        }

        private string _floor;
        public string Floor
        {
            get { return _floor; }
            set { DataChangeCheck(ref _floor, value); }
        }

        private string _room;
        public string Room
        {
            get { return _room; }
            set { DataChangeCheck(ref _room, value); }
        }

        private string _systemName;
        public string SystemName
        {
            get { return _systemName; }
            set { DataChangeCheck(ref _systemName, value); }
        }

        private string _systemId;
        public string SystemId
        {
            get { return _systemId; }
            set { DataChangeCheck(ref _systemId, value); }
        }

        private string _softwareVersion;
        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            set { DataChangeCheck(ref _softwareVersion, value); }
        }

        private string _systemRegistrationNumber;
        public string SystemRegistrationNumber
        {
            get { return _systemRegistrationNumber; }
            set { DataChangeCheck(ref _systemRegistrationNumber, value); }
        }

        /// <summary>
        /// Non-nullable flags start false. Assigning false to a fresh device leaves DataHasChanged
        /// alone whenever ValuesEqual treats equal values as equal, while assigning true raises it.
        /// </summary>
        private bool _specialEnvironmentFactor;
        public bool SpecialEnvironmentFactor
        {
            get { return _specialEnvironmentFactor; }
            set { DataChangeCheck(ref _specialEnvironmentFactor, value); }
        }

        private bool _legalForTrade;
        public bool LegalForTrade
        {
            get { return _legalForTrade; }
            set { DataChangeCheck(ref _legalForTrade, value); }
        }

        /// <summary>
        /// Dates are nullable, so clearing a date to null is itself a value that can differ from
        /// the stored one and raise DataHasChanged. No ordering between the purchase, install,
        /// warranty and out-of-service dates is checked here.
        /// </summary>
        private DateTime? _purchaseDate;
        public DateTime? PurchaseDate
        {
            get { return _purchaseDate; }
            set { DataChangeCheck(ref _purchaseDate, value); }
        }

        private DateTime? _installDate;
        public DateTime? InstallDate
        {
            get { return _installDate; }
            set { DataChangeCheck(ref _installDate, value); }
        }

        private DateTime? _warrantyStartDate;
        public DateTime? WarrantyStartDate
        {
            get { return _warrantyStartDate; }
            set { DataChangeCheck(ref _warrantyStartDate, value); }
        }

        private DateTime? _warrantyEndDate;
        public DateTime? WarrantyEndDate
        {
            get { return _warrantyEndDate; }
            set { DataChangeCheck(ref _warrantyEndDate, value); }
        }

        private DateTime? _outOfServiceDate;
        public DateTime? OutOfServiceDate
        {
            get { return _outOfServiceDate; }
            set { DataChangeCheck(ref _outOfServiceDate, value); }
        }

        private DateTime? _lastMaintenanceDate;
        public DateTime? LastMaintenanceDate
        {
            get { return _lastMaintenanceDate; }
            set { DataChangeCheck(ref _lastMaintenanceDate, value); }
        }

        private string _lastMaintenanceTechnician;
        public string LastMaintenanceTechnician
        {
            get { return _lastMaintenanceTechnician; }
            set { DataChangeCheck(ref _lastMaintenanceTechnician, value); }
        }

        /// <summary>
        /// The iBaseNote and iObjectNote fields are free strings tracked like the rest; nothing
        /// here limits their length or content.
        /// </summary>
        private string _iBaseNote1;
        public string iBaseNote1
        {
            get { return _iBaseNote1; }
            set { DataChangeCheck(ref _iBaseNote1, value); }
        }

        private string _iBaseNote2;
        public string iBaseNote2
        {
            get { return _iBaseNote2; }
            set { DataChangeCheck(ref _iBaseNote2, value); }
        }

        private string _iBaseNote3;
        public string iBaseNote3
        {
            get { return _iBaseNote3; }
            set { DataChangeCheck(ref _iBaseNote3, value); }
        }

        private string _terminalSerialNumber;
        public string TerminalSerialNumber
        {
            get { return _terminalSerialNumber; }
            set { DataChangeCheck(ref _terminalSerialNumber, value); }
        }

        private string _terminalType;
        public string TerminalType
        {
            get { return _terminalType; }
            set { DataChangeCheck(ref _terminalType, value); }
        }

        private string _printerSerialNumber;
        public string PrinterSerialNumber
        {
            get { return _printerSerialNumber; }
            set { DataChangeCheck(ref _printerSerialNumber, value); }
        }

        private string _productId;
        public string ProductId
        {
            get { return _productId; }
            set { DataChangeCheck(ref _productId, value); }
        }

        private string _technicianMemoField;
        public string TechnicianMemoField
        {
            get { return _technicianMemoField; }
            set { DataChangeCheck(ref _technicianMemoField, value); }
        }

        private string _internalIdentificationNumber;
        public string InternalIdentificationNumber
        {
            get { return _internalIdentificationNumber; }
            set { DataChangeCheck(ref _internalIdentificationNumber, value); }
        }

        private string _starESoftwareVersion;
        public string StarESoftwareVersion
        {
            get { return _starESoftwareVersion; }
            set { DataChangeCheck(ref _starESoftwareVersion, value); }
        }

        private string _moduleId;
        public string ModuleId
        {
            get { return _moduleId; }
            set { DataChangeCheck(ref _moduleId, value); }
        }

        private string _hardlock;
        public string Hardlock
        {
            get { return _hardlock; }
            set { DataChangeCheck(ref _hardlock, value); }
        }

        private string _internalInspectionNumber;
        public string InternalInspectionNumber
        {
            get { return _internalInspectionNumber; }
            set { DataChangeCheck(ref _internalInspectionNumber, value); }
        }

        private string _platformVersion;
        public string PlatformVersion
        {
            get { return _platformVersion; }
            set { DataChangeCheck(ref _platformVersion, value); }
        }

        private string _branding;
        public string Branding
        {
            get { return _branding; }
            set { DataChangeCheck(ref _branding, value); }
        }

        private string _moduleSerialNumber;
        public string ModuleSerialNumber
        {
            get { return _moduleSerialNumber; }
            set { DataChangeCheck(ref _moduleSerialNumber, value); }
        }

        private string _psuSerialNumber;
        public string PsuSerialNumber
        {
            get { return _psuSerialNumber; }
            set { DataChangeCheck(ref _psuSerialNumber, value); }
        }

        /// <summary>
        /// Frequency, Stagger and RejectType are strings, so any numeric reading is left to the
        /// caller; no parsing or range check happens here.
        /// </summary>
        private string _frequency;
        public string Frequency
        {
            get { return _frequency; }
            set { DataChangeCheck(ref _frequency, value); }
        }

        private string _stagger;
        public string Stagger
        {
            get { return _stagger; }
            set { DataChangeCheck(ref _stagger, value); }
        }

        private string _rejectType;
        public string RejectType
        {
            get { return _rejectType; }
            set { DataChangeCheck(ref _rejectType, value); }
        }

        private string _departmentName;
        public string DepartmentName
        {
            get { return _departmentName; }
            set { DataChangeCheck(ref _departmentName, value); }
        }

        private string _departmentId;
        public string DepartmentId
        {
            get { return _departmentId; }
            set { DataChangeCheck(ref _departmentId, value); }
        }

        private string _customerCostCenter;
        public string CustomerCostCenter
        {
            get { return _customerCostCenter; }
            set { DataChangeCheck(ref _customerCostCenter, value); }
        }

        /// <summary>
        /// Pending replacement for Customer. Setting it raises DataHasChanged like any tracked
        /// field, and it also makes HasChanges true and switches DisplayedCustomerLocationNumber
        /// and DisplayedCustomerName to this customer.
        /// </summary>
        private ICustomer _proposedCustomer;
        public ICustomer ProposedCustomer
        {
            get { return _proposedCustomer; }
            set { DataChangeCheck(ref _proposedCustomer, value); }
        }

        /// <summary>
        /// Pending replacement for SerialNumber. Any non-empty value turns HasChanges on, and any
        /// non-null value, empty included, replaces SerialNumber in DisplayedSerialNumber.
        /// </summary>
        private string _proposedSerialNumber;
        public string ProposedSerialNumber
        {
            get { return _proposedSerialNumber; }
            set { DataChangeCheck(ref _proposedSerialNumber, value); }
        }

        private string _sapiObjectId;
        public string SapiObjectId
        {
            get { return _sapiObjectId; }
            set { DataChangeCheck(ref _sapiObjectId, value); }
        }

        private string _configurationNotes;
        public string ConfigurationNotes
        {
            get { return _configurationNotes; }
            set { DataChangeCheck(ref _configurationNotes, value); }
        }

        private IManufacturer _manufacturer;
        public IManufacturer Manufacturer
        {
            get { return _manufacturer; }
            set { DataChangeCheck(ref _manufacturer, value); }
        }

        private string _referenceProductDescription;
        public string ReferenceProductDescription
        {
            get { return _referenceProductDescription; }
            set { DataChangeCheck(ref _referenceProductDescription, value); }
        }

        private IServiceHierarchy _serviceHierarchy;
        public IServiceHierarchy ServiceHierarchy
        {
            get { return _serviceHierarchy; }
            set { DataChangeCheck(ref _serviceHierarchy, value); }
        }
        private string _environmentalCode;
        public string EnvironmentalCode
        {
            get { return _environmentalCode; }
            set { DataChangeCheck(ref _environmentalCode, value); }
        }

        private string _alternateAssetID;
        public string AlternateAssetID
        {
            get { return _alternateAssetID; }
            set { DataChangeCheck(ref _alternateAssetID, value); }
        }

        private string _iObjectNote1;
        public string iObjectNote1
        {
            get { return _iObjectNote1; }
            set { DataChangeCheck(ref _iObjectNote1, value); }
        }

        private string _iObjectNote2;
        public string iObjectNote2
        {
            get { return _iObjectNote2; }
            set { DataChangeCheck(ref _iObjectNote2, value); }
        }

        private string _iObjectNote3;
        public string iObjectNote3
        {
            get { return _iObjectNote3; }
            set { DataChangeCheck(ref _iObjectNote3, value); }
        }

        private bool _IsUnderContract;
        /// <summary>
        /// Is device under a contract
        /// </summary>
        public bool IsUnderContract
        {
            get { return _IsUnderContract; }
            set { DataChangeCheck(ref _IsUnderContract, value); }
        }

        /// <summary>
        /// Stored as a free string; no address format is checked before the value is tracked.
        /// </summary>
        private string _IpAddress;
        /// <summary>
        /// Ip address
        /// </summary>
        public string IpAddress
        {
            get { return _IpAddress; }
            set { DataChangeCheck(ref _IpAddress, value); }
        }
        /// <summary>
        /// Reports pending proposals, not DataHasChanged, so editing Building or any other tracked
        /// field leaves it false. Example: ProposedCustomer null and ProposedSerialNumber empty
        /// gives false, while a non-empty ProposedSerialNumber gives true.
        /// </summary>
        public bool HasChanges
        {
            get { return this.ProposedCustomer != null || !string.IsNullOrEmpty(this.ProposedSerialNumber); }
        }

        /// <summary>
        /// Uses ?? so it falls back to SerialNumber only when ProposedSerialNumber is null.
        /// Example: a null proposal and SerialNumber S1 give S1. An empty-string proposal gives the
        /// empty string, even though HasChanges then reports no pending change.
        /// </summary>
        public string DisplayedSerialNumber
        {
            get { return this.ProposedSerialNumber ?? this.SerialNumber; }
        }

        /// <summary>
        /// Picks ProposedCustomer first, then Customer, and returns string.Empty when both are
        /// null, so a missing customer never yields null. Null can still come back if the chosen
        /// customer's CustomerLocationNumber is itself null. Example: ProposedCustomer null and a
        /// Customer with location A1 give A1.
        /// </summary>
        public string DisplayedCustomerLocationNumber
        {
            get { return this.ProposedCustomer == null ? (this.Customer == null ? string.Empty : this.Customer.CustomerLocationNumber) : this.ProposedCustomer.CustomerLocationNumber; }
        }

        /// <summary>
        /// Same fallback order as DisplayedCustomerLocationNumber but reads Name. A proposed
        /// customer with a null Name yields null rather than falling back to the Name of Customer.
        /// </summary>
        public string DisplayedCustomerName
        {
            get { return this.ProposedCustomer == null ? (this.Customer == null ? string.Empty : this.Customer.Name) : this.ProposedCustomer.Name; }
        }

        /// <summary>
        /// Tracked like the other dates. Null is accepted, and no relation to the maintenance or
        /// warranty dates is enforced.
        /// </summary>
        private DateTime? _verifiedUntilDate;
        public DateTime? VerifiedUntilDate
        {
            get { return _verifiedUntilDate; }
            set { DataChangeCheck(ref _verifiedUntilDate, value); }
        }

        /// <summary>
        /// Sales organization which the device purchased
        /// </summary>
        public ISalesOrg SalesOrg
        {
            // Plain auto-property, so assigning a sales organization does not raise
            // DataHasChanged, unlike Customer, Model and the other reference fields.
            get;
            set;
        }        
    }
}
