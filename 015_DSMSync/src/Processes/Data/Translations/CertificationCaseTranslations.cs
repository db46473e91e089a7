/*
 * Converts a client certification case into the server data contract and returns null for null
 * input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    public static class CertificationCaseTranslations
    {
        public static CertificationCase ToServiceEntity(this ICertificationCase entity)
        {
            if (entity == null)
            {
                return null;
            }

            // Copies all four fields one to one; the deleted flag goes across with them.
            return new CertificationCase
            {
                CaseNumber = entity.CaseNumber,
                IsDefault = entity.IsDefault,
                IsDeleted = entity.IsDeleted,
                ServerId = entity.ServerId
            };
        }

    }
}
