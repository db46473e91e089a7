/*
 * Converts service document key/value entries between their data and business forms. Each entry
 * carries a document type that is translated by the ServiceDocumentTypeTranslations overloads, so
 * a null type stays null while the key and value are still copied.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    internal static class ServiceDocumentDataTranslations
    {
        public static Contracts.Entities.IServiceDocumentData ToBusinessEntity(this Data.Contracts.Entities.IServiceDocumentData entity)
        {
            if (entity == null) return null;
            return new Entities.ServiceDocumentData()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IServiceDocumentData>(),
                ServiceDocumentType = entity.ServiceDocumentType.ToBusinessEntity(),
                Key = entity.Key,
                Value = entity.Value
            };
        }

        public static Data.Contracts.Entities.IServiceDocumentData ToDataEntity(this Contracts.Entities.IServiceDocumentData entity)
        {
            if (entity == null) return null;
            var result = Container.Current.Resolve<Data.Contracts.Entities.IServiceDocumentData>();
            result.EntityId.Id = entity.EntityId.Id;
            // The nested type is converted before the key and value are copied, and its own
            // ToDataEntity resolves a separate container instance for it.
            result.ServiceDocumentType = entity.ServiceDocumentType.ToDataEntity();
            result.Key = entity.Key;
            result.Value = entity.Value;
            return result;
        }
    }
}
