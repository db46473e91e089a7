/*
 * Declares an equipment entity: type and class, numbering and calibration data, XML details, state
 * flags, linked certification cases and type-specific values such as burette, resistor, chip and
 * sensor data.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IEquipment : IEntity, IEntity<IEquipment>
    {
        long? ServerId { get; set; }
        IEquipmentType EquipmentType { get; set; }
        IEquipmentClass EquipmentClass { get; set; }
        string EquipmentNumber { get; set; }
        string CertificateNumber { get; set; }
        DateTime? DateOfIssue { get; set; }
        DateTime? CalibrationDueDate { get; set; }
        string CalibrationLab { get; set; }
        string Description1 { get; set; }
        string Description2 { get; set; }
        /// <summary>
        /// Details is a whole XmlDocument, so free-form structured data travels with the entity.
        /// </summary>
        XmlDocument Details { get; set; }
        bool IsPrimary { get; set; }
        bool IsDeleted { get; set; }
        bool DataHasChanged { get; set; }
        bool IsCustom { get; set; }
        bool IsFavorite { get; set; }
        IList<ICertificationCase> CertificationCases { get; set; }
        string ModelType { get; set; }
        string BuretteType { get; set; }
        double? BuretteVolume { get; set; }
        double? Uncertainty { get; set; }
        string Supplier { get; set; }
        double? TrimmingResistorCertifiedValue { get; set; }
        string ChipId { get; set; }
        string FirmwareVersion { get; set; }
        /// <summary>
        /// Actual and nominal dimensions share the Dimension type from the DomainDriven namespace.
        /// </summary>
        Dimension ActualDimension { get; set; }
        Dimension NominalDimension { get; set; }
        /// <summary>
        /// Nullable bool, so certification has three states: true, false or unset.
        /// </summary>
        bool? Certified { get; set; }
        string UnitOfMeasure { get; set; }
        bool EditingLocked { get; set; }
        bool ReferenceBuretteIsSerialNoOnGlass { get; set; }
        string SensorModelType { get; set; }
        string SensorSerialNumber { get; set; }
        /// <summary>
        /// Nullable short, so an item may have no sort position.
        /// </summary>
        short? SortOrder { get; set; }
    }
}
