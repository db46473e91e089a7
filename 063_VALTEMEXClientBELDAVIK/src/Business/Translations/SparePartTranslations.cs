/*
 * Translates a spare part between data and business forms, copying part number, description, unit
 * of measure, quantity and the IsSerialized and IsNLag flags. RecommendedCarry is the one field
 * whose null handling differs between the two directions. Null in gives null out.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;

using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePartTranslations
    {
        public static ISparePart ToBusinessEntity(this IDataElements.ISparePart entity)
        {
            if (entity == null) return null;

           return new SparePart()
                {
                    EntityId = entity.EntityId.ToType<ISparePart>(),
                    PartNumber = entity.PartNumber,
                    Description = entity.Description,
                    RecommendedCarry = entity.RecommendedCarry ?? false,
                    UnitOfMeasure = entity.UnitOfMeasure,
                    Quantity = entity.Quantity,
                    IsSerialized = entity.IsSerialized,
                    IsNLag = entity.IsNLag
                };
        }

        public static IDataElements.ISparePart ToDataEntity(this ISparePart entity)
        {
            if (entity == null) return null;

            // Resolved from the container; only its EntityId.Id is written, so that EntityId must
            // already exist.
            var newEntity = Container.Current.Resolve<IDataElements.ISparePart>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            newEntity.PartNumber = entity.PartNumber;
            newEntity.Description = entity.Description;
            newEntity.UnitOfMeasure = entity.UnitOfMeasure;
            // Whatever the business side holds is written back unchanged, so a value already
            // defaulted to false on reading stays false here.
            newEntity.RecommendedCarry = entity.RecommendedCarry;
            newEntity.Quantity = entity.Quantity;
            newEntity.IsSerialized = entity.IsSerialized;
            newEntity.IsNLag = entity.IsNLag;
            return newEntity;
        }
    }
}
