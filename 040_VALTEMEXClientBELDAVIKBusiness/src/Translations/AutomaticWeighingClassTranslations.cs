/*
 * Converts automatic weighing classes between data and business entities, copying only the
 * identifier and the name. A null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class AutomaticWeighingClassTranslations
	{
		public static IAutomaticWeighingClass ToBusinessEntity(this Data.Contracts.Entities.IAutomaticWeighingClass entity)
		{
			if (entity == null) return null;

			return new Entities.AutomaticWeighingClass()
			{
				EntityId = entity.EntityId.ToType<IAutomaticWeighingClass>(),
				Name = entity.Name,
			};
		}

		public static Data.Contracts.Entities.IAutomaticWeighingClass ToDataEntity(this IAutomaticWeighingClass entity)
		{
			if (entity == null)
				return null;

			// The Id goes into the EntityId already present on the container-resolved instance. No
			// new identifier object is created here.
			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IAutomaticWeighingClass>();
			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Name = entity.Name;

			return dataEntity;
		}
	}
}
