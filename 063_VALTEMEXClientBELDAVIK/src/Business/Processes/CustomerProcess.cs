/*
 * Business-layer customer operations that pass each request to a customer service proxy from the
 * injected factory, converting business entities to data entities on the way in and back on the
 * way out. Most reads, and the add/update, run between OpenSession and CloseSession on the shared
 * session process, with the close in a finally block so it runs even when the call throws. The
 * remaining methods call the proxy without opening a session. A new proxy is created for every
 * call. Two methods also use the proposed-change service: one to clear pending changes after a
 * save, and one to overlay pending changes onto customers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	/// <summary>
	/// Holds no state of its own beyond the two injected dependencies, so each call is independent
	/// apart from the session it opens.
	/// </summary>
	internal class CustomerProcess : ICustomerProcess
	{
		#region Constructors

		/// <summary>
		/// Stores the dependencies as given; nothing here checks them for null.
		/// </summary>
		public CustomerProcess
		(
			IProxyFactory proxyFactory,
			IExtendedSessionProcess sessionProcess
		)
		{
			_proxyFactory = proxyFactory;
			_sessionProcess = sessionProcess;
		}
		#endregion

		#region Implementation of ICustomerProcess

		/// <summary>
		/// Returns a new in-memory Customer without calling the service or opening a session.
		/// </summary>
		public ICustomer InitializeCustomer()
		{
			return new Customer();
		}

		/// <summary>
		/// The business identifier is converted to the data-contract customer type before the call,
		/// and the returned data entity is converted back.
		/// </summary>
		public ICustomer GetCustomer(Identifier<ICustomer> customerId)
		{
			try
			{
				_sessionProcess.OpenSession();

				return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetCustomer(customerId.ToType<Data.Contracts.Entities.ICustomer>())).ToBusinessEntity();
			}
			finally
			{
				// Runs after a normal return as well as on an exception, so the session never
				// stays open past this method.
				_sessionProcess.CloseSession();
			}
		}

		public ICustomer GetCustomerByServerId(long serverId)
		{
			try
			{
				_sessionProcess.OpenSession();

				return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetCustomerByServerId(serverId)).ToBusinessEntity();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}

		}

		public IList<ICustomer> GetAllCustomers()
		{
			try
			{
				_sessionProcess.OpenSession();

				// ToList runs inside the try, so every entity is converted while the session is
				// still open and before the finally block closes it.
				return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetAllCustomers()).Select(x => x.ToBusinessEntity()).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public ICustomer GetCustomerByLocationNumber(string locationNumber)
		{
			try
			{
				_sessionProcess.OpenSession();

				return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetCustomerByLocationNumber(locationNumber)).ToBusinessEntity();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <summary>
		/// Unlike the lookups around it, this call opens no session.
		/// </summary>
		public bool GetCustomerExistsByLocationNumber(string locationNumber)
		{
			return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetCustomerExistsByLocationNumber(locationNumber));
		}

		public IList<ICustomer> GetCustomersByName(string name, bool partialMatch)
		{
			try
			{
				_sessionProcess.OpenSession();

				return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetCustomersByName(name, partialMatch)).Select(x => x.ToBusinessEntity()).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public IList<ICustomer> GetChangedCustomers()
		{
			try
			{
				_sessionProcess.OpenSession();

				return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetChangedCustomers()).Select(x => x.ToBusinessEntity()).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		/// <summary>
		/// Called directly on the proxy with no session around it.
		/// </summary>
		public void UpdateCustomerChangedFlag(string locationNumber)
		{
			_proxyFactory.CreateProxy<ICustomerService>().Call(x => x.UpdateChangedFlag(locationNumber));
		}

		/// <summary>
		/// The tuples are passed to the service unchanged, with no entity conversion.
		/// </summary>
		public void AddTerritoryToCustomer(IList<Tuple<long, string, string>> territoryData)
		{
			_proxyFactory.CreateProxy<ICustomerService>().Call(x => x.AddTerritoryToCustomer(territoryData));
		}

		/// <summary>
		/// Only the territory is converted; the customer is identified by its location number.
		/// </summary>
		public void AddTerritoryToCustomer(string customerLocationNumber, ITerritory territory)
		{
			_proxyFactory.CreateProxy<ICustomerService>().Call(x => x.AddTerritoryToCustomer(customerLocationNumber, territory.ToDataEntity()));
		}

		/// <summary>
		/// Converts both the customer and the territory to data entities before the call.
		/// </summary>
		public void AddTerritoryToCustomer(ICustomer customer, ITerritory territory)
		{
			_proxyFactory.CreateProxy<ICustomerService>().Call(x => x.AddTerritoryToCustomer(customer.ToDataEntity(), territory.ToDataEntity()));
		}

		public void DeleteCustomer(Identifier<ICustomer> id)
		{
			// The identifier is converted to the data-contract customer type, as in GetCustomer.
			_proxyFactory.CreateProxy<ICustomerService>().Call(x => x.DeleteCustomer(id.ToType<Data.Contracts.Entities.ICustomer>()));
		}

		public void DeleteCustomerByServerId(long serverId)
		{
			_proxyFactory.CreateProxy<ICustomerService>().Call(x => x.DeleteCustomerByServerId(serverId));
		}

		public bool ChangedCustomersExist()
		{
			return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.ChangedCustomersExist());
		}

		public ICustomer AddUpdateCustomer(ICustomer customer)
		{
			try
			{
				_sessionProcess.OpenSession();

				// validate the entity
				var validationResult = customer.Validate();

				// if not valid, throw exception
				if (!validationResult.IsValid)
				{
					// Thrown before any service call, so an invalid customer is never saved; the
					// finally block still closes the session.
					throw new ValidationException(validationResult);
				}

				//add/update customer and save returned entity
				var proxy = _proxyFactory.CreateProxy<ICustomerService>();
				// The saved entity returned by the service is kept, because its id, not the id of
				// the customer passed in, is used in the next step.
				var dataCustomer = proxy.Call(x => x.AddUpdateCustomer(customer.ToDataEntity()));

				// Runs only after a successful save. It clears the customer's pending proposed
				// changes, so a later merge no longer overlays them on the saved values.
				_proxyFactory.CreateProxy<IProposedCustomerChangeService>().Call(x => x.DeleteProposedCustomerChangeByCustomerId(dataCustomer.EntityId));

				// return data entity converted back to business
				return dataCustomer.ToBusinessEntity();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public DataTable GetFastCustomerList()
		{
			// Returns the service's DataTable as is, with no entity conversion and no session.
			return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetFastCustomerList());
		}

		public DataTable GetFastCustomerList(int skip, int count)
		{
			// The skip and count values are forwarded unchanged for paging on the service side.
			return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetFastCustomerList(skip, count));
		}

		public IList<ICustomer> GetCustomersAssociatedWithDevice(string deviceSerialNumber)
		{
			try
			{
				_sessionProcess.OpenSession();

				return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetCustomersAssociatedWithDevice(deviceSerialNumber)).Select(x => x.ToBusinessEntity()).ToList();
			}
			finally
			{
				_sessionProcess.CloseSession();
			}
		}

		public void BulkLoadCustomersFromFile(string path, int sequenceNumber, IList<ITerritory> territories)
		{
			// The territories are converted into a new list of data entities before the service is
			// called.
			_proxyFactory.CreateProxy<ICustomerService>().Call(x => x.BulkLoadCustomersFromFile(path, sequenceNumber, territories.Select(y => y.ToDataEntity()).ToList()));
		}

		public IList<ICustomer> GetAllCustomersOverridenWithChanges(bool acceptProposedNullValues = false)
		{
			try
			{
				_sessionProcess.OpenSession();

				// Both service calls run here, but the Select conversions are deferred until the
				// final ToList, which also runs inside the session.
				var customers = _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetAllCustomers()).Select(x => x.ToBusinessEntity());
				var proposedCustomerChanges = _proxyFactory.CreateProxy<IProposedCustomerChangeService>().Call(x => x.GetAllProposedCustomerChanges()).Select(x => x.ToBusinessEntity());

				// A left outer join on customer id against proposed-change CustomerId. Every
				// customer appears even without a change, in which case a is null and only the
				// customer's own values are used. A customer with two proposed changes yields two
				// merged results.
				return (acceptProposedNullValues ? (
						from c in customers
						join p in proposedCustomerChanges on c.EntityId.Id equals p.CustomerId into ps
						from a in ps.DefaultIfEmpty()
						select new Customer
						{
							// When acceptProposedNullValues is true, a proposed null overwrites
							// the field. For example, City "Lyon" with a proposed City of null
							// gives null.
							EntityId = c.EntityId,
							Address1 = a != null ? a.Address : c.Address1,
							Address2 = a != null ? a.Address2 : c.Address2,
							Address3 = a != null ? a.Address3 : c.Address3,
							Address4 = a != null ? a.Address4 : c.Address4,
							Address5 = a != null ? a.Address5 : c.Address5,
							City = a != null ? a.City : c.City,
							Contact = a != null ? a.Contact : c.Contact,
							Country = a != null ? a.Country : c.Country,
							CustomerLocationNumber = c.CustomerLocationNumber,
							Email = a != null ? a.Email : c.Email,
							Name = a != null ? a.Name : c.Name,
							Name2 = a != null ? a.Name2 : c.Name2,
							Name3 = a != null ? a.Name3 : c.Name3,
							Name4 = a != null ? a.Name4 : c.Name4,
							Phone = a != null ? a.Phone : c.Phone,
							PostalCode = a != null ? a.PostalCode : c.PostalCode,
							ProposedCustomerChangeId = a != null ? a.EntityId.Id : (long?)null,
							ServerId = c.ServerId,
							ServiceEmailAddress = a != null ? a.ServiceEmailAddress : c.ServiceEmailAddress,
							StateProvince = a != null ? a.StateProvince : c.StateProvince
						})
					: (
						from c in customers
						join p in proposedCustomerChanges on c.EntityId.Id equals p.CustomerId into ps
						from a in ps.DefaultIfEmpty()
						select new Customer
						{
							// When acceptProposedNullValues is false, a null proposed field falls
							// back to the customer's value, so the same example keeps "Lyon".
							// EntityId, CustomerLocationNumber and ServerId always come from the
							// customer. ProposedCustomerChangeId records which change was applied,
							// or null if none was.
							EntityId = c.EntityId,
							Address1 = a != null ? a.Address ?? c.Address1 : c.Address1,
							Address2 = a != null ? a.Address2 ?? c.Address2 : c.Address2,
							Address3 = a != null ? a.Address3 ?? c.Address3 : c.Address3,
							Address4 = a != null ? a.Address4 ?? c.Address4 : c.Address4,
							Address5 = a != null ? a.Address5 ?? c.Address5 : c.Address5,
							City = a != null ? a.City ?? c.City : c.City,
							Contact = a != null ? a.Contact ?? c.Contact : c.Contact,
							Country = a != null ? a.Country ?? c.Country : c.Country,
							CustomerLocationNumber = c.CustomerLocationNumber,
							Email = a != null ? a.Email ?? c.Email : c.Email,
							Name = a != null ? a.Name ?? c.Name : c.Name,
							Name2 = a != null ? a.Name2 ?? c.Name2 : c.Name2,
							Name3 = a != null ? a.Name3 ?? c.Name3 : c.Name3,
							Name4 = a != null ? a.Name4 ?? c.Name4 : c.Name4,
							Phone = a != null ? a.Phone ?? c.Phone : c.Phone,
							PostalCode = a != null ? a.PostalCode ?? c.PostalCode : c.PostalCode,
							ProposedCustomerChangeId = a != null ? a.EntityId.Id : (long?)null,
							ServerId = c.ServerId,
							ServiceEmailAddress = a != null ? a.ServiceEmailAddress ?? c.ServiceEmailAddress : c.ServiceEmailAddress,
							StateProvince = a != null ? a.StateProvince ?? c.StateProvince : c.StateProvince
						})).ToList<ICustomer>();
			}
			finally
			{
				// Closes the session only after ToList has evaluated both joins.
				_sessionProcess.CloseSession();
			}
		}

		public void RemoveCustomersWithAllRelatedData()
		{
			// Forwarded without a session, like the other delete calls.
			_proxyFactory.CreateProxy<ICustomerService>().Call(x => x.RemoveCustomersWithAllRelatedData());
		}
		#endregion

		#region Fields

		/// <summary>
		/// The factory is used to create a new proxy for every service call.
		/// </summary>
		private readonly IProxyFactory _proxyFactory;
		/// <summary>
		/// Shared by all methods that open and close a session around their calls.
		/// </summary>
		private readonly IExtendedSessionProcess _sessionProcess;

		#endregion
	}
}
