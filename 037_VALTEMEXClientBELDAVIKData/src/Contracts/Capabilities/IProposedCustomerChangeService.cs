namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;
    using System.Collections.Generic;

    /// <summary>
    /// Proposed customer change service interface contract.
    /// </summary>
    public interface IProposedCustomerChangeService
    {
        /// <summary>
        /// Gets a ProposedCustomerChange by Id.
        /// </summary>
        /// <param name="proposedCustomerChangeId">▶ The proposedCustomerChange's identifier.</param>
        /// <returns>▲ The proposedCustomerChange found by identifier.</returns>
        IProposedCustomerChange GetProposedCustomerChange(Identifier<IProposedCustomerChange> proposedCustomerChangeId);

        /// <summary>
        /// Gets a ProposedCustomerChange by customerId.
        /// </summary>
        /// <param name="customerId">The customer's identifier.</param>
        /// <returns>▲ The proposedCustomerChange found by customer identifier.</returns>
        IProposedCustomerChange GetProposedCustomerChangeByCustomer(Identifier<ICustomer> customerId);


        /// <summary>
        /// Updates the status flag to changed and not ready to sync, if there where any changes have been made.
        /// </summary>
        /// <param name="proposedCustomerChange">▶ The proposedCustomerChange.</param>
        void UpdateProposedCustomerChangeChangedFlag(Identifier<IProposedCustomerChange> proposedCustomerChange);

        /// <summary>
        /// Loads a List of changed and ready to sync proposedCustomerChange
        /// </summary>
        /// <returns>▲ A List of changed and ready to sync proposedCustomerChange.</returns>
        IList<IProposedCustomerChange> GetChangedProposedCustomerChanges();

        /// <summary>
        /// Returns true where there are changed ProposedCustomerChanges
        /// </summary>
        /// <returns>▲ True if there are changed and ready to sync proposedCustomerChanges.</returns>
        bool ChangedProposedCustomerChangesExist();

        /// <summary>
        /// Persists an proposedCustomerChange to the local database.
        /// </summary>
        /// <param name="customer">▶ The proposedCustomerChange that will be persisted.</param>
        /// <returns>▲ The persisted proposedCustomerChange.</returns>
        IProposedCustomerChange AddUpdateProposedCustomerChange(IProposedCustomerChange customer);

        /// <summary>
        /// Deletes the ProposedCustomerChange by customer identifier.
        /// </summary>
        /// <param name="customerId">▶ The identifier of the customer associated to the proposed customer change that will be deleted.</param>
        void DeleteProposedCustomerChangeByCustomerId(Identifier<ICustomer> customerId);

        /// <summary>
        /// Gets all the ProposedCustomerChanges.
        /// </summary>
        /// <returns>▲ A list of ProposedCustomerChanges.</returns>
        IEnumerable<IProposedCustomerChange> GetAllProposedCustomerChanges();

        /// <summary>
        /// Gets the customer location numbers for the specified customers.
        /// </summary>
        /// <param name="customerServerIds">▶ The customer server identifiers.</param>
        /// <returns>▲ A list of customer server identifiers with their location numbers.</returns>
        IList<System.Tuple<long, string>> GetCustomerLocationNumbersForCustomers(IList<long>  customerServerIds);
    }
}
