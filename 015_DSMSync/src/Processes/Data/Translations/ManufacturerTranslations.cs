/*
 * Converts a client manufacturer into the server data contract, including its status, and returns
 * null for null input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    public static class ManufacturerTranslations
    {
        public static Manufacturer ToServiceEntity(this IManufacturer entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The status is converted by the private helper below.
            return new Manufacturer
            {
                ServerId = entity.ServerId,
                Name = entity.Name,
                Status = ToManufacturerServiceEntity(entity.Status),
            };
        }

        private static VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Status ToManufacturerServiceEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.Status entity)
        {
            // The client Status is converted to the server Status by a direct cast, without any
            // lookup by name.
            return (VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Status) entity;
        }
    }
}
