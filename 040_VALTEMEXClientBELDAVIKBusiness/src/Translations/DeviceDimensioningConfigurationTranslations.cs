/*
 * Builds a business device dimensioning configuration from its data-access entity; there is only a
 * read direction. The device identifier can be taken from either the local Id or the device's
 * ServerId. Dimension values go through Clone, and the unit-of-measure references go through their
 * own translators.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core.DomainDriven;
using IDataAccessDeviceDimensioningConfiguration = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDeviceDimensioningConfiguration;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class DeviceDimensioningConfigurationTranslations
    {
        /// <summary>
        /// If getDeviceIdFromServer is true, DeviceId is taken from Device.ServerId.Value;
        /// otherwise it is taken from Device.Id. Device must be non-null in both cases, and
        /// ServerId.Value throws if ServerId has no value.
        /// </summary>
        public static IDeviceDimensioningConfiguration ToBusinessEntity(this IDataAccessDeviceDimensioningConfiguration entity, bool getDeviceIdFromServer = false)
        {
            if(entity == null)
            {
                return null;
            }

            // Each Dimension is checked for null before Clone is called, because Clone on null
            // would throw. The as cast turns a clone of any other type into null. Type unwraps the
            // referenced dimensioner type's own Type value, so entity.Type must be set.
            return new DeviceDimensioningConfiguration
            {
                EntityId = entity.EntityId.ToType<IDeviceDimensioningConfiguration>(),

                // properties
                ServerId = entity.ServerId,
                DeviceId = getDeviceIdFromServer ? entity.Device.ServerId.Value : entity.Device.Id,
                Tolerance = entity.Tolerance == null ? null : entity.Tolerance.Clone() as Dimension,
                MinObjectSize = entity.MinObjectSize == null ? null : entity.MinObjectSize.Clone() as Dimension,
                MaxObjectSize = entity.MaxObjectSize == null ? null : entity.MaxObjectSize.Clone() as Dimension,              
                Readability = entity.Readability == null ? null : entity.Readability.Clone() as Dimension,
                DataHasChanged = entity.DataHasChanged,
                UnitOfMeasure = entity.UnitOfMeasure.ToBusinessEntity(),
                ConveyorSpeedUnitOfMeasure = entity.ConveyorSpeedUnitOfMeasure.ToBusinessEntity(),
                MaxConveyorSpeed = entity.MaxConveyorSpeed,
                Type = entity.Type.Type,
                ApprovalNumber = entity.ApprovalNumber
            };
        }
    }
}
