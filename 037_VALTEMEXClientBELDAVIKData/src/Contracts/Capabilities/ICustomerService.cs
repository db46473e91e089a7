using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Data;
using System;
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Customers, their territories, upload change flags and bulk file loads.
	/// </summary>
	public interface ICustomerService
	{
		/// <summary>
		/// Get Customer by Identifier
		/// </summary>
		ICustomer GetCustomer(Identifier<ICustomer> customerId);

		/// <summary>
		/// Get Customer by ServerIdentifier
		/// </summary>
		ICustomer GetCustomerByServerId(long serverId);

		/// <summary>
		/// Get Customer by LocationNumber
		/// </summary>
		ICustomer GetCustomerByLocationNumber(string locationNumber);

		/// <summary>
		/// Gets a value determining whether the customer already exists
		/// </summary>
		/// <param name="locationNumber">Customer Location Number</param>
		/// <returns>True if the customer exists, false otherwise</returns>
		bool GetCustomerExistsByLocationNumber(string locationNumber);

		/// <summary>
		/// Gets customers by filtered by name
		/// </summary>
		/// <param name="name">Name to filter by</param>
		/// <param name="partialMatch">True if it's okay to partially match to the supplied name, false if it needs to be an exact match</param>
		/// <returns>List of customers that matched the name</returns>
		IList<ICustomer> GetCustomersByName(string name, bool partialMatch);

		/// <summary>
		/// Get Changed Customers - External Entity
		/// </summary>
		IList<ICustomer> GetChangedCustomers();

		/// <summary>
		/// Determins if any customers have changed flag set to true
		/// </summary>
		bool ChangedCustomersExist();

		/// <summary>
		/// Works by location number; a matching customer's changed flag is updated for upload.
		/// </summary>
		void UpdateChangedFlag(string locationNumber);

		/// <summary>
		/// Adding Territory to Customer
		/// </summary>
		void AddTerritoryToCustomer(IList<Tuple<long, string, string>> territoryData);
		/// <summary>
		/// Overload that finds the customer by location number instead of taking the entity.
		/// </summary>
		void AddTerritoryToCustomer(string customerLocationNumber, ITerritory territory);
		void AddTerritoryToCustomer(ICustomer customer, ITerritory territory);
		/// <summary>
		/// Loads every customer entity; the DataTable list methods below are the lighter
		/// alternative.
		/// </summary>
		IList<ICustomer> GetAllCustomers();
		void DeleteCustomer(Identifier<ICustomer> id);
		/// <summary>
		/// Deletes by server id, not by local Identifier.
		/// </summary>
		void DeleteCustomerByServerId(long serverId);
		/// <summary>
		/// Returns the saved customer, which callers should use from then on.
		/// </summary>
		ICustomer AddUpdateCustomer(ICustomer customer);

		/// <summary>
		/// Gets fast customer list
		/// </summary>
		/// <returns>Data table filled </returns>
		DataTable GetFastCustomerList();
		/// <summary>
		/// Reverse lookup from a device serial number to its customers.
		/// </summary>
		IList<ICustomer> GetCustomersAssociatedWithDevice(string deviceSerialNumber);
		/// <summary>
		/// The sequence number and territories are passed with the file path;
		/// IDataUpdateTrackingService also takes them when it records a bulk load.
		/// </summary>
		void BulkLoadCustomersFromFile(string path, int sequenceNumber, IList<ITerritory> territories);

		/// <summary>
		/// Gets fast customer list , Paging is implemented using the skip and count arguments
		/// </summary>
		/// <param name="skip">Skip parameter to be used for paging</param>
		/// <param name="count">Count parameter to be used for paging</param>
		/// <returns>Data table</returns>
		DataTable GetFastCustomerList(int skip, int count);

		/// <summary>
		/// Removes customers and all related data - Ignores building where customer is removed!
		/// </summary>
		void RemoveCustomersWithAllRelatedData(); 
	}
}
