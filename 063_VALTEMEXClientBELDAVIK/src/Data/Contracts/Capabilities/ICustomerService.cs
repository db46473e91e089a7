/*
 * Declares customer storage. Customers are found by typed identifier, server id, location number
 * or name, and the location number also keys the changed-flag update and one territory overload.
 * Changed customers can be listed or just tested for existence. Bulk paths load customers from a
 * file and return lists as a DataTable, either whole or paged.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Data;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ICustomerService
    {
        ICustomer GetCustomer(Identifier<ICustomer> customerId);

        ICustomer GetCustomerByServerId(long serverId);
        
        ICustomer GetCustomerByLocationNumber(string locationNumber);

        /// <summary>
        /// Check if a customer exists based on a location number
        /// </summary>
        bool GetCustomerExistsByLocationNumber(string locationNumber);

        /// <summary>
        /// Retrieve all customers based on the name provided
        /// </summary>
        IList<ICustomer> GetCustomersByName(string name, bool partialMatch);

        /// <summary>
        /// Retrieve all changed customers.
        /// </summary>
        IList<ICustomer> GetChangedCustomers();

        bool ChangedCustomersExist();

        /// <summary>
        /// Keyed by location number, not by identifier or server id.
        /// </summary>
        void UpdateChangedFlag(string locationNumber);

        /// <summary>
        /// Batch form of three overloads: each item is an unnamed (long, string, string) tuple, so
        /// meaning rests on item position; the other two take a location number or a customer
        /// together with one ITerritory.
        /// </summary>
        void AddTerritoryToCustomer(IList<Tuple<long, string, string>> territoryData);

        void AddTerritoryToCustomer(string customerLocationNumber, ITerritory territory);
        
        void AddTerritoryToCustomer(ICustomer customer, ITerritory territory);

        IList<ICustomer> GetAllCustomers();

        void DeleteCustomer(Identifier<ICustomer> id);

        void DeleteCustomerByServerId(long serverId);

        ICustomer AddUpdateCustomer(ICustomer customer);

        /// <summary>
        /// Returns an untyped DataTable, so callers read columns by name or index as the
        /// implementation sets them.
        /// </summary>
        DataTable GetFastCustomerList();

        IList<ICustomer> GetCustomersAssociatedWithDevice(string deviceSerialNumber);

        /// <summary>
        /// Its int sequence number and IList&lt;ITerritory&gt; match the parameters of
        /// SaveDataUpdateTrackingFromBulkLoad in IDataUpdateTrackingService.
        /// </summary>
        void BulkLoadCustomersFromFile(string path, int sequenceNumber, IList<ITerritory> territories);

        /// <summary>
        /// Paged overload; the int types of skip and count do not rule out negative values.
        /// </summary>
        DataTable GetFastCustomerList(int skip, int count);

        void RemoveCustomersWithAllRelatedData();

    }
}
