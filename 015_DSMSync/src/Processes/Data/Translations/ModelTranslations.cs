/*
 * Converts a client model into the server's Model data contract. Manufacturer and status are
 * converted by private helpers. Null input gives null, and the status is cast as an enum by its
 * numeric value. Unlike the device conversion, this one also copies IsGeneric.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using DeviceDC = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Device;
using CustomerDC = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Customer;
using StatusDC = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Status;

namespace DSMSync.Processes.Data.Translations {
	public static class ModelTranslations {
		/// <summary>
		/// ModelType is read directly and must not be null. Family is optional and gives a null
		/// name when absent.
		/// </summary>
		public static Model ToServiceEntity(this IModel entity) {
			if(entity == null)
				return null;

			return new Model {
				ServerId = entity.ServerId,
				Name = entity.Name,
				Manufacturer = entity.Manufacturer.ToModelServiceEntity(),
				ProductHierarchy = entity.ProductHierarchy,
				MaterialDescription = entity.MaterialDescription,
				SAPDefined = entity.SAPDefined,
				ModelType = entity.ModelType.Name,
				Family = entity.Family == null ? null : entity.Family.Name,
				Status = entity.Status.ToModelServiceEntity(),
				IsGeneric = entity.IsGeneric
			};
		}

		/// <summary>
		/// Returns null for a missing manufacturer, so a model without one still converts.
		/// </summary>
		private static Manufacturer ToModelServiceEntity(this IManufacturer entity) {
			if(entity == null)
				return null;

			return new Manufacturer {
				ServerId = entity.ServerId,
				Name = entity.Name,
				Status = entity.Status.ToModelServiceEntity()
			};
		}

		/// <summary>
		/// The cast keeps the numeric value. For example, client value 1 becomes the server member
		/// with value 1.
		/// </summary>
		private static StatusDC ToModelServiceEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.Status entity) {
			//we will hope that the enumeration has the same members on the client and server side
			return (StatusDC)entity;
		}
	}
}
