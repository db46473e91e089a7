/*
 * Converts contact titles between data and business entities, copying the identifier, the title
 * code and text, and the IsSuffix flag. A null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class ContactTitleTranslations
	{
		public static IContactTitle ToBusinessEntity(this Data.Contracts.Entities.IContactTitle entity)
		{
			if (entity == null) return null;

			return new Entities.ContactTitle
			{
				EntityId = entity.EntityId.ToType<IContactTitle>(),
				ContactTitleCode = entity.ContactTitleCode,
				ContactTitleText = entity.ContactTitleText,
				IsSuffix = entity.IsSuffix
			};
		}

		public static Data.Contracts.Entities.IContactTitle ToDataEntity(this IContactTitle entity)
		{
			if (entity == null)
				return null;

			// The container supplies the data instance, and its EntityId receives just the Id. The
			// text fields and IsSuffix are copied one to one.
			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IContactTitle>();
			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.ContactTitleCode = entity.ContactTitleCode;
			dataEntity.ContactTitleText = entity.ContactTitleText;
			dataEntity.IsSuffix = entity.IsSuffix;

			return dataEntity;
		}
	}
}
