/*
 * Converts a client application setting into the server data contract and returns null when the
 * input is null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    static class ApplicationSettingTranslations
    {
        /// <summary>
        /// To the service entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public static ApplicationSetting ToServiceEntity(this IApplicationSetting entity)
        {
            if (entity == null)
            {
                return null;
            }

            // IsTechnicianSpecific maps to TechnicianSpecific and ServerId to ServerID.
            // LastUpdateTimeUtc is copied as it is, with no time zone conversion.
            return new ApplicationSetting
            {
                Application = entity.Application,
                Key1 = entity.Key1,
                Key2 = entity.Key2,
                TechnicianSpecific = entity.IsTechnicianSpecific,
                LastUpdateTimeUtc = entity.LastUpdateTimeUtc,
                ServerID = entity.ServerId,
                Value = entity.Value
            };
        }
    }
}
