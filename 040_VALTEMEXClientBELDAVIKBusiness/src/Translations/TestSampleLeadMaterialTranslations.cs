/*
 * Maps test sample lead materials between data and business forms by copying the identifier, code
 * and description. The size translation calls ToBusinessEntity for its material, but calls
 * ToDataEntity only when loadAll is set and otherwise builds a data material with the Id alone.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class TestSampleLeadMaterialTranslations
    {
        public static ITestSampleLeadMaterial ToBusinessEntity(this Data.Contracts.Entities.ITestSampleLeadMaterial entity)
        {
            if (null == entity) return null;

            return new TestSampleLeadMaterial()                
            {
                EntityId = entity.EntityId.ToType<ITestSampleLeadMaterial>(),                
                Code= entity.Code,
                Description = entity.Description,
            };
        }

        public static Data.Contracts.Entities.ITestSampleLeadMaterial ToDataEntity(this ITestSampleLeadMaterial entity)
        {
            if (entity == null) return null;

            // Resolving from the container lets the registered data implementation decide the
            // concrete type.
            Data.Contracts.Entities.ITestSampleLeadMaterial entry = Container.Current.Resolve<Data.Contracts.Entities.ITestSampleLeadMaterial>();
            entry.EntityId.Id = entity.EntityId.Id;            
            entry.Code = entity.Code;
            entry.Description = entity.Description;

            return entry;
        }
    }
}
