/*
 * Maps spare part serial numbers between data and business forms. The identifier and serial number
 * are copied, and the spare part goes through SparePartTranslations in each direction. A null
 * serial number gives null, and a null spare part gives a null spare part because both spare part
 * methods accept null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePartSerialNumberTranslations
    {
        public static ISparePartSerialNumber ToBusinessEntity(this Data.Contracts.Entities.ISparePartSerialNumber entity)
        {
            if (null == entity) return null;

            return new SparePartSerialNumber()
            {
                EntityId = entity.EntityId.ToType<ISparePartSerialNumber>(),
                SerialNumber = entity.SerialNumber,
                SparePart = SparePartTranslations.ToBusinessEntity(entity.SparePart),                
            };
        }

        public static Data.Contracts.Entities.ISparePartSerialNumber ToDataEntity(this ISparePartSerialNumber entity)
        {
            if (entity == null) return null;

            Data.Contracts.Entities.ISparePartSerialNumber entry = Container.Current.Resolve<Data.Contracts.Entities.ISparePartSerialNumber>();

            entry.EntityId.Id = entity.EntityId.Id;
            entry.SerialNumber = entity.SerialNumber;
            // Called as an extension on a possibly null SparePart, which returns null for it
            // instead of throwing.
            entry.SparePart = entity.SparePart.ToDataEntity();

            return entry;
        }
    }
}
