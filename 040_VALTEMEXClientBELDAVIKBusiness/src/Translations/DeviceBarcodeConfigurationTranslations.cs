/*
 * Converts device barcode configurations between the data and business layers. The business side
 * is built by delegating the Device and BarcodeInstrumentType references to their own translators.
 * The data side translates Device with the loading flag set. The barcode instrument type is not
 * translated on the way back; it is looked up through a resolved service by its code. A null
 * configuration gives null in either direction.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using IDataAccessDeviceBarcodeConfiguration = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDeviceBarcodeConfiguration;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class DeviceBarcodeConfigurationTranslations
    {
        public static IDeviceBarcodeConfiguration ToBusinessEntity(this IDataAccessDeviceBarcodeConfiguration entity)
        {
            if (entity == null)
            {
                return null;
            }

            // ServerId is copied as is, while the nested Device and BarcodeInstrumentType are
            // converted through their own ToBusinessEntity extensions.
            return new DeviceBarcodeConfiguration
            {
                EntityId = entity.EntityId.ToType<IDeviceBarcodeConfiguration>(),

                // properties
                ServerId = entity.ServerId,

                // references
                Device = entity.Device.ToBusinessEntity(),
                BarcodeInstrumentType = entity.BarcodeInstrumentType.ToBusinessEntity()
            };
        }

        public static IDataAccessDeviceBarcodeConfiguration ToDataEntity(this IDeviceBarcodeConfiguration entity)
        {
            if (entity == null)
            {
                return null;
            }

            var dataEntity = Container.Current.Resolve<IDataAccessDeviceBarcodeConfiguration>();

            dataEntity.EntityId.Id = entity.EntityId.Id;

            // properties
            dataEntity.ServerId = entity.ServerId;

            // references
            dataEntity.Device = entity.Device.ToDataEntity(true);            

            // NOTE: BarcodeInstrumentType may be null (not mandatory)
            if(entity.BarcodeInstrumentType != null)
            {
                // The data reference is fetched through IBarcodeInstrumentTypeService using
                // BarcodeInstrumentTypeCode instead of being mapped field by field from the
                // business object. When the business reference is null, this property keeps
                // whatever value the resolved instance started with.
                dataEntity.BarcodeInstrumentType = Container.Current.Resolve<IBarcodeInstrumentTypeService>().GetBarcodeInstrumentTypeByCode(entity.BarcodeInstrumentType.BarcodeInstrumentTypeCode);
            }

            return dataEntity;
        }

    }
}
