/*
 * Converts territories between the data-contract and business-entity forms by copying the
 * identifier, ServiceProvider and ServiceTerritory; null input gives null in both directions.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class TerritoryTranslations
	{
		public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITerritory ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITerritory entity)
		{
			if (entity == null)
				return null;

			// The identifier is retyped to the business interface with ToType.
			return new VALTEMEX.Client.BELDAVIK.Business.Entities.Territory()
			{
				EntityId = entity.EntityId.ToType<Contracts.Entities.ITerritory>(),
				ServiceProvider = entity.ServiceProvider,
				ServiceTerritory = entity.ServiceTerritory
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITerritory ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITerritory entity)
		{
			if (entity == null)
				return null;

			VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITerritory territory = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITerritory>();
			// The data direction copies only the Id into the resolved entity's existing EntityId
			// object.
			territory.EntityId.Id = entity.EntityId.Id;
			territory.ServiceProvider = entity.ServiceProvider;
			territory.ServiceTerritory = entity.ServiceTerritory;

			return territory;
		}
	}
}
