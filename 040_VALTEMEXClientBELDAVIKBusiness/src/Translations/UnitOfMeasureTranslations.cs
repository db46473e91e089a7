/*
 * Converts units of measure between data and business entities, copying the id and Name; a null
 * input gives null either way.
 */
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class UnitOfMeasureTranslations
    {
		public static IUnitOfMeasure ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IUnitOfMeasure entity)
		{
			if (entity == null)
			{
				return null;
			}

			return new Entities.UnitOfMeasure
			{
				EntityId = entity.EntityId.ToType<IUnitOfMeasure>(),
				Name = entity.Name,
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IUnitOfMeasure ToDataEntity(this IUnitOfMeasure entity)
		{
			if (entity == null)
			{
				return null;
			}

			// This is the full translation of a unit of measure. The id-only stub path in
			// ModelWeighingConfigurationTranslations does not call it and resolves the data
			// instance itself.
			var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IUnitOfMeasure>();

			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Name = entity.Name;

			return dataEntity;
		}
    }
}
