/*
 * Describes one equipment item as a data entity: type and class references, identification and
 * calibration data, measurement attributes and state flags. Most numeric and date fields are
 * nullable, so absent values stay null instead of zero, and the flags are plain bools that default
 * to false. Nothing here ties EquipmentClass to EquipmentType, so a class whose own EquipmentType
 * differs can still be assigned.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;
using System.Data.Common;
using System;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Equipment : DataEntityBase<IEquipment>, IEquipment
    {
        /// <summary>
        /// Nullable, so an item can exist with no server identifier at all.
        /// </summary>
        public virtual long? ServerId { get; set; }
        public virtual IEquipmentType EquipmentType { get; set; }
        public virtual IEquipmentClass EquipmentClass { get; set; }
        public virtual string EquipmentNumber { get; set; }
        public virtual string CertificateNumber { get; set; }
        public virtual DateTime? DateOfIssue { get; set; }
        public virtual DateTime? CalibrationDueDate { get; set; }
        public virtual string CalibrationLab { get; set; }
        public virtual string Description1 { get; set; }
        public virtual string Description2 { get; set; }
        /// <summary>
        /// Details is a mutable XmlDocument held by reference. Editing that document in place does
        /// not touch DataHasChanged or any other property.
        /// </summary>
        public virtual System.Xml.XmlDocument Details { get; set; }
        public virtual bool IsPrimary { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual bool DataHasChanged { get; set; }
        public virtual bool IsCustom { get; set; }
        public virtual bool IsFavorite { get; set; }
        /// <summary>
        /// This collection has no initializer and stays null until a list is assigned.
        /// </summary>
        public virtual IList<ICertificationCase> CertificationCases { get; set; }
        public virtual string ModelType { get; set; }
        public virtual string BuretteType { get; set; }
        public virtual double? BuretteVolume { get; set; }
        public virtual double? Uncertainty { get; set; }
        public virtual string Supplier { get; set; }
        public virtual double? TrimmingResistorCertifiedValue { get; set; }
        public virtual string ChipId { get; set; }
        public virtual string FirmwareVersion { get; set; }
        public virtual Dimension ActualDimension { get; set; }
        public virtual Dimension NominalDimension { get; set; }
        public virtual bool? Certified { get; set; }
        public virtual string UnitOfMeasure { get; set; }
        public virtual bool EditingLocked { get; set; }
        public virtual bool ReferenceBuretteIsSerialNoOnGlass { get; set; }
        public virtual string SensorModelType { get; set; }
        public virtual string SensorSerialNumber { get; set; }
        /// <summary>
        /// SortOrder is a nullable short, so an unordered item carries null, and set values must
        /// fit between -32768 and 32767.
        /// </summary>
        public virtual short? SortOrder { get; set; }
    }

}
