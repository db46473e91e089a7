/*
 * Maps service tools between the data and business interfaces, copying the identifier, name and
 * the patch message and ready flag. Both directions return null for null input.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ServiceToolTranslations
    {
        public static Contracts.Entities.IServiceTool ToBusinessEntity(this Data.Contracts.Entities.IServiceTool entity)
        {
            if (entity == null)
                return null;

            return new Entities.ServiceTool
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IServiceTool>(),
                Name = entity.Name,
                PatchMessage = entity.PatchMessage,
                PatchReady = entity.PatchReady
            };
        }
        public static Data.Contracts.Entities.IServiceTool ToDataEntity(this Contracts.Entities.IServiceTool entity)
        {
            if (entity == null)
                return null;

            // Each call resolves a new data entity, so no instance is shared between conversions.
            var dataEntity = Core.Container.Current.Resolve<Data.Contracts.Entities.IServiceTool>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.Name = entity.Name;
            dataEntity.PatchMessage = entity.PatchMessage;
            dataEntity.PatchReady = entity.PatchReady;

            return dataEntity;
        }
    }
}
