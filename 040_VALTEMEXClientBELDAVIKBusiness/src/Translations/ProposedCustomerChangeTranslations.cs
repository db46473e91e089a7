/*
 * Moves proposed customer detail changes between the data contract and the business entity. Both
 * directions copy the same flat set of name, address, contact and flag fields. There is no nested
 * entity, so neither direction takes a loadAll flag. The business-bound direction ends by calling
 * ResetDataHasChanged with the stored flag, and the data-bound direction accepts only the concrete
 * business class.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    #region Namespace Imports

    #region System
    #endregion

    #region VALTEMEX.Core
    using VALTEMEX.Core;
    #endregion

    #region VALTEMEX.Client.BELDAVIK.Business
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    #endregion
    #region VALTEMEX.Client.BELDAVIK.Data
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    #endregion

    #endregion

    internal static class ProposedCustomerChangeTranslations
    {
        /// <summary>
        /// A null source returns null. Otherwise the method builds the business object field by
        /// field and then resets its change flag.
        /// </summary>
        public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IProposedCustomerChange ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IProposedCustomerChange entity)
        {
            if (entity == null)
                return null;

            var businessEntity = new ProposedCustomerChange()
            {
                EntityId = entity.EntityId.ToType<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IProposedCustomerChange>(),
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
            // This call runs only after the initializer has assigned every property, and it passes
            // in the stored DataHasChanged value. Moving it earlier would let the property setters
            // run after the reset.
            businessEntity.ResetDataHasChanged(entity.DataHasChanged);
            return businessEntity;

        }

        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IProposedCustomerChange ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IProposedCustomerChange interfaceEntity)
        {
            // Anything that is not the concrete business ProposedCustomerChange, including null,
            // yields null rather than an exception.
            var entity = interfaceEntity as ProposedCustomerChange;
            if (entity == null)
                return null;

            var data = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IProposedCustomerChange>();
            data.EntityId.Id = entity.EntityId.Id;
            data.CustomerId = entity.CustomerId;
            data.Address = entity.Address;
            data.Address2 = entity.Address2;
            data.City = entity.City;
            data.Country = entity.Country;
            data.Name = entity.Name;
            data.Name2 = entity.Name2;
            data.Name3 = entity.Name3;
            data.PostalCode = entity.PostalCode;
            data.StateProvince = entity.StateProvince;
            // DataHasChanged is copied to the data side as a plain value, unlike the reset call
            // used on the way in.
            data.DataHasChanged = entity.DataHasChanged;
            data.Contact = entity.Contact;
            data.Phone = entity.Phone;
            data.Email = entity.Email;
            data.RequestPermanentChange = entity.RequestPermanentChange;
            data.Address3 = entity.Address3;
            data.Address4 = entity.Address4;
            data.Address5 = entity.Address5;
            data.Name4 = entity.Name4;
            data.ServiceEmailAddress = entity.ServiceEmailAddress;
            return data;
        }
    }
}
