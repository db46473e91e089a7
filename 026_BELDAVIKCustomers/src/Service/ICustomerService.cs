using System;
using System.Threading.Tasks;
using DynamicData;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.Customers.Service
{
    /// <summary>
    /// Defines a service class responsible for reading and writing customer information.
    /// </summary>
    public interface ICustomerService : IDisposable
    {
        /// <summary>
        /// Gets an observable collection that represents a live cache of the customers the user has access to.
        /// </summary>
        IObservableCache<ICustomer, string> AllCustomers { get; }
        
        /// <summary>
        /// Force a refresh of the customer service.
        /// </summary>
        /// <returns>A task object.</returns>
        Task Refresh();

        /// <summary>
        /// Add or update a customer to the cache.
        /// </summary>
        /// <param name="customer">The customer to be added.</param>
        /// <returns>A task object.</returns>
        Task AddOrUpdateCustomerToCache(ICustomer customer);
        
        /// <summary>
        /// Gets a customer by location number
        /// </summary>
        /// <param name="customerLocationNumber">The customer location number to search for.</param>
        /// <returns>The customer for the specified location number, or null.</returns>
        ICustomer GetByLocationNumber(string customerLocationNumber);

        /// <summary>
        /// Gets a proposed customer change for a customer.
        /// </summary>
        /// <param name="customer">The customer to search with.</param>
        /// <returns>The proposed customer change, if one exists, or null.</returns>
        IProposedCustomerChange GetProposedCustomerChange(ICustomer customer);

        /// <summary>
        /// Saves a customer.
        /// </summary>
        /// <param name="customer">The customer to save.</param>
        /// <returns>A new instance of the customer.</returns>
        Task<ICustomer> SaveCustomer(ICustomer customer);

        /// <summary>
        /// Saves a proposed customer change.
        /// </summary>
        /// <param name="change">The proposed customer change to save.</param>
        /// <returns>A new instance of the saved change.</returns>
        Task<IProposedCustomerChange> SaveProposedCustomerChange(IProposedCustomerChange change);
    }
}
