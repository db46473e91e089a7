/*
 * Converts Family entities between data and business contracts, copying the id and Name; a null
 * input returns null in either direction.
 */
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class FamilyTranslations
    {
		public static IFamily ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFamily entity)
		{
			if (entity == null)
			{
				return null;
			}

			// EntityId is converted with ToType to the business IFamily instead of being assigned
			// directly.
			return new Entities.Family
			{
				EntityId = entity.EntityId.ToType<IFamily>(),
				Name = entity.Name
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFamily ToDataEntity(this IFamily entity)
		{
			if (entity == null)
			{
				return null;
			}

			// The container supplies the data instance, which must already hold an EntityId
			// object, because only its Id is assigned.
			var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFamily>();

			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Name = entity.Name;
			
			return dataEntity;
		}

	}
}
