/*
 * Translates barcode instrument types between data and business forms. Besides the entity id, both
 * directions copy BarcodeInstrumentTypeId and BarcodeInstrumentTypeCode, so the type carries two
 * identifiers side by side. Null yields null either way.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class BarcodeInstrumentTypeTranslations
    {
        public static IBarcodeInstrumentType ToBusinessEntity(this Data.Contracts.Entities.IBarcodeInstrumentType entity)
        {
            if (entity == null)
                return null;

            // EntityId and BarcodeInstrumentTypeId are separate values: the first is converted
            // with ToType and the second is copied unchanged.
            return new BarcodeInstrumentType()
            {
                EntityId = entity.EntityId.ToType<IBarcodeInstrumentType>(),
                BarcodeInstrumentTypeId = entity.BarcodeInstrumentTypeId,
                BarcodeInstrumentTypeCode = entity.BarcodeInstrumentTypeCode,
                Description = entity.Description
            };
        }

        /// <summary>
        /// Description is copied in this direction as well, so the data object carries
        /// the business entity's Description.
        /// </summary>
        public static Data.Contracts.Entities.IBarcodeInstrumentType ToDataEntity(this IBarcodeInstrumentType entity)
        {
            if (entity == null) return null;
            // The object is resolved through the Container, so the data-layer registration chooses
            // the concrete class that receives these values.
            Data.Contracts.Entities.IBarcodeInstrumentType result = Container.Current.Resolve<Data.Contracts.Entities.IBarcodeInstrumentType>();
            result.EntityId.Id = entity.EntityId.Id;
            result.BarcodeInstrumentTypeId = entity.BarcodeInstrumentTypeId;
            result.BarcodeInstrumentTypeCode = entity.BarcodeInstrumentTypeCode;
            result.Description = entity.Description;
            return result;
        }
    }
}
