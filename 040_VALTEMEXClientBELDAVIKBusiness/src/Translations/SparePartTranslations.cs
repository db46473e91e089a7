/*
 * Maps spare parts between the data interface and the business entity, copying the part number,
 * description, unit of measure, carry and quantity values, and the two flags. Order lines and
 * serial numbers use it for their spare part in both directions.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePartTranslations
    {
        public static ISparePart ToBusinessEntity(this Data.Contracts.Entities.ISparePart entity)
        {
            if (null == entity) return null;

            // RecommendedCarry is nullable on the data side, and GetValueOrDefault turns null into
            // the type's default. A missing value therefore returns through ToDataEntity as that
            // default rather than as null.
            return new SparePart()
            {
                EntityId = entity.EntityId.ToType<ISparePart>(),
                PartNumber = entity.PartNumber,
                Description = entity.Description,
                RecommendedCarry = entity.RecommendedCarry.GetValueOrDefault(),
                UnitOfMeasure = entity.UnitOfMeasure,
                Quantity = entity.Quantity,
                IsSerialized = entity.IsSerialized,
                IsNLag = entity.IsNLag,
            };
        }

        public static Data.Contracts.Entities.ISparePart ToDataEntity(this ISparePart entity)
        {
            if (entity == null) return null;

            Data.Contracts.Entities.ISparePart entry = Container.Current.Resolve<Data.Contracts.Entities.ISparePart>();

            entry.EntityId.Id = entity.EntityId.Id;
            entry.PartNumber = entity.PartNumber;
            entry.Description = entity.Description;
            entry.UnitOfMeasure = entity.UnitOfMeasure;
            entry.RecommendedCarry = entity.RecommendedCarry;
            entry.Quantity = entity.Quantity;
            entry.IsSerialized = entity.IsSerialized;
            entry.IsNLag = entity.IsNLag;
            
            return entry;
        }
    }
}
