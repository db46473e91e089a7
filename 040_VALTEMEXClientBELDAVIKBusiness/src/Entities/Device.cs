using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Every setter except ServerId and SalesOrg goes through DataChangeCheck, so changes to those
    /// two fields are not recorded.
    /// </summary>
    public class Device : DataChangedEntityBase<IDevice>, VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice, IValidate
    {
        #region EntityBase Members

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            result.IsValid = true;
            // SerialNumber is the only required field, and null and empty both fail. A
            // ProposedSerialNumber does not satisfy this rule.
            if (string.IsNullOrEmpty(this.SerialNumber))
            {
                result.IsValid = false;
                result.AddMessage(new ValidationMessage
                {
                    Entity = this,
                    Key = "SerialNumberRequired",
                    Message = "Serial Number is required"
                });
            }
            return result;
        }
        #endregion EntityBase Members

        #region IDevice Members

        /// <summary>
        /// Gets or sets the server id.
        /// </summary>
        /// <value>The server id.</value>
        public Nullable<long> ServerId
        {
            get;
            set;
        }

        private string _serialNumber;

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public string SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            set
            {
                this.DataChangeCheck(ref this._serialNumber, value);
            }
        }

        private ICustomer _customer;

        /// <summary>
        /// Gets or sets the customer.
        /// </summary>
        /// <value>The customer.</value>
        public ICustomer Customer
        {
            get
            {
                return _customer;
            }
            set
            {
                this.DataChangeCheck(ref this._customer, value);
            }
        }

        private string _alternateModelName;

        /// <summary>
        /// Gets or sets the name of the alternate model.
        /// </summary>
        /// <value>The name of the alternate model.</value>
        public string AlternateModelName
        {
            get
            {
                return _alternateModelName;
            }
            set
            {
                this.DataChangeCheck(ref this._alternateModelName, value);
            }
        }

        private IModel _model;
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public IModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                this.DataChangeCheck(ref this._model, value);
            }
        }

        private string _assetNumber;

        /// <summary>
        /// Gets or sets the asset number.
        /// </summary>
        /// <value>The asset number.</value>
        public string AssetNumber
        {
            get
            {
                return _assetNumber;
            }
            set
            {
                this.DataChangeCheck(ref this._assetNumber, value);
            }
        }

        private string _locationNotes;

        /// <summary>
        /// Gets or sets the location notes.
        /// </summary>
        /// <value>The location notes.</value>
        public string LocationNotes
        {
            get
            {
                return _locationNotes;
            }
            set
            {
                this.DataChangeCheck(ref this._locationNotes, value);
            }
        }

        private string _mtReferenceProduct;

        /// <summary>
        /// Gets or sets the MT reference product.
        /// </summary>
        /// <value>The MT reference product.</value>
        public string MTReferenceProduct
        {
            get
            {
                return _mtReferenceProduct;
            }
            set
            {
                this.DataChangeCheck(ref this._mtReferenceProduct, value);
            }
        }

        private string _building;

        /// <summary>
        /// Gets or sets the building.
        /// </summary>
        /// <value>The building.</value>
        public string Building
        {
            get
            {
                return _building;
            }
            set
            {
                this.DataChangeCheck(ref this._building, value);
            }
        }

        private string _floor;

        /// <summary>
        /// Gets or sets the floor.
        /// </summary>
        /// <value>The floor.</value>
        public string Floor
        {
            get
            {
                return _floor;
            }
            set
            {
                this.DataChangeCheck(ref this._floor, value);
            }
        }

        private string _room;

        /// <summary>
        /// Gets or sets the room.
        /// </summary>
        /// <value>The room.</value>
        public string Room
        {
            get
            {
                return _room;
            }
            set
            {
                this.DataChangeCheck(ref this._room, value);
            }
        }

        private string _systemName;

        /// <summary>
        /// Gets or sets the name of the system.
        /// </summary>
        /// <value>The name of the system.</value>
        public string SystemName
        {
            get
            {
                return _systemName;
            }
            set
            {
                this.DataChangeCheck(ref this._systemName, value);
            }
        }

        private string _systemId;

        /// <summary>
        /// Gets or sets the system id.
        /// </summary>
        /// <value>The system id.</value>
        public string SystemId
        {
            get
            {
                return _systemId;
            }
            set
            {
                this.DataChangeCheck(ref this._systemId, value);
            }
        }

        private string _softwareVersion;

        /// <summary>
        /// Gets or sets the software version.
        /// </summary>
        /// <value>The software version.</value>
        public string SoftwareVersion
        {
            get
            {
                return _softwareVersion;
            }
            set
            {
                this.DataChangeCheck(ref this._softwareVersion, value);
            }
        }

        private string _systemRegistrationNumber;

        /// <summary>
        /// Gets or sets the system registration number.
        /// </summary>
        /// <value>The system registration number.</value>
        public string SystemRegistrationNumber
        {
            get
            {
                return _systemRegistrationNumber;
            }
            set
            {
                this.DataChangeCheck(ref this._systemRegistrationNumber, value);
            }
        }

        private bool _legalForTrade;

        /// <summary>
        /// Gets or sets a value indicating whether [legal for trade].
        /// </summary>
        /// <value><c>true</c> if [legal for trade]; otherwise, <c>false</c>.</value>
        public bool LegalForTrade
        {
            get
            {
                return _legalForTrade;
            }
            set
            {
                this.DataChangeCheck(ref this._legalForTrade, value);
            }
        }

        private DateTime? _purchaseDate;

        /// <summary>
        /// Gets or sets the purchase date.
        /// </summary>
        /// <value>The purchase date.</value>
        public DateTime? PurchaseDate
        {
            get
            {
                return _purchaseDate;
            }
            set
            {
                this.DataChangeCheck(ref this._purchaseDate, value);
            }
        }

        private DateTime? _installDate;

        /// <summary>
        /// Gets or sets the install date.
        /// </summary>
        /// <value>The install date.</value>
        public DateTime? InstallDate
        {
            get
            {
                return _installDate;
            }
            set
            {
                this.DataChangeCheck(ref this._installDate, value);
            }
        }

        private DateTime? _warrantyStartDate;

        /// <summary>
        /// Gets or sets the warranty start date.
        /// </summary>
        /// <value>The warranty start date.</value>
        public DateTime? WarrantyStartDate
        {
            get
            {
                return _warrantyStartDate;
            }
            set
            {
                this.DataChangeCheck(ref this._warrantyStartDate, value);
            }
        }

        private DateTime? _warrantyEndDate;

        /// <summary>
        /// Gets or sets the warranty end date.
        /// </summary>
        /// <value>The warranty end date.</value>
        public DateTime? WarrantyEndDate
        {
            get
            {
                return _warrantyEndDate;
            }
            set
            {
                this.DataChangeCheck(ref this._warrantyEndDate, value);
            }
        }

        private DateTime? _outOfServiceDate;

        /// <summary>
        /// Gets or sets the out of service date.
        /// </summary>
        /// <value>The out of service date.</value>
        public DateTime? OutOfServiceDate
        {
            get
            {
                return _outOfServiceDate;
            }
            set
            {
                this.DataChangeCheck(ref this._outOfServiceDate, value);
            }
        }

        private DateTime? _lastMaintenanceDate;

        /// <summary>
        /// Gets or sets the last maintenance date.
        /// </summary>
        /// <value>The last maintenance date.</value>
        public DateTime? LastMaintenanceDate
        {
            get
            {
                return _lastMaintenanceDate;
            }
            set
            {
                this.DataChangeCheck(ref this._lastMaintenanceDate, value);
            }
        }

        private string _lastMaintenanceTechnician;

        /// <summary>
        /// Gets or sets the last maintenance technician.
        /// </summary>
        /// <value>The last maintenance technician.</value>
        public string LastMaintenanceTechnician
        {
            get
            {
                return _lastMaintenanceTechnician;
            }
            set
            {
                this.DataChangeCheck(ref this._lastMaintenanceTechnician, value);
            }
        }

        private string _iBaseNote1;

        /// <summary>
        /// Gets or sets the i base note1.
        /// </summary>
        /// <value>The i base note1.</value>
        public string iBaseNote1
        {
            get
            {
                return _iBaseNote1;
            }
            set
            {
                this.DataChangeCheck(ref this._iBaseNote1, value);
            }
        }

        private string _iBaseNote2;

        /// <summary>
        /// Gets or sets the i base note2.
        /// </summary>
        /// <value>The i base note2.</value>
        public string iBaseNote2
        {
            get
            {
                return _iBaseNote2;
            }
            set
            {
                this.DataChangeCheck(ref this._iBaseNote2, value);
            }
        }

        private string _iBaseNote3;

        /// <summary>
        /// Gets or sets the i base note3.
        /// </summary>
        /// <value>The i base note3.</value>
        public string iBaseNote3
        {
            get
            {
                return _iBaseNote3;
            }
            set
            {
                this.DataChangeCheck(ref this._iBaseNote3, value);
            }
        }

        private string _terminalSerialNumber;

        /// <summary>
        /// Gets or sets the terminal serial number.
        /// </summary>
        /// <value>The terminal serial number.</value>
        public string TerminalSerialNumber
        {
            get
            {
                return _terminalSerialNumber;
            }
            set
            {
                this.DataChangeCheck(ref this._terminalSerialNumber, value);
            }
        }

        private string _terminalType;

        /// <summary>
        /// Gets or sets the type of the terminal.
        /// </summary>
        /// <value>The type of the terminal.</value>
        public string TerminalType
        {
            get
            {
                return _terminalType;
            }
            set
            {
                this.DataChangeCheck(ref this._terminalType, value);
            }
        }

        private string _printerSerialNumber;

        /// <summary>
        /// Gets or sets the printer serial number.
        /// </summary>
        /// <value>The printer serial number.</value>
        public string PrinterSerialNumber
        {
            get
            {
                return _printerSerialNumber;
            }
            set
            {
                this.DataChangeCheck(ref this._printerSerialNumber, value);
            }
        }

        private string _productId;

        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        /// <value>The product id.</value>
        public string ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                this.DataChangeCheck(ref this._productId, value);
            }
        }

        private string _technicianMemoField;

        /// <summary>
        /// Gets or sets the technician memo field.
        /// </summary>
        /// <value>The technician memo field.</value>
        public string TechnicianMemoField
        {
            get
            {
                return _technicianMemoField;
            }
            set
            {
                this.DataChangeCheck(ref this._technicianMemoField, value);
            }
        }

        private string _internalIdentificationNumber;

        /// <summary>
        /// Gets or sets the internal identification number.
        /// </summary>
        /// <value>The internal identification number.</value>
        public string InternalIdentificationNumber
        {
            get
            {
                return _internalIdentificationNumber;
            }
            set
            {
                this.DataChangeCheck(ref this._internalIdentificationNumber, value);
            }
        }

        private string _starESoftwareVersion;

        /// <summary>
        /// Gets or sets the star E software version.
        /// </summary>
        /// <value>The star E software version.</value>
        public string StarESoftwareVersion
        {
            get
            {
                return _starESoftwareVersion;
            }
            set
            {
                this.DataChangeCheck(ref this._starESoftwareVersion, value);
            }
        }

        private string _moduleId;

        /// <summary>
        /// Gets or sets the module id.
        /// </summary>
        /// <value>The module id.</value>
        public string ModuleId
        {
            get
            {
                return _moduleId;
            }
            set
            {
                this.DataChangeCheck(ref this._moduleId, value);
            }
        }

        private string _hardlock;

        /// <summary>
        /// Gets or sets the hardlock.
        /// </summary>
        /// <value>The hardlock.</value>
        public string Hardlock
        {
            get
            {
                return _hardlock;
            }
            set
            {
                this.DataChangeCheck(ref this._hardlock, value);
            }
        }

        private string _internalInspectionNumber;

        /// <summary>
        /// Gets or sets the internal inspection number.
        /// </summary>
        /// <value>The internal inspection number.</value>
        public string InternalInspectionNumber
        {
            get
            {
                return _internalInspectionNumber;
            }
            set
            {
                this.DataChangeCheck(ref this._internalInspectionNumber, value);
            }
        }

        private string _platformVersion;

        /// <summary>
        /// Gets or sets the platform version.
        /// </summary>
        /// <value>The platform version.</value>
        public string PlatformVersion
        {
            get
            {
                return _platformVersion;
            }
            set
            {
                this.DataChangeCheck(ref this._platformVersion, value);
            }
        }

        private string _branding;

        /// <summary>
        /// Gets or sets the branding.
        /// </summary>
        /// <value>The branding.</value>
        public string Branding
        {
            get
            {
                return _branding;
            }
            set
            {
                this.DataChangeCheck(ref this._branding, value);
            }
        }

        private string _moduleSerialNumber;

        /// <summary>
        /// Gets or sets the module serial number.
        /// </summary>
        /// <value>The module serial number.</value>
        public string ModuleSerialNumber
        {
            get
            {
                return _moduleSerialNumber;
            }
            set
            {
                this.DataChangeCheck(ref this._moduleSerialNumber, value);
            }
        }

        private string _psuSerialNumber;

        /// <summary>
        /// Gets or sets the psu serial number.
        /// </summary>
        /// <value>The psu serial number.</value>
        public string PsuSerialNumber
        {
            get
            {
                return _psuSerialNumber;
            }
            set
            {
                this.DataChangeCheck(ref this._psuSerialNumber, value);
            }
        }

        private string _frequency;

        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        /// <value>The frequency.</value>
        public string Frequency
        {
            get
            {
                return _frequency;
            }
            set
            {
                this.DataChangeCheck(ref this._frequency, value);
            }
        }

        private string _stagger;

        /// <summary>
        /// Gets or sets the stagger.
        /// </summary>
        /// <value>The stagger.</value>
        public string Stagger
        {
            get
            {
                return _stagger;
            }
            set
            {
                this.DataChangeCheck(ref this._stagger, value);
            }
        }

        private string _rejectType;

        /// <summary>
        /// Gets or sets the type of the reject.
        /// </summary>
        /// <value>The type of the reject.</value>
        public string RejectType
        {
            get
            {
                return _rejectType;
            }
            set
            {
                this.DataChangeCheck(ref this._rejectType, value);
            }
        }

        private string _departmentName;

        /// <summary>
        /// Gets or sets the name of the department.
        /// </summary>
        /// <value>The name of the department.</value>
        public string DepartmentName
        {
            get
            {
                return _departmentName;
            }
            set
            {
                this.DataChangeCheck(ref this._departmentName, value);
            }
        }

        private string _departmentId;

        /// <summary>
        /// Gets or sets the department id.
        /// </summary>
        /// <value>The department id.</value>
        public string DepartmentId
        {
            get
            {
                return _departmentId;
            }
            set
            {
                this.DataChangeCheck(ref this._departmentId, value);
            }
        }

        private string _customerCostCenter;

        /// <summary>
        /// Gets or sets the customer cost center.
        /// </summary>
        /// <value>The customer cost center.</value>
        public string CustomerCostCenter
        {
            get
            {
                return _customerCostCenter;
            }
            set
            {
                this.DataChangeCheck(ref this._customerCostCenter, value);
            }
        }

        private ICustomer _proposedCustomer;

        /// <summary>
        /// Gets or sets the proposed customer.
        /// </summary>
        /// <value>The proposed customer.</value>
        public ICustomer ProposedCustomer
        {
            get
            {
                return _proposedCustomer;
            }
            set
            {
                this.DataChangeCheck(ref this._proposedCustomer, value);
            }
        }
        private string _proposedSerialNumber;

        /// <summary>
        /// Gets or sets the proposed serial number.
        /// </summary>
        /// <value>The proposed serial number.</value>
        public string ProposedSerialNumber
        {
            get
            {
                return _proposedSerialNumber;
            }
            set
            {
                this.DataChangeCheck(ref this._proposedSerialNumber, value);
            }
        }

        private string _sapiObjectId;

        /// <summary>
        /// Gets or sets the sapi object id.
        /// </summary>
        /// <value>The sapi object id.</value>
        public string SapiObjectId
        {
            get
            {
                return _sapiObjectId;
            }
            set
            {
                this.DataChangeCheck(ref this._sapiObjectId, value);
            }
        }

        private string _configurationNotes;

        /// <summary>
        /// Gets or sets the configuration notes.
        /// </summary>
        /// <value>The configuration notes.</value>
        public string ConfigurationNotes
        {
            get
            {
                return _configurationNotes;
            }
            set
            {
                this.DataChangeCheck(ref this._configurationNotes, value);
            }
        }
        private IManufacturer _manufacturer;

        /// <summary>
        /// Gets or sets the manufacturer.
        /// </summary>
        /// <value>The manufacturer.</value>
        public IManufacturer Manufacturer
        {
            get
            {
                return _manufacturer;
            }
            set
            {
                this.DataChangeCheck(ref this._manufacturer, value);
            }
        }

        private string _referenceProductDescription;

        /// <summary>
        /// Gets or sets the reference product description.
        /// </summary>
        /// <value>The reference product description.</value>
        public string ReferenceProductDescription
        {
            get
            {
                return _referenceProductDescription;
            }
            set
            {
                this.DataChangeCheck(ref this._referenceProductDescription, value);
            }
        }

        private IServiceHierarchy _serviceHierarchy;

        /// <summary>
        /// Gets or sets the service hierarchy.
        /// </summary>
        /// <value>The service hierarchy.</value>
        public IServiceHierarchy ServiceHierarchy
        {
            get
            {
                return _serviceHierarchy;
            }
            set
            {
                this.DataChangeCheck(ref this._serviceHierarchy, value);
            }
        }

        /// <summary>
        /// The change check runs when the list reference is replaced; adding or removing items in
        /// the same list does not go through this setter.
        /// </summary>
        private IList<IEnvironmentalFactor> _environmentalFactors;

        /// <summary>
        /// Gets or sets the environmental factors.
        /// </summary>
        /// <value>The environmental factors.</value>
        public IList<IEnvironmentalFactor> EnvironmentalFactors
        {
            get
            {
                return _environmentalFactors;
            }
            set
            {
                this.DataChangeCheck(ref this._environmentalFactors, value);
            }
        }

        private string _alternateAssetID;
        /// <summary>
        /// Gets or sets the alternate asset ID.
        /// </summary>
        /// <value>The alternate asset ID.</value>
        public string AlternateAssetID
        {
            get { return _alternateAssetID; }
            set { this.DataChangeCheck(ref _alternateAssetID, value); }
        }
        private string _iObjectNote1;
        /// <summary>
        /// Gets or sets the i ObjectNote1.
        /// </summary>
        /// <value>The i ObjectNote1.</value>
        public string iObjectNote1
        {
            get { return _iObjectNote1; }
            set { this.DataChangeCheck(ref _iObjectNote1, value); }
        }
        private string _iObjectNote2;
        /// <summary>
        /// Gets or sets the i ObjectNote2.
        /// </summary>
        /// <value>The i ObjectNote2.</value>
        public string iObjectNote2
        {
            get { return _iObjectNote2; }
            set { this.DataChangeCheck(ref _iObjectNote2, value); }
        }
        private string _iObjectNote3;
        /// <summary>
        /// Gets or sets the i ObjectNote3.
        /// </summary>
        /// <value>The i ObjectNote3.</value>
        public string iObjectNote3
        {
            get { return _iObjectNote3; }
            set { this.DataChangeCheck(ref _iObjectNote3, value); }
        }
        private bool _IsUnderContract;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is under contract.
        /// </summary>
        /// <value><c>true</c> if this instance is under contract; otherwise, <c>false</c>.</value>
        public bool IsUnderContract
        {
            get { return _IsUnderContract; }
            set { this.DataChangeCheck(ref _IsUnderContract, value); }
        }
        private string _IpAddress;
        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        /// <value>The ip address.</value>
        public string IpAddress
        {
            get { return _IpAddress; }
            set { this.DataChangeCheck(ref _IpAddress, value); }
        }

        private string _stickerId;
        /// <summary>
        /// Gets or sets the sticker id.
        /// </summary>
        /// <value>The sticker id.</value>
        public string StickerId
        {
            get { return _stickerId; }
            set { this.DataChangeCheck(ref _stickerId, value); }
        }

        /// <summary>
        /// Get whether there are outgoing and non - Committed Changes
        /// </summary>
        public bool HasChanges {
            get
            {
                // Pending changes mean a proposed customer or a non-empty proposed serial number;
                // an empty ProposedSerialNumber alone does not count.
                return ProposedCustomer != null || String.IsNullOrEmpty(ProposedSerialNumber) == false;
            }
        }

        /// <summary>
        /// Returns the displayed version of the Serial number, this value is 
        /// either SerialNumber or ProposedSerialNumber
        /// </summary>
        public string DisplayedSerialNumber
        {
            get
            {
                // The ?? operator falls back only on null. An empty ProposedSerialNumber is shown
                // as empty even though HasChanges treats it as no change.
                return ProposedSerialNumber ?? SerialNumber;
            }
        }

        /// <summary>
        /// Returns the displayed version of the Customer Location number, 
        /// this value is either Customer.CustomerLocationNumber or 
        /// ProposedCustomer.CustomerLocationNumber
        /// </summary>
        public string DisplayedCustomerLocationNumber
        {
            get
            {
                // A proposed customer wins over the current one; with neither set the result is
                // string.Empty rather than null.
                return ProposedCustomer != null ? ProposedCustomer.CustomerLocationNumber :
                    (this.Customer == null)? string.Empty : this.Customer.CustomerLocationNumber;
            }
        }

        /// <summary>
        /// Returns the displayed version of the CustomerName, 
        /// this value is either Customer.Name or ProposedCustomer.Name. If no
        /// value is available it returns empty string.
        /// </summary>
        public string DisplayedCustomerName
        {
            get
            {
                // Same precedence as DisplayedCustomerLocationNumber: proposed customer first,
                // then current customer, then string.Empty.
                return ProposedCustomer != null ? ProposedCustomer.Name :
                    (this.Customer == null)? string.Empty: this.Customer.Name;
            }
        }

        private DateTime? _verifiedUntilDate;

        /// <summary>
        /// Gets or sets the verified until date.
        /// </summary>
        /// <value>The verified until date.</value>
        public DateTime? VerifiedUntilDate
        {
            get
            {
                // Both branches return the stored value unchanged; null stays null.
                return (_verifiedUntilDate==null)? null: _verifiedUntilDate;
            }
            set
            {
                this.DataChangeCheck(ref this._verifiedUntilDate, value);
            }
        }

        /// <summary>
        /// Gets or sets the sales organization.
        /// </summary>
        /// <value>
        /// The sales organization.
        /// </value>
        public ISalesOrg SalesOrg { get; set; }

        #endregion IDevice Members
    }
}
