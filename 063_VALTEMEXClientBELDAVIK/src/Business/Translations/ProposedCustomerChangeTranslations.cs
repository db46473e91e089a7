/*
 * Translates proposed customer changes, a set of name, address, contact and email fields tied to a
 * customer id, between the data-layer interface and the business class. ToBusinessEntity builds
 * the business object from every field and then passes the data entity's DataHasChanged value to
 * ResetDataHasChanged. ToDataEntity accepts only the concrete ProposedCustomerChange class and
 * copies the same fields onto an object from Container.Current. It takes no loadAll flag because
 * there are no related entities to convert.
 */
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ProposedCustomerChangeTranslations
    {
        #region To Business Methods
        public static IProposedCustomerChange ToBusinessEntity(this DataEntities.IProposedCustomerChange entity)
        {
            if (entity == null)
                return null;

            // The result is held in a local of the concrete type instead of being returned at
            // once, because ResetDataHasChanged is called on that class after the initializer has
            // run.
            ProposedCustomerChange returnEntity = new ProposedCustomerChange()
            {
                EntityId = entity.EntityId.ToType<IProposedCustomerChange>(),
                CustomerId = entity.CustomerId,
                Address = entity.Address,
                Address2 = entity.Address2,
                City = entity.City,
                Country = entity.Country,
                Name = entity.Name,
                Name2 = entity.Name2,
                Name3 = entity.Name3,
                PostalCode = entity.PostalCode,
                Contact = entity.Contact,
                Phone = entity.Phone,
                Email = entity.Email,
                StateProvince = entity.StateProvince,
                RequestPermanentChange = entity.RequestPermanentChange,
                Address3 = entity.Address3,
                Address4 = entity.Address4,
                Address5 = entity.Address5,
                Name4 = entity.Name4,
                ServiceEmailAddress = entity.ServiceEmailAddress,
                DataHasChanged = entity.DataHasChanged
                
             };

            // This runs after every property setter in the initializer, so the flag it receives is
            // applied last, once all the other assignments are done.
            returnEntity.ResetDataHasChanged(entity.DataHasChanged);
            return returnEntity;
        }
        #endregion

        #region To Data Methods
        /// <summary>
        /// The as cast means a null input, or any other implementation of IProposedCustomerChange,
        /// returns null.
        /// </summary>
        public static DataEntities.IProposedCustomerChange ToDataEntity(this IProposedCustomerChange interfaceEntity)
        {
            var entity = interfaceEntity as ProposedCustomerChange;
            if (entity == null)
                return null;

            var returnEntity = Container.Current.Resolve<DataEntities.IProposedCustomerChange>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            returnEntity.CustomerId = entity.CustomerId;
            returnEntity.Address = entity.Address;
            returnEntity.Address2 = entity.Address2;
            returnEntity.City = entity.City;
            returnEntity.Country = entity.Country;
            returnEntity.Name = entity.Name;
            returnEntity.Name2 = entity.Name2;
            returnEntity.Name3 = entity.Name3;
            returnEntity.PostalCode = entity.PostalCode;
            returnEntity.StateProvince = entity.StateProvince;
            // DataHasChanged is copied along with the other fields, so the data entity carries the
            // business object's change state as it stands.
            returnEntity.DataHasChanged = entity.DataHasChanged;
            returnEntity.Contact = entity.Contact;
            returnEntity.Phone = entity.Phone;
            returnEntity.Email = entity.Email;
            returnEntity.RequestPermanentChange = entity.RequestPermanentChange;
            returnEntity.Address3 = entity.Address3;
            returnEntity.Address4 = entity.Address4;
            returnEntity.Address5 = entity.Address5;
            returnEntity.Name4 = entity.Name4;
            returnEntity.ServiceEmailAddress = entity.ServiceEmailAddress;
            return returnEntity;
        }
        #endregion
    }
}
