/*
 * Converts client equipment into the server Equipment contract, including its nested class and
 * type objects. ToServiceEntity serializes the Details XML into a string, normalizes the
 * certification cases to an array, and copies the two optional dimensions. Two private helpers
 * convert the class and type, and the class helper calls the type helper for the type nested
 * inside the class. Every converter returns null for null input.
 */
using System.Linq;
using System.Xml;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMSync.Processes.Data.Translations
{
    using System.Collections.Generic;
    using System.IO;

    static class EquipmentTranslations
    {
        /// <summary>
        /// Converts to server equipment object
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>service equipment object</returns>
        public static Equipment ToServiceEntity(this IEquipment entity)
        {
            if (entity == null)
            {
                return null;
            }

            // Stays null when the equipment has no details, and the contract then receives null.
            string details = null;
            
            if (entity.Details != null)
            {
                // Writes the Details XML node through an XmlTextWriter into a StringWriter, so the
                // contract carries the XML as text.
                var textWriter = new StringWriter();
                var writer = new XmlTextWriter(textWriter);

                entity.Details.WriteTo(writer);

                details = textWriter.ToString();
            }

            // Certification cases are never null in the result: a null or empty list becomes an
            // empty array, and otherwise the cases are copied into a new array. Actual and nominal
            // dimensions stay null when they are missing. ServiceProviderNumber is always sent as
            // null.
            return new Equipment
            {
                CalibrationDueDate = entity.CalibrationDueDate,
                CertificateNumber = entity.CertificateNumber,
                CalibrationLab = entity.CalibrationLab,
                DateOfIssue = entity.DateOfIssue,
                Deleted = entity.IsDeleted,
                Description1 = entity.Description1,
                Description2 = entity.Description2,
                Details = details,
                EquipmentClass = ToEquipmentServiceEntity(entity.EquipmentClass),
                EquipmentType = ToEquipmentServiceEntity(entity.EquipmentType),
                EquipmentNumber = entity.EquipmentNumber,
                IsPrimary = entity.IsPrimary,
                ServerID = entity.ServerId,
                IsCustom = entity.IsCustom,
                BuretteType = entity.BuretteType,
                Uncertainty = entity.Uncertainty,
                BuretteVolume = entity.BuretteVolume,
                CertificationCases = entity.CertificationCases == null || !entity.CertificationCases.Any()
                  ?  new string[] {}
                  : new List<string>(entity.CertificationCases).ToArray(),
                ChipId = entity.ChipId,
                FirmwareVersion = entity.FirmwareVersion,
                ModelType = entity.ModelType,
                Supplier = entity.Supplier,
                TrimmingResistorCertifiedValue = entity.TrimmingResistorCertifiedValue,
                Certified = entity.Certified,
                UnitOfMeasure = entity.UnitOfMeasure,
                ActualDimension = entity.ActualDimension != null ? new Dimension
                {
                    Height = entity.ActualDimension.Height,
                    Length = entity.ActualDimension.Length,
                    Width = entity.ActualDimension.Width,
                } : null,
                NominalDimension = entity.NominalDimension != null ? new Dimension
                {
                    Height = entity.NominalDimension.Height,
                    Length = entity.NominalDimension.Length,
                    Width = entity.NominalDimension.Width,
                } : null,
                ServiceProviderNumber = null,
                ReferenceBuretteIsSerialNoOnGlass = entity.ReferenceBuretteIsSerialNoOnGlass,
                SensorModelType = entity.SensorModelType,
                SensorSerialNumber = entity.SensorSerialNumber,
                SortOrder = entity.SortOrder
            };
        }

        /// <summary>
        /// Converts to a service equipment class object
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>service equipment class object</returns>
        static EquipmentClass ToEquipmentServiceEntity(this IEquipmentClass entity)
        {
            // Returns null for a missing class, so equipment without a class is sent with a null
            // EquipmentClass.
            if (entity == null)
            {
                return null;
            }

            // The class carries its own equipment type, converted by the type helper, as well as
            // its name.
            return new EquipmentClass
            {
                EquipmentClassName = entity.Name,
                EquipmentType = ToEquipmentServiceEntity(entity.EquipmentType)
            };
        }

        /// <summary>
        /// Converts to a service equipment type object
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>service equipment type object</returns>
        static EquipmentType ToEquipmentServiceEntity(this IEquipmentType entity)
        {
            // Returns null for a missing type.
            if (entity == null)
            {
                return null;
            }

            // Only the name is sent for a type.
            return new EquipmentType()
            {
                EquipmentTypeName = entity.Name
            };
        }
    }
}
