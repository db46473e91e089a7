namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using System;
    using System.Data;
    using System.Linq;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Interface for customer representation processes
    /// </summary>
    public interface ICustomerProcess
    {
        /// <summary>
        /// Will initialize a customer for new creation.
        /// </summary>
        /// <returns>A customer class initialized with default properties.</returns>
        ICustomer InitializeCustomer();

        /// <summary>
        /// Gets a customer by its id.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <returns>The database item with the given customer id.</returns>
        ICustomer GetCustomer(Identifier<ICustomer> customerId);

        /// <summary>
        /// Gets a customer by its serverId.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <returns>The database item with the given serverId.</returns>
        ICustomer GetCustomerByServerId(long serverId);

        /// <summary>
        /// Gets all the customers
        /// </summary>
        /// <returns>The list of all customers</returns>
        IList<ICustomer> GetAllCustomers();

        /// <summary>
        /// Gets a customer by the location number
        /// </summary>
        /// <param name="locationNumber">The location number to filter on</param>
        /// <returns>The database item with the given location number.</returns>
        ICustomer GetCustomerByLocationNumber(string locationNumber);

        /// <summary>
        /// Determines if a customer exists by the location number
        /// </summary>
        /// <param name="locationNumber">The location number to query by</param>
        /// <returns>True if the customer exists. Otherwise, false.</returns>
        bool GetCustomerExistsByLocationNumber(string locationNumber);

        /// <summary>
        /// Gets all customers that have the given name or partially the given name (starting with the string).
        /// </summary>
        /// <param name="name">The name to filter on.</param>
        /// <param name="partialMatch">If true, only partial matches of the name will be returned.</param>
        /// <returns>A list of customers.</returns>
        IList<ICustomer> GetCustomersByName(string name, bool partialMatch);

        /// <summary>
        /// Gets all customers marked with HasChange = "1"
        /// </summary>
        /// <returns>The list of all customers with HasChange = "1"</returns>
        IList<ICustomer> GetChangedCustomers();

        /// <summary>
        /// Updates the changed flag on a customer
        /// </summary>
        /// <param name="locationNumber">The location number of the customer to update.</param>
        void UpdateCustomerChangedFlag(string locationNumber);

        /// <summary>
        /// Adds the territory to the customer from bulk load
        /// </summary>
        /// <param name="territoryData"></param>
        void AddTerritoryToCustomer(IList<Tuple<long, string, string>> territoryData);

        /// <summary>
        /// Adds a territory to the customer
        /// </summary>
        void AddTerritoryToCustomer(string customerLocationNumber, ITerritory territory);

        /// <summary>
        /// Adds a territory to the customer
        /// </summary>
        void AddTerritoryToCustomer(ICustomer customer, ITerritory territory);

        /// <summary>
        /// Delete a customer
        /// </summary>
        /// <param name="id">The customer id</param>
        void DeleteCustomer(Identifier<ICustomer> id);

        /// <summary>
        /// Removes the customer with the given server ID.
        /// </summary>
        /// <param name="serverId">The server ID of the customer to remove.</param>
        void DeleteCustomerByServerId(long serverId);

        /// <summary>
        /// Determines whether or not changed customers exist in the client's database.
        /// </summary>
        /// <returns>True or false.</returns>
        bool ChangedCustomersExist();

        /// <summary>
        /// Adds or Updates a customer.
        /// </summary>
        /// <param name="customer">The customer to add or update.</param>
        /// <returns>
        /// The given customer.
        /// </returns>
        ICustomer AddUpdateCustomer(ICustomer customer);

        /// <summary>
        /// Returns the info of all customers to be used in the change customer list
        /// </summary>
        /// <returns></returns>
        DataTable GetFastCustomerList();

        /// <summary>
        /// Returns the info of all customers to be used in the change customer list
        /// </summary>
        /// <param name="skip">Specifies the number of rows to skip from the start of the query</param>
        /// <param name="count">Specifies the number of rows to return from the query</param>
        /// <returns>Returns a datatable containing the customer list (Name, Address1, Address2, City, Postal Code)</returns>
        DataTable GetFastCustomerList(int skip, int count);

        /// <summary>
        /// Gets all customers that have a device associated to them with a given serial number
        /// </summary>
        /// <param name="deviceSerialNumber">The serial number of the device</param>
        /// <returns>A list of customers.</returns>
        IList<ICustomer> GetCustomersAssociatedWithDevice(string deviceSerialNumber);

        /// <summary>
        /// Loads the Customers from bulk load file
        /// </summary>
        /// <param name="path"></param>
        /// <param name="sequenceNumber"></param>
        /// <param name="territories"></param>
        void BulkLoadCustomersFromFile(string path, int sequenceNumber, IList<ITerritory> territories);

        /// <summary>
        /// Gets all customers with all proposed changes
        /// </summary>
        /// <param name="acceptProposedNullValues">If true allows the application of proposed null
        /// values that don't correspond with a business rule defined in CustomerManagementCriteria.GetPropertyFamilyNameMappings()</param>
        /// <returns>The Merged IList of ICustomers.</returns>
        IList<ICustomer> GetAllCustomersOverridenWithChanges(bool acceptProposedNullValues = false);

        /// <summary>
        /// Removes all customers along with their associated devices, devicedimensioningconfigurations, and DeviceWeighingConfigurations
        /// </summary>
        void RemoveCustomersWithAllRelatedData();
    }
}
