/*
 * Converts customers between the data-contract and business-entity forms. ToBusinessEntity copies
 * every field, ToBusinessEntityLight copies only the identifier, server id, location number and
 * name, and both restore the source's change flag at the end. ToDataEntity copies every field back
 * into a data entity resolved from the container. The location number is named LocationNumber on
 * the data side and CustomerLocationNumber on the business side.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class CustomerTranslations
	{
		public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ICustomer ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ICustomer entity)
		{
			if (entity == null)
				return null;

			// The identifier is retyped from the data interface to the business interface with
			// ToType, and the other properties are assigned directly.
			var converted = new VALTEMEX.Client.BELDAVIK.Business.Entities.Customer()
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
				DataHasChanged = entity.DataHasChanged,
				AccountSiteId = entity.AccountSiteId
			};

			// ResetDataHasChanged runs after every property has been assigned and receives the
			// source's DataHasChanged, so the result ends with the data entity's change state
			// whatever the setters did in between.
			converted.ResetDataHasChanged(entity.DataHasChanged);
			return converted;
		}

		public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ICustomer ToBusinessEntityLight(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ICustomer entity)
		{
			if (entity == null)
				return null;

			// Properties not listed here keep their default values in the light conversion.
			var converted = new VALTEMEX.Client.BELDAVIK.Business.Entities.Customer()
			{
				EntityId = entity.EntityId.ToType<Contracts.Entities.ICustomer>(),
				ServerId = entity.ServerId,
				CustomerLocationNumber = entity.LocationNumber,
				Name = entity.Name
			};

			converted.ResetDataHasChanged(entity.DataHasChanged);
			return converted;
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ICustomer ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ICustomer interfaceEntity)
		{
			// The pattern match returns null both for null input and for any ICustomer that is not
			// the concrete Customer class, so other implementations are never converted.
			if (!(interfaceEntity is Customer entity))
				return null;

			VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ICustomer customer = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ICustomer>();

			// Only the Id is copied, into the EntityId object the resolved data entity already
			// holds, so that object must be present.
			customer.EntityId.Id = entity.EntityId.Id;
			customer.ServerId = entity.ServerId;
			customer.Address1 = entity.Address1;
			customer.Address2 = entity.Address2;
			customer.City = entity.City;
			customer.Country = entity.Country;
			customer.LocationNumber = entity.CustomerLocationNumber;
			customer.Name = entity.Name;
			customer.Name2 = entity.Name2;
			customer.Name3 = entity.Name3;
			customer.PostalCode = entity.PostalCode;
			customer.StateProvince = entity.StateProvince;
			customer.DataHasChanged = entity.DataHasChanged;
			customer.Contact = entity.Contact;
			customer.Phone = entity.Phone;
			customer.Email = entity.Email;
			customer.Address3 = entity.Address3;
			customer.Address4 = entity.Address4;
			customer.Address5 = entity.Address5;
			customer.Name4 = entity.Name4;
			customer.ServiceEmailAddress = entity.ServiceEmailAddress;
			customer.AccountSiteId = entity.AccountSiteId;

			return customer;
		}
	}
}
