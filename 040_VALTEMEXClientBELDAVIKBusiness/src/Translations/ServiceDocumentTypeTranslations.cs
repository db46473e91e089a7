/*
 * Translates service document types between the data and business interfaces, copying the id,
 * display name and system name; null returns null. Unlike most of the translation classes shown
 * beside it, this class is public.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    public static class ServiceDocumentTypeTranslations
    {
        public static Contracts.Entities.IServiceDocumentType ToBusinessEntity(this Data.Contracts.Entities.IServiceDocumentType entity)
        {
            if (entity == null) return null;
            return new Entities.ServiceDocumentType()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IServiceDocumentType>(),
                DisplayName = entity.DisplayName,
                SystemName = entity.SystemName
            };
        }

        public static Data.Contracts.Entities.IServiceDocumentType ToDataEntity(this Contracts.Entities.IServiceDocumentType entity)
        {
            if (entity == null) return null;
            // The container supplies the data instance, which must already hold an EntityId object
            // for the Id to be written into.
            var result = Container.Current.Resolve<Data.Contracts.Entities.IServiceDocumentType>();
            result.EntityId.Id = entity.EntityId.Id;
            result.DisplayName = entity.DisplayName;
            result.SystemName = entity.SystemName;
            return result;
        }
    }
}
