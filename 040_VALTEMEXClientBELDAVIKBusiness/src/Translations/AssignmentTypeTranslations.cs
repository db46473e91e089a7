/*
 * Maps assignment types between the data contract and the business entity by copying the id, Code
 * and Description, with null mapping to null; AssignmentTranslations uses these methods for its
 * AssignmentType property.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class AssignmentTypeTranslations
    {
        public static IAssignmentType ToBusinessEntity(this Data.Contracts.Entities.IAssignmentType entity)
        {
            if (entity == null)
                return null;

            return new AssignmentType()
            {
                EntityId = entity.EntityId.ToType<IAssignmentType>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IAssignmentType ToDataEntity(this IAssignmentType entity)
        {
            if (entity == null) return null;
            Data.Contracts.Entities.IAssignmentType result = Container.Current.Resolve<Data.Contracts.Entities.IAssignmentType>();
            // Only the Id is written into the EntityId of the resolved object, so that EntityId
            // must already exist.
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Description = entity.Description;
            return result;
        }
    }
}
