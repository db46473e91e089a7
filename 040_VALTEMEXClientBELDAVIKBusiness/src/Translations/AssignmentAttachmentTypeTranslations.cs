/*
 * Maps assignment attachment types between the data-layer contract and the business entity in both
 * directions, and null maps to null. The business side is built with new AssignmentAttachmentType,
 * while the data side is resolved from the Container so whichever implementation is registered is
 * used.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class AssignmentAttachmentTypeTranslations
    {
        public static IAssignmentAttachmentType ToBusinessEntity(this Data.Contracts.Entities.IAssignmentAttachmentType entity)
        {
            if (entity == null)
                return null;

            return new AssignmentAttachmentType()
            {
                EntityId = entity.EntityId.ToType<IAssignmentAttachmentType>(),
                Code = entity.Code,
                Source = entity.Source,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IAssignmentAttachmentType ToDataEntity(this IAssignmentAttachmentType entity)
        {
            if (entity == null) return null;
            Data.Contracts.Entities.IAssignmentAttachmentType result = Container.Current.Resolve<Data.Contracts.Entities.IAssignmentAttachmentType>();
            // Only the Id is copied into the EntityId that the resolved object already holds, so
            // the registered implementation must supply a non-null EntityId.
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Source = entity.Source;
            result.Description = entity.Description;
            return result;
        }
    }
}
