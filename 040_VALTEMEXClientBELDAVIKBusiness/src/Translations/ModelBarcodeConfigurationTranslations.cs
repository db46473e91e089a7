/*
 * Converts model barcode configurations between the data and business layers. Apart from the id,
 * only the BarcodeInstrumentType reference is carried over, and it is delegated to that type's own
 * translators in each direction. A null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessModelBarcodeConfiguration = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelBarcodeConfiguration;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ModelBarcodeConfigurationTranslations
    {
        public static IModelBarcodeConfiguration ToBusinessEntity(this IDataAccessModelBarcodeConfiguration entity)
        {
            if (entity == null)
            {
                return null;
            }

            // There are no scalar properties to copy here: the business object has just its
            // converted EntityId and the translated BarcodeInstrumentType.
            return new ModelBarcodeConfiguration
            {
                EntityId = entity.EntityId.ToType<IModelBarcodeConfiguration>(),

                // references
                BarcodeInstrumentType = entity.BarcodeInstrumentType.ToBusinessEntity()
            };
        }

        public static IDataAccessModelBarcodeConfiguration ToDataEntity(this IModelBarcodeConfiguration entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The data-access instance is resolved from the container, and only its Id and
            // reference are set.
            var rtn = Container.Current.Resolve<IDataAccessModelBarcodeConfiguration>();

            rtn.EntityId.Id = entity.EntityId.Id;
            
            // references
            rtn.BarcodeInstrumentType = entity.BarcodeInstrumentType.ToDataEntity();                      

            return rtn;
        }

    }
}
