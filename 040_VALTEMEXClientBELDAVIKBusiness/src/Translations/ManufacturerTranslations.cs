/*
 * Converts manufacturers between the data-contract and business-entity forms, and each direction
 * returns null for null input. The full business conversion also translates Status through its own
 * ToBusinessEntity, while the light conversion leaves Status unset. ToDataEntity fills a
 * container-resolved data entity and translates Status back.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class ManufacturerTranslations
	{
		public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IManufacturer ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IManufacturer entity)
		{
			if (entity == null)
				return null;

			return new VALTEMEX.Client.BELDAVIK.Business.Entities.Manufacturer()
			{
				EntityId = entity.EntityId.ToType<Contracts.Entities.IManufacturer>(),
				ServerId = entity.ServerId,
				Name = entity.Name,
				Status = entity.Status.ToBusinessEntity(),
				Approved = entity.Approved
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IManufacturer ToBusinessEntityLight(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IManufacturer entity)
		{
			if (entity == null)
				return null;

			// Status is left out here, so it keeps the business entity's default value.
			return new VALTEMEX.Client.BELDAVIK.Business.Entities.Manufacturer()
			{
				EntityId = entity.EntityId.ToType<Contracts.Entities.IManufacturer>(),
				ServerId = entity.ServerId,
				Name = entity.Name,
				Approved = entity.Approved
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IManufacturer ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IManufacturer entity)
		{
			if (entity == null)
				return null;

			VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IManufacturer manufacturer = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IManufacturer>();
			// The Id goes into the EntityId the resolved instance already carries, and that object
			// is not replaced.
			manufacturer.EntityId.Id = entity.EntityId.Id;
			manufacturer.ServerId = entity.ServerId;
			manufacturer.Name = entity.Name;
			manufacturer.Status = entity.Status.ToDataEntity();
			manufacturer.Approved = entity.Approved;

			return manufacturer;
		}
	}
}
