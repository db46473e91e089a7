/*
 * Maps service bundles between the data and business interfaces, carrying the id, code and
 * description each way and returning null for a null input.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    internal static class ServiceBundleTranslations
    {
        public static Contracts.Entities.IServiceBundle ToBusinessEntity(this Data.Contracts.Entities.IServiceBundle entity)
        {
            if (entity == null) return null;
            // The business entity is built directly, while ToDataEntity resolves its instance from
            // the container; the id is passed through ToType with IServiceBundle as the target
            // type.
            return new Entities.ServiceBundle()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IServiceBundle>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IServiceBundle ToDataEntity(this Contracts.Entities.IServiceBundle entity)
        {
            if (entity == null) return null;
            var result = Container.Current.Resolve<Data.Contracts.Entities.IServiceBundle>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Description = entity.Description;
            return result;
        }
    }
}
