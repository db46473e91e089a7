/*
 * Converts Class entities between the data-contract and business-contract shapes in both
 * directions, copying the id and Name; a null input gives null either way.
 */
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ClassTranslations
    {
		public static IClass ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IClass entity)
		{
			if (entity == null)
			{
				return null;
			}

			// EntityId is converted with ToType to the business IClass instead of being assigned
			// directly.
			return new Entities.Class
			{
				EntityId = entity.EntityId.ToType<IClass>(),
				Name = entity.Name,
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IClass ToDataEntity(this IClass entity)
		{
			if (entity == null)
			{
				return null;
			}

			// The container supplies the data instance, which must already hold an EntityId
			// object, because only its Id is written.
			var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IClass>();

			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Name = entity.Name;

			return dataEntity;
		}

	}
}
