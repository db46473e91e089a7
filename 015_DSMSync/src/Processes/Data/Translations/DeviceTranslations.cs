/*
 * Converts a client device into the server's Device data contract by copying its fields one by
 * one. Private helpers convert the nested customer, sales org, model, manufacturer and status.
 * Each helper returns null for a null entity, and the status helper casts the enum by its numeric
 * value. The helpers are private extension methods, so only ToServiceEntity here uses them.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DeviceDC = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Device;
using CustomerDC = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Customer;
using StatusDC = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Status;


namespace DSMSync.Processes.Data.Translations {
	internal static class DeviceTranslations {
		/// <summary>
		/// Returns null for a null device. Nested objects are null-safe in two ways. Customer,
		/// ProposedCustomer, Model and SalesOrg go through helpers that return null. Manufacturer
		/// and ServiceHierarchy use ?. so the contract gets a null ManufacturerName or
		/// ServiceHierarchySapId.
		/// </summary>
		public static DeviceDC ToServiceEntity(this IDevice entity) {
			if(entity == null)
				return null;

			// Names differ in a few places: LocationNotes becomes Location, and only the
			// manufacturer's name and the service hierarchy's SapId are copied, not the whole
			// objects.
			return new DeviceDC() {
				ServerId = entity.ServerId,
				AssetNumber = entity.AssetNumber,
				AlternateModelName = entity.AlternateModelName,
				Branding = entity.Branding,
				Building = entity.Building,
				SystemRegistrationNumber = entity.SystemRegistrationNumber,
				Floor = entity.Floor,
				Frequency = entity.Frequency,
				MTReferenceProduct = entity.MTReferenceProduct,
				Room = entity.Room,
				Location = entity.LocationNotes,
				SystemName = entity.SystemName,
				DepartmentName = entity.DepartmentName,
				CustomerCostCenter = entity.CustomerCostCenter,
				IpAddress = entity.IpAddress,
				StickerId = entity.StickerId,
				SoftwareVersion = entity.SoftwareVersion,
				LegalForTrade = entity.LegalForTrade,
				PurchaseDate = entity.PurchaseDate,
				InstallDate = entity.InstallDate,
				WarrantyStartDate = entity.WarrantyStartDate,
				WarrantyEndDate = entity.WarrantyEndDate,
				OutOfServiceDate = entity.OutOfServiceDate,
				LastMaintenanceDate = entity.LastMaintenanceDate,
				LastMaintenanceTechnician = entity.LastMaintenanceTechnician,
				iBaseNote1 = entity.iBaseNote1,
				iBaseNote2 = entity.iBaseNote2,
				iBaseNote3 = entity.iBaseNote3,
				TerminalSerialNumber = entity.TerminalSerialNumber,
				TerminalType = entity.TerminalType,
				PrinterSerialNumber = entity.PrinterSerialNumber,
				ProductId = entity.ProductId,
				TechnicianMemoField = entity.TechnicianMemoField,
				InternalIdentificationNumber = entity.InternalIdentificationNumber,
				InternalInspectionNumber = entity.InternalInspectionNumber,
				StarESoftwareVersion = entity.StarESoftwareVersion,
				ModuleId = entity.ModuleId,
				Hardlock = entity.Hardlock,
				PlatformVersion = entity.PlatformVersion,
				ModuleSerialNumber = entity.ModuleSerialNumber,
				PsuSerialNumber = entity.PsuSerialNumber,
				Stagger = entity.Stagger,
				RejectType = entity.RejectType,
				SerialNumber = entity.SerialNumber,
				Customer = entity.Customer.ToDeviceServiceEntity(),
				ProposedCustomer = entity.ProposedCustomer?.ToDeviceServiceEntity(),
				ProposedSerialNumber = entity.ProposedSerialNumber,
				Model = entity.Model.ToDeviceServiceEntity(),
				SapiObjectId = entity.SapiObjectId,
				ConfigurationNotes = entity.ConfigurationNotes,
				ManufacturerName = entity.Manufacturer?.Name,
				ReferenceProductDescription = entity.ReferenceProductDescription,
				ServiceHierarchySapId = entity.ServiceHierarchy?.SapId,
				AlternateAssetID = entity.AlternateAssetID,
				iObjectNote1 = entity.iObjectNote1,
				iObjectNote2 = entity.iObjectNote2,
				iObjectNote3 = entity.iObjectNote3,
				IsUnderContract = entity.IsUnderContract,
				VerifiedUntilDate = entity.VerifiedUntilDate,
				SalesOrg = entity.SalesOrg.ToDeviceServiceEntity()
			};
		}

		/// <summary>
		/// Copies the customer's identity, name, address and contact fields into a new Customer
		/// contract. The helper is null-safe because it is called on entity.Customer without ?.
		/// </summary>
		private static CustomerDC ToDeviceServiceEntity(this ICustomer entity) {
			if(entity == null)
				return null;

			return new CustomerDC {
				ServerId = entity.ServerId,
				CustomerLocationNumber = entity.CustomerLocationNumber,
				Name = entity.Name,
				Name2 = entity.Name2,
				Name3 = entity.Name3,
				Address1 = entity.Address1,
				Address2 = entity.Address2,
				City = entity.City,
				StateProvince = entity.StateProvince,
				PostalCode = entity.PostalCode,
				Country = entity.Country,
				Contact = entity.Contact,
				Phone = entity.Phone,
				Email = entity.Email,
				Name4 = entity.Name4,
				Address3 = entity.Address3,
				Address4 = entity.Address4,
				Address5 = entity.Address5,
				ServiceEmailAddress = entity.ServiceEmailAddress
			};
		}

		/// <summary>
		/// ServiceProvider maps to ServiceProviderId, and EntityId.Id to SalesOrgServerId. EntityId
		/// is read without a null check, so it must be set.
		/// </summary>
		private static ServiceSalesOrgData ToDeviceServiceEntity(this ISalesOrg entity) {
			if(entity == null)
				return null;

			return new ServiceSalesOrgData {
				Code = entity.Code,
				CoverPageDoc = entity.CoverPageDoc,
				CsaDoc = entity.CsaDoc,
				Name = entity.Name,
				ServiceProviderId = entity.ServiceProvider,
				SalesOrgCommonName = entity.SalesOrgCommonName,
				SalesOrgServerId = entity.EntityId.Id
			};
		}

		/// <summary>
		/// ModelType is read directly, so a model without one throws NullReferenceException. Family
		/// may be null and gives a null Family name. This copy sets no IsGeneric value;
		/// ModelTranslations.ToServiceEntity does.
		/// </summary>
		private static Model ToDeviceServiceEntity(this IModel entity) {
			if(entity == null)
				return null;

			return new Model {
				ServerId = entity.ServerId,
				Name = entity.Name,
				ProductHierarchy = entity.ProductHierarchy,
				MaterialDescription = entity.MaterialDescription,
				SAPDefined = entity.SAPDefined,
				ModelType = entity.ModelType.Name,
				Family = entity.Family == null ? null : entity.Family.Name,
				Manufacturer = entity.Manufacturer.ToDeviceServiceEntity(),
				Status = entity.Status.ToDeviceServiceEntity()
			};
		}

		/// <summary>
		/// Copies identity and name, and converts the status through the enum cast helper.
		/// </summary>
		private static Manufacturer ToDeviceServiceEntity(this IManufacturer entity) {
			if(entity == null)
				return null;

			return new Manufacturer {
				ServerId = entity.ServerId,
				Name = entity.Name,
				Status = entity.Status.ToDeviceServiceEntity()
			};
		}

		/// <summary>
		/// The cast keeps the underlying integer. For example, a client member with value 2 becomes
		/// whichever server member has value 2, or an unnamed server value if there is none.
		/// </summary>
		private static StatusDC ToDeviceServiceEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.Status entity) {
			//we will hope that the enumeration has the same members on the client and server side
			return (StatusDC)entity;
		}
	}
}
