/*
 * Converts a proposed customer change into the server contract. It looks up the referenced
 * customer through a customer process proxy to get that customer's server id, and copies the
 * proposed name, address and contact fields.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using DSMUtilities;

namespace DSMSync.Processes.Data.Translations {
	public static class ProposedCustomerChangeTranslations {
		public static ProposedCustomerChange ToServiceEntity(this IProposedCustomerChange entity) {
			if (entity == null)
				return null;

			// A new proxy is created on every call, so converting many changes makes one proxy and
			// one customer lookup per change.
			var customerProcess = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();

			// The customer's server id is read with .Value, so the customer must already have one.
			// Address maps to Address1.
			return new ProposedCustomerChange {
				CustomerServerId = customerProcess.Call(x => x.GetCustomer(new Identifier<ICustomer>(entity.CustomerId))).ServerId.Value,
				Name = entity.Name,
				Name2 = entity.Name2,
				Name3 = entity.Name3,
				Address1 = entity.Address,
				Address2 = entity.Address2,
				City = entity.City,
				StateProvince = entity.StateProvince,
				PostalCode = entity.PostalCode,
				Country = entity.Country,
				Contact = entity.Contact,
				Phone = entity.Phone,
				Email = entity.Email,
				RequestPermanentChange = entity.RequestPermanentChange,
				Name4 = entity.Name4,
				Address3 = entity.Address3,
				Address4 = entity.Address4,
				Address5 = entity.Address5,
				ServiceEmailAddress = entity.ServiceEmailAddress
			};
		}
	}
}
