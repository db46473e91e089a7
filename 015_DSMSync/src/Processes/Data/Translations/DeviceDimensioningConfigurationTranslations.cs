/*
 * Converts a client dimensioning configuration into the server data contract and returns null for
 * null input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    public static class DeviceDimensioningConfigurationTranslations
    {
        public static DeviceDimensioningConfiguration ToServiceEntity(this IDeviceDimensioningConfiguration entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The four dimension objects (maximum and minimum object size, readability and
            // tolerance) are read without null checks, so each must be set, and each is copied
            // into a new Dimension field by field. The two unit lookups are optional: a missing
            // unit is sent as an empty string rather than null, so a configuration with no unit of
            // measure sends "" for UnitOfMeasure. DeviceId is copied directly instead of being
            // read through a device object. Type is sent as DimensionerType.
            return new DeviceDimensioningConfiguration
            {
                ServerId = entity.ServerId,
                DeviceId = entity.DeviceId,
                MaxConveyorSpeed = entity.MaxConveyorSpeed,
                MaxObjectSize = new Dimension
                {
                    Height = entity.MaxObjectSize.Height,
                    Width = entity.MaxObjectSize.Width,
                    Length = entity.MaxObjectSize.Length
                },
                MinObjectSize = new Dimension
                {
                    Height = entity.MinObjectSize.Height,
                    Width = entity.MinObjectSize.Width,
                    Length = entity.MinObjectSize.Length
                },
                Readability = new Dimension
                {
                    Height = entity.Readability.Height,
                    Width = entity.Readability.Width,
                    Length = entity.Readability.Length
                },
                Tolerance = new Dimension
                {
                    Height = entity.Tolerance.Height,
                    Width = entity.Tolerance.Width,
                    Length = entity.Tolerance.Length
                },
                ConveyorSpeedUnitOfMeasure =
                    entity.ConveyorSpeedUnitOfMeasure == null ? "" : entity.ConveyorSpeedUnitOfMeasure.Name,
                UnitOfMeasure = entity.UnitOfMeasure == null ? "" : entity.UnitOfMeasure.Name,
                DimensionerType = entity.Type,
                ApprovalNumber = entity.ApprovalNumber
            };
        }
    }
}
