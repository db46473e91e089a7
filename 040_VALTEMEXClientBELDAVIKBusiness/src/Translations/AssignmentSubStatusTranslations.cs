/*
 * Translates assignment sub-statuses between the data contract and the business entity by copying
 * the id, Code and Description; a null input in either direction returns null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class AssignmentSubStatusTranslations
    {
        public static IAssignmentSubStatus ToBusinessEntity(this Data.Contracts.Entities.IAssignmentSubStatus entity)
        {
            if (entity == null)
                return null;

            return new AssignmentSubStatus()
            {
                EntityId = entity.EntityId.ToType<IAssignmentSubStatus>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IAssignmentSubStatus ToDataEntity(this IAssignmentSubStatus entity)
        {
            if (entity == null) return null;
            // The data object is resolved from the Container instead of constructed, so the data
            // layer decides its concrete type.
            Data.Contracts.Entities.IAssignmentSubStatus result = Container.Current.Resolve<Data.Contracts.Entities.IAssignmentSubStatus>();
            // The reverse direction copies only EntityId.Id into the resolved object, not the
            // EntityId object itself.
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Description = entity.Description;
            return result;
        }
    }
}
