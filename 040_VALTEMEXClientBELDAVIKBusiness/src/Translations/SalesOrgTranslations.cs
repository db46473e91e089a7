/*
 * Translates sales organizations between the data and business interfaces field for field, with no
 * nested translations. Service provider, code, names, the two document fields, business group and
 * address are assigned as they are. A null input returns null in both directions.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    internal static class SalesOrgTranslations
    {
        public static Contracts.Entities.ISalesOrg ToBusinessEntity(this Data.Contracts.Entities.ISalesOrg entity)
        {
            if (entity == null) return null;
            return new Entities.SalesOrg()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ISalesOrg>(),
                ServiceProvider = entity.ServiceProvider,
                Code = entity.Code,
                Name = entity.Name,
                CsaDoc = entity.CsaDoc,
                CoverPageDoc = entity.CoverPageDoc,
                SalesOrgCommonName = entity.SalesOrgCommonName,
                ServiceProviderBusinessGroup = entity.ServiceProviderBusinessGroup,
                Address = entity.Address
            };
        }

        public static Data.Contracts.Entities.ISalesOrg ToDataEntity(this Contracts.Entities.ISalesOrg entity)
        {
            if (entity == null) return null;
            // The data entity is obtained from the container instead of being created directly.
            // The code then writes into its existing EntityId, so a resolved instance with a null
            // EntityId would throw on the next line.
            var result = Container.Current.Resolve<Data.Contracts.Entities.ISalesOrg>();
            result.EntityId.Id = entity.EntityId.Id;
            result.ServiceProvider = entity.ServiceProvider;
            result.Code = entity.Code;
            result.Name = entity.Name;
            result.CsaDoc = entity.CsaDoc;
            result.CoverPageDoc = entity.CoverPageDoc;
            result.SalesOrgCommonName = entity.SalesOrgCommonName;
            result.ServiceProviderBusinessGroup = entity.ServiceProviderBusinessGroup;
            result.Address = entity.Address;
            return result;
        }
    }
}
