/*
 * Reads, saves and deletes proposed customer change records, which are looked up by CustomerId,
 * taking the first match. Each method opens its own data access scope and reads its results fully
 * before the scope is disposed. The DataHasChanged flag marks records of interest: two methods
 * read it, and UpdateProposedCustomerChangeChangedFlag clears it for one record.
 * AddUpdateProposedCustomerChange copies the stored record's id for the same customer onto the
 * incoming object, so the save overwrites that record. Customer location numbers are read through
 * the session's QueryOver API instead of LINQ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Data.Core;
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class ProposedCustomerChangeService : IProposedCustomerChangeService
    {
        private readonly IDataAccessComponent _dac;

        public ProposedCustomerChangeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public Contracts.Entities.IProposedCustomerChange GetProposedCustomerChange(Identifier<Contracts.Entities.IProposedCustomerChange> proposedCustomerChangeId)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Read<Entities.ProposedCustomerChange>(proposedCustomerChangeId.Id);
            }
        }

        public Contracts.Entities.IProposedCustomerChange GetProposedCustomerChangeByCustomer(Identifier<Contracts.Entities.ICustomer> customerId)
        {
            using (var dataAccess = _dac.Open())
            {
                // Yields null when the customer has no proposed change.
                return dataAccess.Query<ProposedCustomerChange>().Where(c => c.CustomerId == customerId.Id).FirstOrDefault();
            }
        }

        public void UpdateProposedCustomerChangeChangedFlag(Identifier<Contracts.Entities.IProposedCustomerChange> proposedCustomerChangeId)
        {
            using (var dataAccess = _dac.Open())
            {
                var proposedCustomerChange = dataAccess.Query<ProposedCustomerChange>().Where(c => c.Id == proposedCustomerChangeId.Id).FirstOrDefault();
                if (proposedCustomerChange != null)
                {
                    // The flag is always set to false here, so this method clears it; an unknown
                    // id changes nothing.
                    proposedCustomerChange.DataHasChanged = false;
                    dataAccess.Save(proposedCustomerChange);
                }
            }
        }

        public IList<Contracts.Entities.IProposedCustomerChange> GetChangedProposedCustomerChanges()
        {
            using (var dataAccess = _dac.Open())
            {
                // The two-type ToList returns the results typed as the contract interface, and the
                // list is built while the scope is still open.
                return dataAccess.Query<ProposedCustomerChange>().Where(c => c.DataHasChanged).ToList<ProposedCustomerChange, Contracts.Entities.IProposedCustomerChange>();
            }
        }

        public Contracts.Entities.IProposedCustomerChange AddUpdateProposedCustomerChange(Contracts.Entities.IProposedCustomerChange customer)
        {
            using (var dataAccess = _dac.Open())
            {
                // Looking up the existing record for the same customer is what lets a second call
                // update that record instead of inserting another.
                var customerFromDb = dataAccess.Query<Entities.ProposedCustomerChange>().Where(m => m.CustomerId == customer.CustomerId).FirstOrDefault();

                // For example, if customer 42 already has a stored record with id 7, the incoming
                // object takes id 7 before it is saved.
                if (customerFromDb != null)
                    customer.EntityId.Id = customerFromDb.EntityId.Id;

                // The cast requires the argument to be the concrete ProposedCustomerChange entity,
                // and any other implementation of the interface throws InvalidCastException. The
                // id returned by Save becomes the object's id.
                customer.EntityId.Id = ((Entities.ProposedCustomerChange)customer).Save(dataAccess);

                return customer;
            }
        }

        public bool ChangedProposedCustomerChangesExist()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<Entities.ProposedCustomerChange>().Where(c => c.DataHasChanged).Any();
            }
        }

        public void DeleteProposedCustomerChangeByCustomerId(Identifier<Contracts.Entities.ICustomer> customerId)
        {
            using (var dataAccess = _dac.Open())
            {
                // Only the first matching record is deleted; when there is no match, nothing
                // happens.
                var proposedCustomerChange = dataAccess.Query<ProposedCustomerChange>().Where(x => x.CustomerId == customerId.Id).FirstOrDefault();
                if (proposedCustomerChange != null)
                {
                    dataAccess.Delete(proposedCustomerChange);
                }
            }
        }


        /// <summary>
        /// The rows are materialised before the data access scope is disposed, so the caller
        /// enumerates a list.
        /// </summary>
        public IEnumerable<Contracts.Entities.IProposedCustomerChange> GetAllProposedCustomerChanges()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<ProposedCustomerChange>().Select(p => p).ToList<ProposedCustomerChange, Contracts.Entities.IProposedCustomerChange>();
            }
        }

        public IList<Tuple<long, string>> GetCustomerLocationNumbersForCustomers(IList<long> customerServerIds)
        {
            using (var dataAccess = _dac.Open())
            {
                // Only customers whose ServerId is in the list produce a tuple, so ids without a
                // customer are silently absent, and the result order comes from the query, not
                // from the input list.
                return dataAccess.Session.QueryOver<Entities.Customer>()
                    .WhereRestrictionOn(x => x.ServerId)
                    .IsIn(customerServerIds.ToArray())
                    .List()
                    .Select(d => new Tuple<long, string>((long)d.ServerId, d.LocationNumber))
                    .ToList();
            }
        }
    }
}
