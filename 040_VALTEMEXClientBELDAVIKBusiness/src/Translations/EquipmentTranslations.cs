/*
 * Converts equipment records between the data contract IEquipment and the business Equipment,
 * field by field in both directions. Nested type and class references go through their own
 * translators, the two dimensions pass through Clone, and certification cases change shape: the
 * data side holds ICertificationCase objects while the business side keeps only their case-number
 * strings. The business-to-data path accepts only the concrete Equipment class, and the
 * data-to-business path ends by handing the source's DataHasChanged value to ResetDataHasChanged.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class EquipmentTranslations
    {
        public static Contracts.Entities.IEquipment ToBusinessEntity(this Data.Contracts.Entities.IEquipment entity)
        {
            if (entity == null)
                return null;

            // CertificationCases starts as a new empty list and is filled below, so the business
            // entity has a non-null list even when the data side has none. ActualDimension and
            // NominalDimension use ?.Clone(), so a null dimension stays null, and the as cast
            // turns a clone that is not a Dimension into null.
            var retVal = new Equipment
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IEquipment>(),
                ServerId = entity.ServerId,
                EquipmentType = entity.EquipmentType.ToBusinessEntity(),
                EquipmentClass = entity.EquipmentClass.ToBusinessEntity(),
                EquipmentNumber = entity.EquipmentNumber,
                CertificateNumber = entity.CertificateNumber,
                DateOfIssue = entity.DateOfIssue,
                CalibrationDueDate = entity.CalibrationDueDate,
                CalibrationLab = entity.CalibrationLab,
                Description1 = entity.Description1,
                Description2 = entity.Description2,
                Details = entity.Details,
                IsPrimary = entity.IsPrimary,
                IsDeleted = entity.IsDeleted,
                DataHasChanged = entity.DataHasChanged,
                IsCustom = entity.IsCustom,
                IsFavorite = entity.IsFavorite,
                ModelType = entity.ModelType,
                CertificationCases = new List<string>(),
                BuretteType = entity.BuretteType,
                Uncertainty = entity.Uncertainty,
                BuretteVolume = entity.BuretteVolume,
                Supplier = entity.Supplier,
                TrimmingResistorCertifiedValue = entity.TrimmingResistorCertifiedValue,
                ChipId = entity.ChipId,
                FirmwareVersion = entity.FirmwareVersion,
                Certified = entity.Certified,
                ActualDimension = entity.ActualDimension?.Clone() as VALTEMEX.Data.Core.DomainDriven.Dimension,
                NominalDimension = entity.NominalDimension?.Clone() as VALTEMEX.Data.Core.DomainDriven.Dimension,
                UnitOfMeasure = entity.UnitOfMeasure,
                EditingLocked = entity.EditingLocked,
                ReferenceBuretteIsSerialNoOnGlass = entity.ReferenceBuretteIsSerialNoOnGlass,
                SensorModelType = entity.SensorModelType,
                SensorSerialNumber = entity.SensorSerialNumber,
                SortOrder = entity.SortOrder
            };

            // A null collection leaves the list empty; otherwise each case adds its CaseNumber in
            // enumeration order, e.g. cases numbered "A1" and "B2" give ["A1", "B2"].
            if (entity.CertificationCases != null)
            {
                foreach (var c in entity.CertificationCases)
                {
                    retVal.CertificationCases.Add(c.CaseNumber);
                }
            }

            // Runs only after every property has been assigned and receives the source's
            // DataHasChanged, so nothing set later in this method can overwrite what it leaves
            // behind.
            retVal.ResetDataHasChanged(entity.DataHasChanged);
            return retVal;
        }

        public static Data.Contracts.Entities.IEquipment ToDataEntity(this Contracts.Entities.IEquipment interfaceEntity)
        {
            // The as cast means null, or any IEquipment implementation other than Equipment,
            // translates to null rather than throwing.
            var entity = interfaceEntity as Equipment;
            if (entity == null)
                return null;
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.IEquipment>();
            // Only the Id inside the resolved instance's existing EntityId is set, so the
            // registered type must provide a non-null EntityId.
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.ServerId = entity.ServerId;
            // Nested references go through EquipmentTypeTranslations and
            // EquipmentClassTranslations, which return null for null input.
            retVal.EquipmentType = entity.EquipmentType.ToDataEntity();
            retVal.EquipmentClass = entity.EquipmentClass.ToDataEntity();
            retVal.EquipmentNumber = entity.EquipmentNumber;
            retVal.CertificateNumber = entity.CertificateNumber;
            retVal.DateOfIssue = entity.DateOfIssue;
            retVal.CalibrationDueDate = entity.CalibrationDueDate;
            retVal.CalibrationLab = entity.CalibrationLab;
            retVal.Description1 = entity.Description1;
            retVal.Description2 = entity.Description2;
            retVal.Details = entity.Details;
            retVal.IsPrimary = entity.IsPrimary;
            retVal.IsDeleted = entity.IsDeleted;
            retVal.DataHasChanged = entity.DataHasChanged;
            retVal.IsCustom = entity.IsCustom;
            retVal.IsFavorite = entity.IsFavorite;
            retVal.ModelType = entity.ModelType;
            retVal.BuretteType = entity.BuretteType;
            retVal.Uncertainty = entity.Uncertainty;
            retVal.BuretteVolume = entity.BuretteVolume;
            retVal.Supplier = entity.Supplier;
            retVal.TrimmingResistorCertifiedValue = entity.TrimmingResistorCertifiedValue;
            retVal.ChipId = entity.ChipId;
            retVal.FirmwareVersion = entity.FirmwareVersion;
            retVal.Certified = entity.Certified;
            retVal.ActualDimension = entity.ActualDimension?.Clone() as VALTEMEX.Data.Core.DomainDriven.Dimension;
            retVal.NominalDimension = entity.NominalDimension?.Clone() as VALTEMEX.Data.Core.DomainDriven.Dimension;
            retVal.UnitOfMeasure = entity.UnitOfMeasure;
            retVal.EditingLocked = entity.EditingLocked;
            retVal.ReferenceBuretteIsSerialNoOnGlass = entity.ReferenceBuretteIsSerialNoOnGlass;
            retVal.SensorModelType = entity.SensorModelType;
            retVal.SensorSerialNumber = entity.SensorSerialNumber;
            retVal.SortOrder = entity.SortOrder;

            // Assigned a new list unconditionally, so the data entity's CertificationCases is
            // never null after translation.
            retVal.CertificationCases = new List<Data.Contracts.Entities.ICertificationCase>();
            if (entity.CertificationCases != null)
            {
                foreach (var c in entity.CertificationCases)
                {
                    // Each case-number string becomes a new CertificationCase with only CaseNumber
                    // set, so a round trip keeps the case numbers but no other case data.
                    retVal.CertificationCases.Add(new Data.Entities.CertificationCase { CaseNumber = c });
                }
            }

            return retVal;

        }
    }
}
