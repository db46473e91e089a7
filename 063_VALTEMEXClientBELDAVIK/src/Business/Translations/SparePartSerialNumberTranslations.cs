/*
 * Translates a spare part serial number between data and business forms. The id and SerialNumber
 * are copied, and the owning SparePart goes through its own translation. Null in either direction
 * gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePartSerialNumberTranslations
    {
        public static ISparePartSerialNumber ToBusinessEntity(this IDataElements.ISparePartSerialNumber entity)
        {
            if (entity == null) return null;

            return new SparePartSerialNumber()
            {
                EntityId = entity.EntityId.ToType<ISparePartSerialNumber>(),
                SerialNumber = entity.SerialNumber,
                SparePart = entity.SparePart.ToBusinessEntity()
            };
        }

        public static IDataElements.ISparePartSerialNumber ToDataEntity(this ISparePartSerialNumber entity)
        {
            if (entity == null) return null;

            // The data instance is resolved from the container, so its EntityId must already exist
            // for Id to be set.
            var newEntily = Container.Current.Resolve<IDataElements.ISparePartSerialNumber>();

            newEntily.EntityId.Id = entity.EntityId.Id;
            newEntily.SerialNumber = entity.SerialNumber;
            newEntily.SparePart = entity.SparePart.ToDataEntity();

            return newEntily;
        }
    }
}
