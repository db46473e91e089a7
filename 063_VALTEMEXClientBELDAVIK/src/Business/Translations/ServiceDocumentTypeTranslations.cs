/*
 * Translates a service document type between data and business forms, copying its id, DisplayName
 * and SystemName; null in either direction gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class ServiceDocumentTypeTranslations
    {
        public static IServiceDocumentType ToBusinessEntity(this IDataElements.IServiceDocumentType entity)
        {
            if (entity == null) return null;

            return new ServiceDocumentType()
            {
                EntityId = entity.EntityId.ToType<IServiceDocumentType>(),
                DisplayName = entity.DisplayName,
                SystemName = entity.SystemName
                
            };
        }

        public static IDataElements.IServiceDocumentType ToDataEntity(this IServiceDocumentType entity)
        {
            if (entity == null) return null;

            // The data instance comes from Container.Current. Only its EntityId.Id is set, so the
            // resolved object must already hold an EntityId.
            var newEntity = Container.Current.Resolve<IDataElements.IServiceDocumentType>();

           
            newEntity.EntityId.Id = entity.EntityId.Id;
                newEntity.DisplayName = entity.DisplayName;
                newEntity.SystemName = entity.SystemName;
            
    
            return newEntity;
        }
    }
}
