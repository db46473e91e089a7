/*
 * Maps lead material sizes between data and business forms together with their lead material. In
 * the business direction the material is translated in full whenever it is present. In the data
 * direction, loadAll chooses between a full translation and a bare material that carries only the
 * Id.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class TestSampleLeadMaterialSizeTranslations
    {
        public static ITestSampleLeadMaterialSize ToBusinessEntity(this Data.Contracts.Entities.ITestSampleLeadMaterialSize entity)
        {
            if (null == entity) return null;

            return new TestSampleLeadMaterialSize()                
            {
                EntityId = entity.EntityId.ToType<ITestSampleLeadMaterialSize>(),
                Size= entity.Size,
                TestSampleLeadMaterial = TestSampleLeadMaterialTranslations.ToBusinessEntity(entity.TestSampleLeadMaterial),
            };
        }

        public static Data.Contracts.Entities.ITestSampleLeadMaterialSize ToDataEntity(this ITestSampleLeadMaterialSize entity, bool loadAll)
        {
            if (entity == null) return null;

            Data.Contracts.Entities.ITestSampleLeadMaterialSize entry = Container.Current.Resolve<Data.Contracts.Entities.ITestSampleLeadMaterialSize>();
            entry.EntityId.Id = entity.EntityId.Id;
            // A null lead material stays null; the other branches require a non-null lead material,
            // because its Id is read in the step after them.
            if (entity.TestSampleLeadMaterial == null)
            {
                entry.TestSampleLeadMaterial = null;
            }
            else if (loadAll)
            {
                entry.TestSampleLeadMaterial = entity.TestSampleLeadMaterial.ToDataEntity();
            }
            else
            {
                // With loadAll false, a fresh data material from the container is used, and the
                // step below gives it only the Id. For example, a material with Id 7 becomes an
                // entry with Id 7 whose code and description stay as the container created them.
                entry.TestSampleLeadMaterial = Container.Current.Resolve<Data.Contracts.Entities.ITestSampleLeadMaterial>();
            }
            // In the loadAll case this writes the same Id that the full translation has already
            // copied.
            if (entity.TestSampleLeadMaterial != null)
                entry.TestSampleLeadMaterial.EntityId.Id = entity.TestSampleLeadMaterial.EntityId.Id;
            entry.Size = entity.Size;            

            return entry;
        }
    }
}
