/*
 * Converts a client device weighing configuration into the server data contract and returns null
 * when the input is null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    public static class DeviceWeighingConfigurationTranslations
    {
        public static DeviceWeighingConfiguration ToServiceEntity(this IDeviceWeighingConfiguration entity)
        {
            if (entity == null)
            {
                return null;
            }

            // Device and its server id must be present, because Value throws otherwise. Range
            // type, class and unit of measure are sent by Name, but the instrument type is sent by
            // Code. Each of these four lookups becomes an empty string when it is missing. The
            // capacity, D and E values for all four ranges are copied as they are.
            return new DeviceWeighingConfiguration
            {
                ServerId = entity.ServerId,
                Name = entity.Name,
                DeviceServerId = entity.Device.ServerId.Value,
                Capacity1 = entity.Capacity1,
                Capacity2 = entity.Capacity2,
                Capacity3 = entity.Capacity3,
                Capacity4 = entity.Capacity4,
                D1 = entity.D1,
                D2 = entity.D2,
                D3 = entity.D3,
                D4 = entity.D4,
                E1 = entity.E1,
                E2 = entity.E2,
                E3 = entity.E3,
                E4 = entity.E4,
                CellId = entity.CellId,
                RangeType = entity.RangeType == null ? "" : entity.RangeType.Name,
                Class = entity.Class == null ? "" : entity.Class.Name,
                UnitOfMeasure = entity.UnitOfMeasure == null ? "" : entity.UnitOfMeasure.Name,
                InstrumentType = entity.InstrumentType == null ? "" : entity.InstrumentType.Code,
                Ranges = entity.Ranges,
            };
        }
    }
}
