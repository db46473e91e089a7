/*
 * Declares storage for proposed customer changes: lookup by its own id or by customer id, and a
 * changed flag with a list and an existence check. It also offers upsert, delete by customer id,
 * and a full listing.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IProposedCustomerChangeService
    {
        IProposedCustomerChange GetProposedCustomerChange(Identifier<IProposedCustomerChange> proposedCustomerChangeId);

        IProposedCustomerChange GetProposedCustomerChangeByCustomer(Identifier<ICustomer> customerId);

        /// <summary>
        /// Takes only the identifier, so the flag update carries no value argument.
        /// </summary>
        void UpdateProposedCustomerChangeChangedFlag(Identifier<IProposedCustomerChange> proposedCustomerChange);

        IList<IProposedCustomerChange> GetChangedProposedCustomerChanges();

        bool ChangedProposedCustomerChangesExist();

        IProposedCustomerChange AddUpdateProposedCustomerChange(IProposedCustomerChange customer);

        void DeleteProposedCustomerChangeByCustomerId(Identifier<ICustomer> customerId);

        IEnumerable<IProposedCustomerChange> GetAllProposedCustomerChanges();

        /// <summary>
        /// Maps a list of customer server ids to (long, string) pairs of id and customer location
        /// number.
        /// </summary>
        IList<Tuple<long, string>> GetCustomerLocationNumbersForCustomers(IList<long> customerServerIds);
    }
}
