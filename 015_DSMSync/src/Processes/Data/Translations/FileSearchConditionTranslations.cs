/*
 * Converts client file search conditions into the server data contract and returns null when the
 * input is null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    internal static class FileSearchConditionTranslations
    {
        /// <summary>
        /// Converts to the service search condition entitiy.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public static FD_SearchConditions ToServiceEntity(this IFD_SearchConditions entity)
        {
            if (entity == null)
            {
                return null;
            }

            // All nine condition fields are copied one to one, including both ends of the
            // modified-on range and the hit count. Values are not checked, so an empty free-text
            // phrase or an unset date passes through as it is.
            return new FD_SearchConditions()
            {
                Division = entity.Division,
                FileType = entity.FileType,
                FreeTextPhrase = entity.FreeTextPhrase,
                Model = entity.Model,
                ModifiedOnEnd = entity.ModifiedOnEnd,
                ModifiedOnStart = entity.ModifiedOnStart,
                ResultsHit = entity.ResultsHit,
                SBU = entity.SBU,
                ServiceType = entity.ServiceType
            };
        }
    }
}
