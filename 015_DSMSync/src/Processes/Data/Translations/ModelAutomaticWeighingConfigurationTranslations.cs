/*
 * Converts a model automatic weighing configuration into the sync service model using AutoMapper.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Device.SyncService.Models;
using System;

namespace DSMSync.Processes.Data.Translations
{
    public static class ModelAutomaticWeighingConfigurationTranslations
    {
        public static AutomaticWeighingConfiguration ToServiceEntity(this IModelAutomaticWeighingConfiguration entity)
        {
            // Throws on null instead of returning null. The static AutoMapper map for this type
            // must be registered before the call.
            if (entity == null) throw new ArgumentNullException(nameof(entity));

            return AutoMapper.Mapper.Map<AutomaticWeighingConfiguration>(entity);
        }
    }
}
