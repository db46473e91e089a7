/*
 * Translates customers between the data-layer and business-layer interfaces. ToBusinessEntity
 * copies every field, and ToBusinessEntityLight copies only the id, server id, location number and
 * name; both finish by calling ResetDataHasChanged with the source's change flag. ToDataEntity
 * goes the other way, resolving a new data entity from the container and copying every field back.
 * The data field LocationNumber appears as CustomerLocationNumber on the business side.
 */
using VALTEMEX.Core;


namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class CustomerTranslations
    {
        /// <summary>
        /// A null data entity gives null. The identifier is retyped to the business interface
        /// instead of being shared as is.
        /// </summary>
        public static Contracts.Entities.ICustomer ToBusinessEntity(this Data.Contracts.Entities.ICustomer entity)
        {
            if (entity == null)
                return null;
            var business = new Entities.Customer
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ICustomer>(),
                ServerId = entity.ServerId,
                Address1 = entity.Address1,
                Address2 = entity.Address2,
                City = entity.City,
                Country = entity.Country,
                CustomerLocationNumber = entity.LocationNumber,
                Name = entity.Name,
                Name2 = entity.Name2,
                Name3 = entity.Name3,
                PostalCode = entity.PostalCode,
                StateProvince = entity.StateProvince,
                Contact = entity.Contact,
                Phone = entity.Phone,
                Email = entity.Email,
                Address3 = entity.Address3,
                Address4 = entity.Address4,
                Address5 = entity.Address5,
                Name4 = entity.Name4,
                ServiceEmailAddress = entity.ServiceEmailAddress,
                DataHasChanged = entity.DataHasChanged                
            };
            // Runs only after the initializer has assigned every property, so it comes after
            // anything those setters do to change tracking.
            business.ResetDataHasChanged(entity.DataHasChanged);
            return business;
        }
        /// <summary>
        /// Fields other than the four copied keep their defaults, so the result is not suitable for
        /// writing back as a full customer.
        /// </summary>
        public static Contracts.Entities.ICustomer ToBusinessEntityLight(this Data.Contracts.Entities.ICustomer entity)
        {
            if (entity == null)
                return null;
            // DataHasChanged is not set here; the flag comes only from the ResetDataHasChanged
            // call below.
            var business= new Entities.Customer
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ICustomer>(),
                ServerId = entity.ServerId, 
                CustomerLocationNumber = entity.LocationNumber, 
                Name = entity.Name
            };
            business.ResetDataHasChanged(entity.DataHasChanged);
            return business;
        }
        public static Data.Contracts.Entities.ICustomer ToDataEntity(this Contracts.Entities.ICustomer interfaceEntity)
        {
            // The as-cast means any ICustomer implementation other than Entities.Customer returns
            // null, the same as a null argument.
            var entity = interfaceEntity as Entities.Customer; 
            if (entity == null)
                return null;
            // Each call resolves a new instance; the code assumes it already holds an EntityId
            // object, because only the Id is assigned.
            var dataEntity = Core.Container.Current.Resolve<Data.Contracts.Entities.ICustomer>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.ServerId = entity.ServerId;
            dataEntity.Address1 = entity.Address1;
            dataEntity.Address2 = entity.Address2;
            dataEntity.City = entity.City;
            dataEntity.Country = entity.Country;
            dataEntity.LocationNumber = entity.CustomerLocationNumber;
            dataEntity.Name = entity.Name;
            dataEntity.Name2 = entity.Name2;
            dataEntity.Name3 = entity.Name3;
            dataEntity.PostalCode = entity.PostalCode;
            dataEntity.StateProvince = entity.StateProvince;
            dataEntity.DataHasChanged = entity.DataHasChanged;
            dataEntity.Contact = entity.Contact;
            dataEntity.Phone = entity.Phone;
            dataEntity.Email = entity.Email;
            dataEntity.Address3 = entity.Address3;
            dataEntity.Address4 = entity.Address4;
            dataEntity.Address5 = entity.Address5;
            dataEntity.Name4 = entity.Name4;
            dataEntity.ServiceEmailAddress = entity.ServiceEmailAddress;
            return dataEntity;
        }
    }
}
