/*
 * Converts automatic weighing types between data and business entities, copying identifier, code
 * and description. A null input gives null in either direction.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class AutomaticWeighingTypeTranslations
	{
		public static IAutomaticWeighingType ToBusinessEntity(this Data.Contracts.Entities.IAutomaticWeighingType entity)
		{
			if (entity == null) return null;

			return new Entities.AutomaticWeighingType
			{
				EntityId = entity.EntityId.ToType<IAutomaticWeighingType>(),
				Code = entity.Code,
				Description = entity.Description,
			};
		}

		public static Data.Contracts.Entities.IAutomaticWeighingType ToDataEntity(this IAutomaticWeighingType entity)
		{
			if (entity == null)
				return null;

			// The data entity comes from the container, and only the Id is copied into its
			// existing EntityId. Code and Description are copied unchanged.
			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IAutomaticWeighingType>();
			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Code = entity.Code;
			dataEntity.Description = entity.Description;

			return dataEntity;
		}
	}
}
