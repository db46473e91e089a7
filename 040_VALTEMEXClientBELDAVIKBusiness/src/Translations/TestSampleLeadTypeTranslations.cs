/*
 * Maps test sample lead types between the data interface and the business entity by copying the
 * identifier, code and description. A null input gives null in either direction, and the data
 * instance is resolved from the container rather than created with new.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class TestSampleLeadTypeTranslations
    {
        public static ITestSampleLeadType ToBusinessEntity(this Data.Contracts.Entities.ITestSampleLeadType entity)
        {
            if (null == entity) return null;

            return new TestSampleLeadType()                
            {
                EntityId = entity.EntityId.ToType<ITestSampleLeadType>(),                
                Code= entity.Code,
                Description = entity.Description,
            };
        }

        public static Data.Contracts.Entities.ITestSampleLeadType ToDataEntity(this ITestSampleLeadType entity)
        {
            if (entity == null) return null;

            Data.Contracts.Entities.ITestSampleLeadType entry = Container.Current.Resolve<Data.Contracts.Entities.ITestSampleLeadType>();
            // Only the Id is assigned here, so the resolved instance must already hold an
            // EntityId.
            entry.EntityId.Id = entity.EntityId.Id;            
            entry.Code = entity.Code;
            entry.Description = entity.Description;

            return entry;
        }
    }
}
