/*
 * Converts a client customer into the server data contract and returns null when the input is
 * null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    public static class CustomerTranslations
    {
        public static Customer ToServiceEntity(this ICustomer entity)
        {
            if (entity == null)
            {
                return null;
            }

            // Every field is copied one to one under the same name. No trimming or default values
            // are applied, so null strings pass through as null, and all name and address lines, 1
            // to 4 and 1 to 5, are included.
            return new Customer
            {
                ServerId = entity.ServerId,
                Name = entity.Name,
                CustomerLocationNumber = entity.CustomerLocationNumber,
                Name2 = entity.Name2,
                Name3 = entity.Name3,
                Address1 = entity.Address1,
                Address2 = entity.Address2,
                City = entity.City,
                StateProvince = entity.StateProvince,
                PostalCode = entity.PostalCode,
                Country = entity.Country,
                Contact = entity.Contact,
                Phone = entity.Phone,
                Email = entity.Email,
                Name4 = entity.Name4,
                Address3 = entity.Address3,
                Address4 = entity.Address4,
                Address5 = entity.Address5,
                ServiceEmailAddress = entity.ServiceEmailAddress,
            };
        }
    }
}
