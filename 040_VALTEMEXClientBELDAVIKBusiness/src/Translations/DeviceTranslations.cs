/*
 * Translates devices between the data layer and the business layer. ToBusinessEntity builds a
 * Device from a data device, translating each related entity through its own extension and
 * rebuilding the environmental factors with the new device passed in. ToBusinessEntityLight does
 * the same with fewer properties and light translations of some relations. ToDataEntity goes the
 * other way: loadAll chooses between fully translated Customer and Model and id-only stubs, and
 * every run recreates the device-to-factor link records. Both business translations end by
 * restoring the stored DataHasChanged flag.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class DeviceTranslations
    {
        /// <summary>
        /// Returns null for a null entity. Otherwise every scalar field is copied, and Customer,
        /// Model, ProposedCustomer, Manufacturer, ServiceHierarchy and SalesOrg each go through
        /// their own ToBusinessEntity, so what a missing relation yields depends on that
        /// translation.
        /// </summary>
        public static IDevice ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDevice entity)
        {
            if (entity == null)
            {
                return null;
            }

            // NOTE: We need to pass the current Device instance to 
            // the environmental Factor translation method in order 
            // to set the circular reference between the two.
            Device device = new Device
            {
                EntityId = entity.EntityId.ToType<IDevice>(),

                ServerId = entity.ServerId,
                AlternateModelName = entity.AlternateModelName,
                AssetNumber = entity.AssetNumber,
                Customer = entity.Customer.ToBusinessEntity(),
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
                AlternateAssetID = entity.AlternateAssetID,
                iObjectNote1 = entity.iObjectNote1,
                iObjectNote2 = entity.iObjectNote2,
                iObjectNote3 = entity.iObjectNote3,
                IsUnderContract = entity.IsUnderContract,
                IpAddress = entity.IpAddress,
                StickerId = entity.StickerId,
                VerifiedUntilDate = entity.VerifiedUntilDate,
                SalesOrg = entity.SalesOrg.ToBusinessEntity(),

            };

            // Each factor is built with the device itself so that it can point back to its owner.
            // This throws if DeviceEnvironmentalFactors is null.
            device.EnvironmentalFactors = entity.DeviceEnvironmentalFactors.Select(def => def.EnvironmentalFactor.ToBusinessEntity(device)).ToList();

            // This runs after every property and the environmental factors have been set, because
            // those setters may mark the device as changed. Resetting it here leaves the flag at the
            // stored DataHasChanged value rather than whatever the assignments produced.
            device.ResetDataHasChanged(entity.DataHasChanged);

            return device;
        }

        /// <summary>
        /// Takes the business interface but accepts only the concrete Device class: the as-cast
        /// turns any other implementation, like null, into a null result. loadAll decides how
        /// Customer and Model are carried: true translates them fully, with Model also getting
        /// loadAll, and false sends id-only stubs.
        /// </summary>
        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDevice ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice interfaceEntity, bool loadAll)
        {
            var tempEntity = interfaceEntity as Device;
            if (tempEntity == null)
            {
				return null;
			}

            // The factor translation below receives this instance before EntityId.Id and the
            // scalar fields are assigned further down. Anything it reads from the device at that
            // moment is still what the container produced, so keep that order in mind before
            // moving steps.
            var entity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDevice>();

	        // With loadAll, Customer and Model are translated in full, and Model passes loadAll on
	        // so that its own relations are expanded too.
	        if (loadAll)
	        {
                entity.Customer = tempEntity.Customer.ToDataEntity();

                entity.Model = tempEntity.Model.ToDataEntity(true);

                // Initialize the relationship structure for new devices
                entity.DeviceEnvironmentalFactors = new List<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDeviceEnvironmentalFactor>();

				// Setup the relationship structure to the environmental factors
				var environmentalFactors = tempEntity.EnvironmentalFactors;
				// A null EnvironmentalFactors leaves DeviceEnvironmentalFactors as an empty list,
				// so this method never produces a null collection on the data side.
				if (environmentalFactors != null)
				{
					foreach (var environmentalFactor in environmentalFactors)
					{
						// One link record is resolved per factor. For example, three business
						// factors end as three links, all with Device set to this same data
						// device.
						var deviceEnvironmentalFactor = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDeviceEnvironmentalFactor>();

						deviceEnvironmentalFactor.Device = entity;
						deviceEnvironmentalFactor.EnvironmentalFactor = environmentalFactor.ToDataEntity(entity);
						// Each link starts as not deleted and not synchronized, whatever state the
						// business device came from.
						deviceEnvironmentalFactor.Deleted = false;
						deviceEnvironmentalFactor.Synchronized = false;

						entity.DeviceEnvironmentalFactors.Add(deviceEnvironmentalFactor);
					}
				}
	        }
	        else
	        {
		        // Without loadAll, Customer and Model become resolved objects that carry only the
		        // id of the business ones, and their other fields are not copied. Both relations
		        // must be non-null here, because their EntityId is read directly.
		        entity.Customer = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ICustomer>();
				// Example: a business Customer with Id 42 yields a resolved customer whose
				// EntityId.Id is 42, with its name and other fields left as resolved.
				entity.Customer.EntityId.Id = tempEntity.Customer.EntityId.Id;

		        entity.Model = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModel>();
				entity.Model.EntityId.Id = tempEntity.Model.EntityId.Id;

				// Initialize the relationship structure for new devices
				entity.DeviceEnvironmentalFactors = new List<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDeviceEnvironmentalFactor>();

		        // Setup the relationship structure to the environmental factors
		        var environmentalFactors = tempEntity.EnvironmentalFactors;
		        // This block repeats the loadAll branch's factor handling step for step, so a
		        // change to one should be mirrored in the other.
		        if (environmentalFactors != null)
		        {
			        foreach (var environmentalFactor in environmentalFactors)
			        {
				        var deviceEnvironmentalFactor = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDeviceEnvironmentalFactor>();

				        deviceEnvironmentalFactor.Device = entity;
				        deviceEnvironmentalFactor.EnvironmentalFactor = environmentalFactor.ToDataEntity(entity);
				        deviceEnvironmentalFactor.Deleted = false;
				        deviceEnvironmentalFactor.Synchronized = false;

				        entity.DeviceEnvironmentalFactors.Add(deviceEnvironmentalFactor);
			        }
		        }
	        }

            // The id and scalar fields are copied after the branch, so they come out the same for
            // both loadAll settings.
            entity.EntityId.Id = tempEntity.EntityId.Id;
            entity.ServerId = tempEntity.ServerId;
            entity.AlternateModelName = tempEntity.AlternateModelName;
            entity.AssetNumber = tempEntity.AssetNumber;
            entity.LocationNotes = tempEntity.LocationNotes;
            entity.SerialNumber = tempEntity.SerialNumber;
            entity.MTReferenceProduct = tempEntity.MTReferenceProduct;
            entity.Building = tempEntity.Building;
            entity.Floor = tempEntity.Floor;
            entity.Room = tempEntity.Room;
            entity.SystemName = tempEntity.SystemName;
            entity.SystemId = tempEntity.SystemId;
            entity.SoftwareVersion = tempEntity.SoftwareVersion;
            entity.SystemRegistrationNumber = tempEntity.SystemRegistrationNumber;
            entity.LegalForTrade = tempEntity.LegalForTrade;
            entity.PurchaseDate = tempEntity.PurchaseDate;
            entity.InstallDate = tempEntity.InstallDate;
            entity.WarrantyEndDate = tempEntity.WarrantyEndDate;
            entity.WarrantyStartDate = tempEntity.WarrantyStartDate;
            entity.OutOfServiceDate = tempEntity.OutOfServiceDate;
            entity.LastMaintenanceDate = tempEntity.LastMaintenanceDate;
            entity.LastMaintenanceTechnician = tempEntity.LastMaintenanceTechnician;
            entity.iBaseNote1 = tempEntity.iBaseNote1;
            entity.iBaseNote2 = tempEntity.iBaseNote2;
            entity.iBaseNote3 = tempEntity.iBaseNote3;
            // DataHasChanged is copied as is; this direction has no reset step like the business
            // translations.
            entity.DataHasChanged = tempEntity.DataHasChanged;
            entity.TerminalSerialNumber = tempEntity.TerminalSerialNumber;
            entity.TerminalType = tempEntity.TerminalType;
            entity.PrinterSerialNumber = tempEntity.PrinterSerialNumber;
            entity.ProductId = tempEntity.ProductId;
            entity.TechnicianMemoField = tempEntity.TechnicianMemoField;
            entity.InternalIdentificationNumber = tempEntity.InternalIdentificationNumber;
            entity.StarESoftwareVersion = tempEntity.StarESoftwareVersion;
            entity.ModuleId = tempEntity.ModuleId;
            entity.Hardlock = tempEntity.Hardlock;
            entity.InternalInspectionNumber = tempEntity.InternalInspectionNumber;
            entity.PlatformVersion = tempEntity.PlatformVersion;
            entity.Branding = tempEntity.Branding;
            entity.ModuleSerialNumber = tempEntity.ModuleSerialNumber;
            entity.PsuSerialNumber = tempEntity.PsuSerialNumber;
            entity.Frequency = tempEntity.Frequency;
            entity.Stagger = tempEntity.Stagger;
            entity.RejectType = tempEntity.RejectType;
            entity.CustomerCostCenter = tempEntity.CustomerCostCenter;
            entity.DepartmentName = tempEntity.DepartmentName;
            entity.DepartmentId = tempEntity.DepartmentId;
            // ProposedCustomer, Manufacturer, ServiceHierarchy and SalesOrg go through their full
            // translations regardless of loadAll; Customer and Model are the only relations ever
            // reduced to stubs.
            entity.ProposedCustomer = tempEntity.ProposedCustomer.ToDataEntity();
            entity.ProposedSerialNumber = tempEntity.ProposedSerialNumber;
            entity.SapiObjectId = tempEntity.SapiObjectId;
            entity.ConfigurationNotes = tempEntity.ConfigurationNotes;
            entity.Manufacturer = tempEntity.Manufacturer.ToDataEntity();
            entity.ReferenceProductDescription = tempEntity.ReferenceProductDescription;
            entity.ServiceHierarchy = tempEntity.ServiceHierarchy.ToDataEntity();
            entity.AlternateAssetID = tempEntity.AlternateAssetID;
            entity.iObjectNote1 = tempEntity.iObjectNote1;
            entity.iObjectNote2 = tempEntity.iObjectNote2;
            entity.iObjectNote3 = tempEntity.iObjectNote3;
            entity.IsUnderContract = tempEntity.IsUnderContract;
            entity.IpAddress = tempEntity.IpAddress;
            entity.StickerId = tempEntity.StickerId;
            entity.VerifiedUntilDate = tempEntity.VerifiedUntilDate;
            entity.SalesOrg = tempEntity.SalesOrg.ToDataEntity();

            return entity;
        }

        /// <summary>
        /// Returns null for null input. Compared with ToBusinessEntity, it uses light translations
        /// for Model, ProposedCustomer and Manufacturer. It leaves ServiceHierarchy and a set of
        /// fields unassigned, so they keep whatever Device gives them by default: the iBaseNote
        /// fields, terminal, printer, module and PSU details, ProductId, TechnicianMemoField,
        /// InternalIdentificationNumber, StarESoftwareVersion, Hardlock, InternalInspectionNumber,
        /// PlatformVersion, Branding, Frequency, Stagger, RejectType and IsUnderContract.
        /// </summary>
        public static IDevice ToBusinessEntityLight(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDevice entity)
        {
            //NOTE: This light version is mainly to be used for Resolving and not to be used in 
            //      receiving side of a Service
            if (entity == null)
                return null;

            // NOTE: We need to pass the current Device instance to 
            // the environmental Factor translation method in order 
            // to set the circular reference between the two.
            Device device = new Device
            {
                EntityId = entity.EntityId.ToType<IDevice>(),

                ServerId = entity.ServerId,
                AlternateModelName = entity.AlternateModelName,
                AssetNumber = entity.AssetNumber,
                Customer = entity.Customer.ToBusinessEntity(),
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
                AlternateAssetID = entity.AlternateAssetID,
                iObjectNote1 = entity.iObjectNote1,
                iObjectNote2 = entity.iObjectNote2,
                iObjectNote3 = entity.iObjectNote3,
                IpAddress = entity.IpAddress,
                StickerId = entity.StickerId,
                VerifiedUntilDate = entity.VerifiedUntilDate,
                SalesOrg = entity.SalesOrg.ToBusinessEntity()

            };

            // The factors still use the full ToBusinessEntity(device) translation, so the light
            // path trims only the device's own fields and some relations, not its factors. A null
            // DeviceEnvironmentalFactors throws here just as in the full path.
            device.EnvironmentalFactors = entity.DeviceEnvironmentalFactors.Select(ef => ef.EnvironmentalFactor.ToBusinessEntity(device)).ToList();
            // Resetting last keeps the stored DataHasChanged value, even though the light path
            // assigns fewer properties.
            device.ResetDataHasChanged(entity.DataHasChanged);

            return device;
        }
    }
}
