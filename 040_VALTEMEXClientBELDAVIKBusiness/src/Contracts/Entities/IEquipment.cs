namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;
    using VALTEMEX.Data.Core.DomainDriven;

    /// <summary>
    /// Test equipment record used by technicians. It implements IValidate, so it can check itself
    /// before saving.
    /// </summary>
    public interface IEquipment : IEntity<IEquipment>, IValidate
    {
        /// <summary>
        /// Nullable: null for equipment not yet known to the server.
        /// </summary>
        long? ServerId
        {
            get; set;
        }

        /// <summary>
        /// Equipment type; the class below carries its own type, and the two should agree.
        /// </summary>
        IEquipmentType EquipmentType
        {
            get; set;
        }

        /// <summary>
        /// Class of the equipment, which itself belongs to an IEquipmentType.
        /// </summary>
        IEquipmentClass EquipmentClass
        {
            get; set;
        }

        /// <summary>
        /// Equipment number, held as text.
        /// </summary>
        string EquipmentNumber
        {
            get; set;
        }

        /// <summary>
        /// Certificate number, held as text.
        /// </summary>
        string CertificateNumber
        {
            get; set;
        }

        /// <summary>
        /// Nullable: null when no certificate issue date is recorded.
        /// </summary>
        DateTime? DateOfIssue
        {
            get; set;
        }

        /// <summary>
        /// Nullable: null when no calibration due date is known.
        /// </summary>
        DateTime? CalibrationDueDate
        {
            get; set;
        }

        /// <summary>
        /// Calibration laboratory, held as free text.
        /// </summary>
        string CalibrationLab
        {
            get; set;
        }

        /// <summary>
        /// First of two free-text descriptions.
        /// </summary>
        string Description1
        {
            get; set;
        }

        /// <summary>
        /// Second free-text description.
        /// </summary>
        string Description2
        {
            get; set;
        }

        /// <summary>
        /// Extra details held as an XmlDocument; null is possible when none are stored.
        /// </summary>
        XmlDocument Details
        {
            get; set;
        }

        /// <summary>
        /// Marks primary equipment.
        /// </summary>
        bool IsPrimary
        {
            get; set;
        }

        /// <summary>
        /// Soft-delete flag; the record stays in storage.
        /// </summary>
        bool IsDeleted
        {
            get; set;
        }

        /// <summary>
        /// Marks equipment created locally rather than received from the server.
        /// </summary>
        bool IsCustom
        {
            get; set;
        }

        /// <summary>
        /// User favourite flag.
        /// </summary>
        bool IsFavorite
        {
            get; set;
        }

        /// <summary>
        /// Certification cases, kept as a list of strings.
        /// </summary>
        IList<string> CertificationCases
        {
            get; set;
        }


        /// <summary>
        /// Model type, held as free text rather than as an IModelType entity.
        /// </summary>
        string ModelType { get; set; }
        /// <summary>
        /// Burette type, held as free text.
        /// </summary>
        string BuretteType { get; set; }

        /// <summary>
        /// Nullable: null when no volume applies.
        /// </summary>
        System.Nullable<double> BuretteVolume
        {
            get; set;
        }

        /// <summary>
        /// Nullable: null when no uncertainty is recorded.
        /// </summary>
        System.Nullable<double> Uncertainty
        {
            get; set;
        }

        /// <summary>
        /// Supplier name, held as free text.
        /// </summary>
        string Supplier { get; set; }

        /// <summary>
        /// Gets or sets trimming resistor certified value.
        /// </summary>
        System.Nullable<double> TrimmingResistorCertifiedValue { get; set; }

        /// <summary>
        /// Gets or sets chip id.
        /// </summary>
        string ChipId { get; set; }

        /// <summary>
        /// Gets or sets firmware version.
        /// </summary>
        string FirmwareVersion { get; set; }

        /// <summary>
        /// Gets or sets Actual dimension.
        /// </summary>
        Dimension ActualDimension { get; set; }

        /// <summary>
        /// Gets or sets nominal dimension.
        /// </summary>
        Dimension NominalDimension { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether it is certified.
        /// </summary>
        bool? Certified { get; set; }

        /// <summary>
        /// Gets or sets value indicating unit of masure.
        /// </summary>
        string UnitOfMeasure { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether it is locked.
        /// </summary>
        bool EditingLocked { get; set; }

        /// <summary>
        /// Flag on the reference burette tied to where its serial number appears, per its name.
        /// </summary>
        bool ReferenceBuretteIsSerialNoOnGlass { get; set; }

        /// <summary>
        /// Sensor model type, held as free text.
        /// </summary>
        string SensorModelType { get; set; }

        /// <summary>
        /// Sensor serial number, held as free text.
        /// </summary>
        string SensorSerialNumber { get; set; }

        /// <summary>
        /// Nullable short: null means there is no explicit position in the ordering.
        /// </summary>
        System.Nullable<short> SortOrder
        {
            get; set;
        }
    }
}
