/*
 * Tracks one piece of equipment: its type and class, identity numbers, calibration dates,
 * descriptions, burette and sensor data, dimensions and status flags. Almost every property keeps
 * a private backing field and routes each assignment through the inherited DataChangeCheck,
 * passing the field by reference along with the new value, so the base class handles the write and
 * whatever follows a change. ServerId is the one exception and is a plain auto-property. Validate
 * accepts every instance, so no value held here is rejected by it.
 */
using System.Xml;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Internal, so only this assembly can create it; code outside works with it through
    /// IEquipment.
    /// </summary>
    internal class Equipment : DataChangedEntityBase<IEquipment>, IEquipment
    {
        private IEquipmentType _equipmentType;
        private IEquipmentClass _equipmentClass;
        private string _equipmentNumber;
        private string _certificateNumber;
        private System.DateTime? _dateOfIssue;
        private System.DateTime? _calibrationDueDate;
        private string _calibrationLab;
        private string _description1;
        private string _description2;
        /// <summary>
        /// Held by reference: editing nodes inside the document changes it in place without calling
        /// the Details setter, so DataChangeCheck is reached only when a different document is
        /// assigned.
        /// </summary>
        private XmlDocument _details;
        private bool _isPrimary;
        private bool _isDeleted;
        private bool _isCustom;
        private bool _isFavorite;
        /// <summary>
        /// The same holds for this list: Add or Remove on the existing list never passes through
        /// the CertificationCases setter.
        /// </summary>
        private System.Collections.Generic.IList<string> _certificationCases;
        private string _modelType;
        private string _buretteType;
        private double? _buretteVolume;
        private double? _uncertainty;
        private string _supplier;
        private double? _trimmingResistorCertifiedValue;
        private string _chipId;
        private string _firmwareVersion;
        private Dimension _actualDimension;
        private Dimension _nominalDimension;
        /// <summary>
        /// Three states: null when never set or when cleared, then true or false, so code reading
        /// Certified must treat null separately from false.
        /// </summary>
        private bool? _certified;
        private string _unitOfMeasure;
        private bool editingLocked;

        /// <summary>
        /// The only property not routed through DataChangeCheck, so assigning it stores the value
        /// directly, without the base-class change handling the others get.
        /// </summary>
        public long? ServerId { get; set; }

        public IEquipmentType EquipmentType
        {
            get { return _equipmentType; }
            // Pattern for every setter below: the field goes by ref, so DataChangeCheck, not the
            // setter, writes it; assigning a backing field directly anywhere else would bypass
            // that handling.
            set { DataChangeCheck(ref _equipmentType, value); }
        }

        public IEquipmentClass EquipmentClass
        {
            get { return _equipmentClass; }
            set { DataChangeCheck(ref _equipmentClass, value); }
        }

        public string EquipmentNumber
        {
            get { return _equipmentNumber; }
            set { DataChangeCheck(ref _equipmentNumber, value); }
        }

        public string CertificateNumber
        {
            get { return _certificateNumber; }
            set { DataChangeCheck(ref _certificateNumber, value); }
        }

        public System.DateTime? DateOfIssue
        {
            get { return _dateOfIssue; }
            set { DataChangeCheck(ref _dateOfIssue, value); }
        }

        public System.DateTime? CalibrationDueDate
        {
            get { return _calibrationDueDate; }
            set { DataChangeCheck(ref _calibrationDueDate, value); }
        }

        public string CalibrationLab
        {
            get { return _calibrationLab; }
            set { DataChangeCheck(ref _calibrationLab, value); }
        }

        public string Description1
        {
            get { return _description1; }
            set { DataChangeCheck(ref _description1, value); }
        }

        public string Description2
        {
            get { return _description2; }
            set { DataChangeCheck(ref _description2, value); }
        }

        public XmlDocument Details
        {
            get { return _details; }
            set { DataChangeCheck(ref _details, value); }
        }

        public bool IsPrimary
        {
            get { return _isPrimary; }
            set { DataChangeCheck(ref _isPrimary, value); }
        }

        /// <summary>
        /// Only a stored flag here; setting it changes this field and removes nothing by itself.
        /// </summary>
        public bool IsDeleted
        {
            get { return _isDeleted; }
            set { DataChangeCheck(ref _isDeleted, value); }
        }

        public bool IsCustom
        {
            get { return _isCustom; }
            set { DataChangeCheck(ref _isCustom, value); }
        }

        public bool IsFavorite
        {
            get { return _isFavorite; }
            set { DataChangeCheck(ref _isFavorite, value); }
        }

        public System.Collections.Generic.IList<string> CertificationCases
        {
            get { return _certificationCases; }
            set { DataChangeCheck(ref _certificationCases, value); }
        }

        public string ModelType
        {
            get { return _modelType; }
            set { DataChangeCheck(ref _modelType, value); }
        }

        public string BuretteType
        {
            get { return _buretteType; }
            set { DataChangeCheck(ref _buretteType, value); }
        }

        public double? BuretteVolume
        {
            get { return _buretteVolume; }
            set { DataChangeCheck(ref _buretteVolume, value); }
        }

        public double? Uncertainty
        {
            get { return _uncertainty; }
            set { DataChangeCheck(ref _uncertainty, value); }
        }

        public string Supplier
        {
            get { return _supplier; }
            set { DataChangeCheck(ref _supplier, value); }
        }

        public double? TrimmingResistorCertifiedValue
        {
            get { return _trimmingResistorCertifiedValue; }
            set { DataChangeCheck(ref _trimmingResistorCertifiedValue, value); }
        }

        public string ChipId
        {
            get { return _chipId; }
            set { DataChangeCheck(ref _chipId, value); }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { DataChangeCheck(ref _firmwareVersion, value); }
        }

        public Dimension ActualDimension
        {
            get { return _actualDimension; }
            set { DataChangeCheck(ref _actualDimension, value); }
        }

        public Dimension NominalDimension
        {
            get { return _nominalDimension; }
            set { DataChangeCheck(ref _nominalDimension, value); }
        }

        public bool? Certified
        {
            get { return _certified; }
            set { DataChangeCheck(ref _certified, value); }
        }

        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set { DataChangeCheck(ref _unitOfMeasure, value); }
        }

        /// <summary>
        /// A stored flag only; no other setter in this class reads it before writing its own field.
        /// </summary>
        public bool EditingLocked
        {
            get { return editingLocked; }
            set { DataChangeCheck(ref editingLocked, value); }
        }

        /// <summary>
        /// Fields from here down sit next to their properties instead of in the block above, but
        /// they follow the same DataChangeCheck pattern.
        /// </summary>
        private bool _referenceBuretteIsSerialNoOnGlass;
        public bool ReferenceBuretteIsSerialNoOnGlass
        {
            get { return _referenceBuretteIsSerialNoOnGlass; }
            set { DataChangeCheck(ref _referenceBuretteIsSerialNoOnGlass, value); }
        }

        private string _sensorModelType;
        public string SensorModelType
        {
            get { return _sensorModelType; }
            set { DataChangeCheck(ref _sensorModelType, value); }
        }

        private string _sensorSerialNumber;
        public string SensorSerialNumber
        {
            get { return _sensorSerialNumber; }
            set { DataChangeCheck(ref _sensorSerialNumber, value); }
        }

        /// <summary>
        /// Being short?, the order ranges from -32768 to 32767, and null leaves an item without any
        /// order.
        /// </summary>
        private short? _sortOrder;
        public short? SortOrder
        {
            get { return _sortOrder; }
            set { DataChangeCheck(ref _sortOrder, value); }
        }

        /// <summary>
        /// Returns a new valid result on each call, so none of the values above, null or otherwise,
        /// is rejected here.
        /// </summary>
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
