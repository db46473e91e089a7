/*
 * Converts a device automatic weighing configuration into the sync service model using AutoMapper.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Device.SyncService.Models;
using System;

namespace DSMSync.Processes.Data.Translations
{
    public static class DeviceAutomaticWeighingConfigurationTranslations
    {
        public static AutomaticWeighingConfiguration ToServiceEntity(this IDeviceAutomaticWeighingConfiguration entity)
        {

            // Unlike most translations here, which return null, this one throws when the input is
            // null.
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // Uses the static AutoMapper mapper, so a map from this entity type must be registered
            // before the first call.
            return AutoMapper.Mapper.Map<AutomaticWeighingConfiguration>(entity);
        }
    }
}
