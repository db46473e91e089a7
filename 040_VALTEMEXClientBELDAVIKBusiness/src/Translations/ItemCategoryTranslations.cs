/*
 * Maps item categories between data and business entities, copying identifier, Code, Description
 * and the IsPostPaid flag with no conversion.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ItemCategoryTranslations
    {
        public static Contracts.Entities.IItemCategory ToBusinessEntity(this Data.Contracts.Entities.IItemCategory entity)
        {
            // A null category maps to null in either direction.
            if (entity == null)
                return null;
            return new ItemCategory
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IItemCategory>(),
                Code = entity.Code,
                Description = entity.Description,
                IsPostPaid = entity.IsPostPaid
            };
        }

        public static Data.Contracts.Entities.IItemCategory ToDataEntity(this Contracts.Entities.IItemCategory entity)
        {
            if (entity == null)
                return null;
            // The concrete data type comes from Container.Current, and its EntityId must already
            // be set up, since only EntityId.Id is written.
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.IItemCategory>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.Code = entity.Code;
            retVal.Description = entity.Description;
            retVal.IsPostPaid = entity.IsPostPaid;
            return retVal;
        }
    }
}
