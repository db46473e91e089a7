/*
 * Converts environmental factors between data and business entities, copying only the identifier
 * and the code. A null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class EnvironmentalFactorTranslations
	{
		public static IEnvironmentalFactor ToBusinessEntity(this Data.Contracts.Entities.IEnvironmentalFactor entity, IDevice device = null)
		{
			if (entity == null) return null;

			return new Entities.EnvironmentalFactor
			{
				EntityId = entity.EntityId.ToType<IEnvironmentalFactor>(),
				Code = entity.Code,
			};
		}

		public static Data.Contracts.Entities.IEnvironmentalFactor ToDataEntity(this IEnvironmentalFactor entity, Data.Contracts.Entities.IDevice device = null)
		{
			if (entity == null)
				return null;

			// As in the other translations, the Id is set on the EntityId of a container-resolved
			// instance, so that instance must come with a non-null EntityId.
			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IEnvironmentalFactor>();
			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Code = entity.Code;

			return dataEntity;
		}
	}
}
