/*
 * Describes one piece of equipment as settable properties filled by a single long constructor. It
 * copies each argument directly, except the certification cases, which it copies into a new list.
 */
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class EquipmentContract
    {
        /// <summary>
        /// The constructor takes thirty-three positional arguments, many of the same type, so two
        /// adjacent strings or bools can be swapped without a compile error. For example,
        /// isPrimary, isDeleted, dataHasChanged and isCustom appear in a row.
        /// </summary>
        public EquipmentContract(long? serverId, string equipmentClassName, string equipmentTypeName,
            string equipmentNumber, string certificateNumber, DateTime? dateOfIssue,
            DateTime? calibrationDueDate, string calibrationLab, string description1, string description2,
            string details, bool isPrimary, bool isDeleted, bool dataHasChanged, bool isCustom,
            IEnumerable<string> certificationCases, string modelType, string buretteType,
            double? buretteVolume, double? uncertainty, string supplier,
            double? trimmingResistorCertifiedValue, string chipId, string firmwareVersion, bool? certified,
            DimensionContract actualDimension, DimensionContract nominalDimension, string unitOfMeasure, bool editingLocked, bool referenceBuretteIsSerialNoOnGlass, string sensorModelType, string sensorSerialNumber, short? sortOrder)
        {
            ServerId = serverId;
            EquipmentClassName = equipmentClassName;
            EquipmentTypeName = equipmentTypeName;
            EquipmentNumber = equipmentNumber;
            CertificateNumber = certificateNumber;
            DateOfIssue = dateOfIssue;
            CalibrationDueDate = calibrationDueDate;
            CalibrationLab = calibrationLab;
            Description1 = description1;
            Description2 = description2;
            Details = details;
            IsPrimary = isPrimary;
            IsDeleted = isDeleted;
            DataHasChanged = dataHasChanged;
            IsCustom = isCustom;
            // A null sequence becomes an empty list and any other sequence is copied, so
            // CertificationCase is not null right after construction and later changes to the
            // caller's collection do not reach it. For example, passing an array of two codes
            // gives a new List holding those two.
            CertificationCase = certificationCases == null ? new List<string>() : new List<string>(certificationCases);
            ModelType = modelType;
            BuretteType = buretteType;
            BuretteVolume = buretteVolume;
            Uncertainty = uncertainty;
            Supplier = supplier;
            TrimmingResistorCertifiedValue = trimmingResistorCertifiedValue;
            ChipId = chipId;
            FirmwareVersion = firmwareVersion;
            Certified = certified;
            // Both dimensions are stored as the references passed, null included, so the caller
            // and this object share the same DimensionContract instances.
            ActualDimension = actualDimension ?? null;
            NominalDimension = nominalDimension ?? null;
            UnitOfMeasure = unitOfMeasure;
            EditingLocked = editingLocked;
            ReferenceBuretteIsSerialNoOnGlass = referenceBuretteIsSerialNoOnGlass;
            SensorModelType = sensorModelType;
            SensorSerialNumber = sensorSerialNumber;
            SortOrder = sortOrder;
        }

        public DimensionContract ActualDimension { get; set; }
        public string BuretteType { get; set; }
        public double? BuretteVolume { get; set; }
        public DateTime? CalibrationDueDate { get; set; }
        public string CalibrationLab { get; set; }
        public string CertificateNumber { get; set; }
        /// <summary>
        /// The public setter accepts any IList, including null or a fixed-size array, and replaces
        /// the list the constructor built.
        /// </summary>
        public IList<string> CertificationCase { get; set; }

        /// <summary>
        /// Certified is nullable, so it separates "not stated" from false, unlike IsPrimary,
        /// IsDeleted and IsCustom.
        /// </summary>
        public bool? Certified { get; set; }

        public string ChipId { get; set; }

        public bool DataHasChanged { get; set; }

        public DateTime? DateOfIssue { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string Details { get; set; }

        public bool EditingLocked { get; set; }

        public string EquipmentClassName { get; set; }

        public string EquipmentNumber { get; set; }

        public string EquipmentTypeName { get; set; }

        public string FirmwareVersion { get; set; }

        public bool IsCustom { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsPrimary { get; set; }

        public string ModelType { get; set; }

        public DimensionContract NominalDimension { get; set; }

        public long? ServerId { get; set; }

        public string Supplier { get; set; }

        public double? TrimmingResistorCertifiedValue { get; set; }

        public double? Uncertainty { get; set; }
        public string UnitOfMeasure { get; set; }

        public bool ReferenceBuretteIsSerialNoOnGlass { get; set; }

        public string SensorModelType { get; set; }
        public string SensorSerialNumber { get; set; }
        /// <summary>
        /// SortOrder is a nullable short, so an int above 32767 cannot be passed without a
        /// narrowing cast, and null leaves the order unset.
        /// </summary>
        public short? SortOrder { get; set; }
    }
}
