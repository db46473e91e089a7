/*
 * Converts accounting indicators in both directions between the data-layer contract and the
 * business entity, copying identifier, code and description. Either direction returns null for a
 * null input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class AccountingIndicatorTranslations
	{
		public static IAccountingIndicator ToBusinessEntity(this Data.Contracts.Entities.IAccountingIndicator entity)
		{
			if (entity == null) return null;

			return new Entities.AccountingIndicator
			{
				EntityId = entity.EntityId.ToType<IAccountingIndicator>(),
				Code = entity.Code,
				Description = entity.Description
			};
		}

		public static Data.Contracts.Entities.IAccountingIndicator ToDataEntity(this IAccountingIndicator entity)
		{
			if (entity == null)
				return null;

			// The data entity is resolved from the container rather than constructed, and only the
			// Id inside its existing EntityId is assigned, so the resolved instance must come with
			// a non-null EntityId.
			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IAccountingIndicator>();
			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Code = entity.Code;
			dataEntity.Description = entity.Description;

			return dataEntity;
		}
	}
}
