/*
 * Translates devices between the data-layer and business-layer entity types in both directions,
 * passing the related customer, model, manufacturer, service hierarchy and sales-org references
 * through their own translation extensions. The full read copies the complete list of device
 * properties and then sets the result's change state from the source flag. The write builds a data
 * entity from the container and, depending on loadAll, either translates customer and model fully
 * or sends them as id-only stubs. A light read copies a smaller set of properties and uses light
 * translations for the model, proposed customer and manufacturer. A new device property has to be
 * added to each method that should carry it.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class DeviceTranslations
    {
        /// <summary>
        /// Builds a business Device from a data device: scalar fields are copied as they are, while
        /// Customer, Model, ProposedCustomer, Manufacturer, ServiceHierarchy and SalesOrg are each
        /// converted by their own ToBusinessEntity extension, which decides how a null reference on
        /// the source is treated.
        /// </summary>
        public static IDevice ToBusinessEntity(this Data.Contracts.Entities.IDevice entity)
        {
            // A null source yields null rather than an empty device, so callers must check the
            // result.
            if (entity == null) return null;

            // The id is rebuilt for the business interface through ToType, whereas ToDataEntity
            // only copies the raw Id value back.
            Device data = new Device()
            {
                EntityId = entity.EntityId.ToType<IDevice>(),
                ServerId = entity.ServerId,
                AlternateModelName = entity.AlternateModelName,
                AssetNumber = entity.AssetNumber,
                Customer = entity.Customer.ToBusinessEntity(),
                Description = entity.Description,
                LocationNotes = entity.LocationNotes,
                Model = entity.Model.ToBusinessEntity(),
                SerialNumber = entity.SerialNumber,
                MTReferenceProduct = entity.MTReferenceProduct,
                Building = entity.Building,
                Floor = entity.Floor,
                Room = entity.Room,
                SystemName = entity.SystemName,
                SystemId = entity.SystemId,
                SoftwareVersion = entity.SoftwareVersion,
                SystemRegistrationNumber = entity.SystemRegistrationNumber,
                SpecialEnvironmentFactor = entity.SpecialEnvironmentFactor,
                LegalForTrade = entity.LegalForTrade,
                PurchaseDate = entity.PurchaseDate,
                InstallDate = entity.InstallDate,
                WarrantyEndDate = entity.WarrantyEndDate,
                WarrantyStartDate = entity.WarrantyStartDate,
                OutOfServiceDate = entity.OutOfServiceDate,
                LastMaintenanceDate = entity.LastMaintenanceDate,
                LastMaintenanceTechnician = entity.LastMaintenanceTechnician,
                iBaseNote1 = entity.iBaseNote1,
                iBaseNote2 = entity.iBaseNote2,
                iBaseNote3 = entity.iBaseNote3,
                DataHasChanged = entity.DataHasChanged,
                TerminalSerialNumber = entity.TerminalSerialNumber,
                TerminalType = entity.TerminalType,
                PrinterSerialNumber = entity.PrinterSerialNumber,
                ProductId = entity.ProductId,
                TechnicianMemoField = entity.TechnicianMemoField,
                InternalIdentificationNumber = entity.InternalIdentificationNumber,
                StarESoftwareVersion = entity.StarESoftwareVersion,
                ModuleId = entity.ModuleId,
                Hardlock = entity.Hardlock,
                InternalInspectionNumber = entity.InternalInspectionNumber,
                PlatformVersion = entity.PlatformVersion,
                Branding = entity.Branding,
                ModuleSerialNumber = entity.ModuleSerialNumber,
                PsuSerialNumber = entity.PsuSerialNumber,
                Frequency = entity.Frequency,
                Stagger = entity.Stagger,
                RejectType = entity.RejectType,
                CustomerCostCenter = entity.CustomerCostCenter,
                DepartmentName = entity.DepartmentName,
                DepartmentId = entity.DepartmentId,
                ProposedCustomer = entity.ProposedCustomer.ToBusinessEntity(),
                ProposedSerialNumber = entity.ProposedSerialNumber,
                SapiObjectId = entity.SapiObjectId,
                ConfigurationNotes = entity.ConfigurationNotes,
                Manufacturer = entity.Manufacturer.ToBusinessEntity(),
                ReferenceProductDescription = entity.ReferenceProductDescription,
                ServiceHierarchy = entity.ServiceHierarchy.ToBusinessEntity(),
                EnvironmentalCode = entity.EnvironmentalCode,
                AlternateAssetID = entity.AlternateAssetID,
                iObjectNote1 = entity.iObjectNote1,
                iObjectNote2 = entity.iObjectNote2,
                iObjectNote3 = entity.iObjectNote3,
                IsUnderContract = entity.IsUnderContract,
                IpAddress = entity.IpAddress,
                VerifiedUntilDate = entity.VerifiedUntilDate,
                SalesOrg = entity.SalesOrg.ToBusinessEntity()
            };
            // Runs after every property has been assigned, so the change state it sets from the
            // source flag is not overwritten by any later assignment in this method.
            data.ResetDataHasChanged(entity.DataHasChanged);
            return data;
        }

        /// <summary>
        /// Builds a data device from a business device. loadAll only affects Customer and Model:
        /// true translates both fully, with the model also called with loadAll true so its own
        /// references are followed; false sends objects carrying just their ids. ProposedCustomer,
        /// Manufacturer, ServiceHierarchy and SalesOrg go through their own extensions whatever the
        /// flag is.
        /// </summary>
        public static Data.Contracts.Entities.IDevice ToDataEntity(this IDevice interfaceEntity, bool loadAll)
        {
            // Works on the concrete Device, so a null input or any other IDevice implementation
            // returns null instead of a data entity.
            var entity = interfaceEntity as Device;
            if (entity == null) return null;

            // The data implementation is obtained from the container rather than constructed here,
            // so this code depends only on the data contract.
            var data = Container.Current.Resolve<Data.Contracts.Entities.IDevice>();
            if (loadAll)
            {
                data.Customer = entity.Customer.ToDataEntity();
                data.Model = entity.Model.ToDataEntity(true);
            }
            else
            {
                // Id-only stubs: with loadAll false the customer and model must be non-null, since
                // their ids are read directly. For example, a model with id 42 becomes a resolved
                // IModel whose only assigned value is EntityId.Id = 42.
                data.Customer = Container.Current.Resolve<Data.Contracts.Entities.ICustomer>();
                data.Customer.EntityId.Id = entity.Customer.EntityId.Id;
                data.Model = Container.Current.Resolve<Data.Contracts.Entities.IModel>();
                data.Model.EntityId.Id = entity.Model.EntityId.Id;
            }
            // The id goes into the EntityId object the resolved instance already owns, rather than
            // replacing that object.
            data.EntityId.Id = entity.EntityId.Id;
            data.ServerId = entity.ServerId;
            data.AlternateModelName = entity.AlternateModelName;
            data.AssetNumber = entity.AssetNumber;
            data.Description = entity.Description;
            data.LocationNotes = entity.LocationNotes;
            data.SerialNumber = entity.SerialNumber;
            data.MTReferenceProduct = entity.MTReferenceProduct;
            data.Building = entity.Building;
            data.Floor = entity.Floor;
            data.Room = entity.Room;
            data.SystemName = entity.SystemName;
            data.SystemId = entity.SystemId;
            data.SoftwareVersion = entity.SoftwareVersion;
            data.SystemRegistrationNumber = entity.SystemRegistrationNumber;
            data.SpecialEnvironmentFactor = entity.SpecialEnvironmentFactor;
            data.LegalForTrade = entity.LegalForTrade;
            data.PurchaseDate = entity.PurchaseDate;
            data.InstallDate = entity.InstallDate;
            data.WarrantyEndDate = entity.WarrantyEndDate;
            data.WarrantyStartDate = entity.WarrantyStartDate;
            data.OutOfServiceDate = entity.OutOfServiceDate;
            data.LastMaintenanceDate = entity.LastMaintenanceDate;
            data.LastMaintenanceTechnician = entity.LastMaintenanceTechnician;
            data.iBaseNote1 = entity.iBaseNote1;
            data.iBaseNote2 = entity.iBaseNote2;
            data.iBaseNote3 = entity.iBaseNote3;
            // The change flag is copied as a plain value here; no reset call follows, unlike the
            // two reads.
            data.DataHasChanged = entity.DataHasChanged;
            data.TerminalSerialNumber = entity.TerminalSerialNumber;
            data.TerminalType = entity.TerminalType;
            data.PrinterSerialNumber = entity.PrinterSerialNumber;
            data.ProductId = entity.ProductId;
            data.TechnicianMemoField = entity.TechnicianMemoField;
            data.InternalIdentificationNumber = entity.InternalIdentificationNumber;
            data.StarESoftwareVersion = entity.StarESoftwareVersion;
            data.ModuleId = entity.ModuleId;
            data.Hardlock = entity.Hardlock;
            data.InternalInspectionNumber = entity.InternalInspectionNumber;
            data.PlatformVersion = entity.PlatformVersion;
            data.Branding = entity.Branding;
            data.ModuleSerialNumber = entity.ModuleSerialNumber;
            data.PsuSerialNumber = entity.PsuSerialNumber;
            data.Frequency = entity.Frequency;
            data.Stagger = entity.Stagger;
            data.RejectType = entity.RejectType;
            data.CustomerCostCenter = entity.CustomerCostCenter;
            data.DepartmentName = entity.DepartmentName;
            data.DepartmentId = entity.DepartmentId;
            // ProposedCustomer, Manufacturer, ServiceHierarchy and SalesOrg are always translated
            // through their own ToDataEntity, independent of loadAll.
            data.ProposedCustomer = entity.ProposedCustomer.ToDataEntity();
            data.ProposedSerialNumber = entity.ProposedSerialNumber;
            data.SapiObjectId = entity.SapiObjectId;
            data.ConfigurationNotes = entity.ConfigurationNotes;
            data.Manufacturer = entity.Manufacturer.ToDataEntity();
            data.ReferenceProductDescription = entity.ReferenceProductDescription;
            data.ServiceHierarchy = entity.ServiceHierarchy.ToDataEntity();
            data.EnvironmentalCode = entity.EnvironmentalCode;
            data.AlternateAssetID = entity.AlternateAssetID;
            data.iObjectNote1 = entity.iObjectNote1;
            data.iObjectNote2 = entity.iObjectNote2;
            data.iObjectNote3 = entity.iObjectNote3;
            data.IsUnderContract = entity.IsUnderContract;
            data.IpAddress = entity.IpAddress;
            data.VerifiedUntilDate = entity.VerifiedUntilDate;
            data.SalesOrg = entity.SalesOrg.ToDataEntity();

            return data;
        }

        // Method added, so no all the deivce's properties are accessed, an therefore some properties are not filled.
        public static IDevice ToBusinessEntityLight(this Data.Contracts.Entities.IDevice entity)
        {
            // Returns null for a null source, like the full read.
            if (entity == null)
                return null;

            // Leaves out the iBase notes, TerminalSerialNumber, TerminalType, PrinterSerialNumber,
            // ProductId, TechnicianMemoField, InternalIdentificationNumber, StarESoftwareVersion,
            // ModuleId, Hardlock, InternalInspectionNumber, PlatformVersion, Branding,
            // ModuleSerialNumber, PsuSerialNumber, Frequency, Stagger, RejectType,
            // ServiceHierarchy and IsUnderContract, so they keep whatever a new Device starts
            // with; passing such a device to ToDataEntity writes those starting values, not the
            // stored ones. Customer and SalesOrg still use the full translation, while Model,
            // ProposedCustomer and Manufacturer use their light versions.
            Device data = new Device()
            {
                EntityId = entity.EntityId.ToType<IDevice>(),
                ServerId = entity.ServerId,
                AlternateModelName = entity.AlternateModelName,
                AssetNumber = entity.AssetNumber,
                Customer = entity.Customer.ToBusinessEntity(),
                Description = entity.Description,
                LocationNotes = entity.LocationNotes,
                Model = entity.Model.ToBusinessEntityLight(),
                SerialNumber = entity.SerialNumber,
                MTReferenceProduct = entity.MTReferenceProduct,
                Building = entity.Building,
                Floor = entity.Floor,
                Room = entity.Room,
                SystemName = entity.SystemName,
                SystemId = entity.SystemId,
                SoftwareVersion = entity.SoftwareVersion,
                SystemRegistrationNumber = entity.SystemRegistrationNumber,
                SpecialEnvironmentFactor = entity.SpecialEnvironmentFactor,
                LegalForTrade = entity.LegalForTrade,
                PurchaseDate = entity.PurchaseDate,
                InstallDate = entity.InstallDate,
                WarrantyEndDate = entity.WarrantyEndDate,
                WarrantyStartDate = entity.WarrantyStartDate,
                OutOfServiceDate = entity.OutOfServiceDate,
                LastMaintenanceDate = entity.LastMaintenanceDate,
                LastMaintenanceTechnician = entity.LastMaintenanceTechnician,
                DataHasChanged = entity.DataHasChanged,
                CustomerCostCenter = entity.CustomerCostCenter,
                DepartmentName = entity.DepartmentName,
                DepartmentId = entity.DepartmentId,
                ProposedCustomer = entity.ProposedCustomer.ToBusinessEntityLight(),
                ProposedSerialNumber = entity.ProposedSerialNumber,
                SapiObjectId = entity.SapiObjectId,
                ConfigurationNotes = entity.ConfigurationNotes,
                Manufacturer = entity.Manufacturer.ToBusinessEntityLight(),
                ReferenceProductDescription = entity.ReferenceProductDescription,
                EnvironmentalCode = entity.EnvironmentalCode,
                AlternateAssetID = entity.AlternateAssetID,
                iObjectNote1 = entity.iObjectNote1,
                iObjectNote2 = entity.iObjectNote2,
                iObjectNote3 = entity.iObjectNote3,
                IpAddress = entity.IpAddress,
                VerifiedUntilDate = entity.VerifiedUntilDate,
                SalesOrg = entity.SalesOrg.ToBusinessEntity()
            };
            // Same reset as in the full read, applied after the smaller property set has been
            // assigned.
            data.ResetDataHasChanged(entity.DataHasChanged);
            return data;
        }

    }
}
