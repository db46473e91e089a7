/*
 * Declares proposed customer change operations: creation, fetching by its own id or by its
 * customer's id, saving, changed-flag updates, and change tracking.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IProposedCustomerChangeProcess
    {
        IProposedCustomerChange InitializeProposedCustomerChange();
        IProposedCustomerChange GetProposedCustomerChange(Identifier<IProposedCustomerChange> proposedCustomerChangeId);
        IProposedCustomerChange GetProposedCustomerChangeByCustomer(Identifier<ICustomer> customerId);
        IProposedCustomerChange AddUpdateProposedCustomerChange(IProposedCustomerChange proposedCustomerChange);
        void UpdateProposedCustomerChangeChangedFlag(Identifier<IProposedCustomerChange> proposedCustomerChange);
        IList<IProposedCustomerChange> GetChangedProposedCustomerChanges();
        bool ChangedProposedCustomerChangesExist();
        /// <summary>
        /// Takes a list of customer server ids and returns pairs of a long and a customer location
        /// number string.
        /// </summary>
        IList<Tuple<long, string>> GetCustomerLocationNumbersForCustomers(IList<long> customerServerIds);
    }
}
