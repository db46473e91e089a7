/*
 * Converts a client device barcode configuration into the server data contract and returns null
 * for null input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    public static class DeviceBarcodeConfigurationTranslations
    {
        public static DeviceBarcodeConfiguration ToServiceEntity(this IDeviceBarcodeConfiguration entity)
        {
            if (entity == null)
            {
                return null;
            }

            // Device and its server id are dereferenced directly. Reading Value throws when the
            // device has no server id. The instrument type is sent as its code.
            return new DeviceBarcodeConfiguration
            {
                ServerId = entity.ServerId,
                DeviceId = entity.Device.ServerId.Value,
                BarcodeInstrumentType = entity.BarcodeInstrumentType.BarcodeInstrumentTypeCode
            };
        }
    }
}
