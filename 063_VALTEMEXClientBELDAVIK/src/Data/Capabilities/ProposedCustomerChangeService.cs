/*
 * Reads, upserts, flags and deletes proposed customer changes, looking them up by their own id or
 * by the customer they belong to. Each method opens and disposes its own session, so results are
 * fully read with ToList, FirstOrDefault or Any before it closes. Lookups by customer use
 * FirstOrDefault and so act only on the first matching record. GetChangedProposedCustomerChanges
 * and ChangedProposedCustomerChangesExist select records whose DataHasChanged is true, and
 * UpdateProposedCustomerChangeChangedFlag clears that flag on one record.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate.Criterion;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ProposedCustomerChangeService : IProposedCustomerChangeService
    {
        private readonly IDataAccessComponent _dac;

        public ProposedCustomerChangeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IProposedCustomerChange GetProposedCustomerChange(Identifier<IProposedCustomerChange> proposedCustomerChangeId)
        {
            using (IDataAccess session = _dac.Open())
            {
                return session.Read<ProposedCustomerChange>(proposedCustomerChangeId.Id);
            }
        }

        public IProposedCustomerChange GetProposedCustomerChangeByCustomer(Identifier<ICustomer> customerId)
        {
            using (IDataAccess session = _dac.Open())
            {
                // Returns null when the customer has no proposed change.
                return session.Query<ProposedCustomerChange>().Where(c => c.CustomerId == customerId.Id).FirstOrDefault();
            }
        }

        public void UpdateProposedCustomerChangeChangedFlag(Identifier<IProposedCustomerChange> proposedCustomerChangeId)
        {
            using (IDataAccess session = _dac.Open())
            {
                ProposedCustomerChange proposedCustomerChange =
                    session.Query<ProposedCustomerChange>().Where(c => c.Id == proposedCustomerChangeId.Id).FirstOrDefault();

                if (proposedCustomerChange != null)
                {
                    // Clears the flag, so the record drops out of the changed lists below; an
                    // unknown id does nothing.
                    proposedCustomerChange.DataHasChanged = false;

                    session.Save(proposedCustomerChange);
                }
            }
        }

        public IList<IProposedCustomerChange> GetChangedProposedCustomerChanges()
        {
            using (IDataAccess session = _dac.Open())
            {
                return session.Query<ProposedCustomerChange>().Where(c => c.DataHasChanged).ToList<ProposedCustomerChange, IProposedCustomerChange>();
            }
        }

        public IProposedCustomerChange AddUpdateProposedCustomerChange(IProposedCustomerChange customer)
        {
            using (IDataAccess session = _dac.Open())
            {
                var proposedCustomerChange =
                    session.Query<ProposedCustomerChange>().Where(m => m.CustomerId == customer.CustomerId).FirstOrDefault();

                // When a record already exists for this customer, its id is copied onto the
                // incoming object before saving, so the save is made under the stored record's id.
                if (proposedCustomerChange != null)
                {
                    customer.EntityId.Id = proposedCustomerChange.EntityId.Id;
                }

                // The cast needs the caller to pass the concrete ProposedCustomerChange type, or
                // it throws InvalidCastException; the id returned by Save is written back to the
                // caller's object.
                customer.EntityId.Id = ((ProposedCustomerChange)customer).Save(session);

                return customer;
            }
        }

        public bool ChangedProposedCustomerChangesExist()
        {
            using (IDataAccess session = this._dac.Open())
            {
                return session.Query<ProposedCustomerChange>().Where(c => c.DataHasChanged).Any();
            }
        }

        public void DeleteProposedCustomerChangeByCustomerId(Identifier<ICustomer> customerId)
        {
            using (IDataAccess session = this._dac.Open())
            {
                var proposedCustomerChange = session.Query<ProposedCustomerChange>().Where(x => x.CustomerId == customerId.Id).FirstOrDefault();

                if (proposedCustomerChange != null)
                {
                    // Only the first record for the customer is deleted, and a customer with none
                    // is left as is.
                    session.Delete(proposedCustomerChange);
                }
            }
        }

        public IEnumerable<IProposedCustomerChange> GetAllProposedCustomerChanges()
        {
            using (IDataAccess session = this._dac.Open())
            {
                // Runs the query here, before the session is disposed on return.
                return session.Query<ProposedCustomerChange>().Select(p => p).ToList<ProposedCustomerChange, IProposedCustomerChange>();
            }
        }

        public IList<System.Tuple<long, string>> GetCustomerLocationNumbersForCustomers(IList<long> customerServerIds)
        {
            using (IDataAccess session = this._dac.Open())
            {
                // Uses the underlying NHibernate session to fetch customers whose ServerId is in
                // the given list and pairs each ServerId with its LocationNumber. Matched rows
                // have a ServerId from the list, so reading its Value does not meet a null.
                return session.Session.QueryOver<Customer>().WhereRestrictionOn(x => x.ServerId).IsIn(customerServerIds.ToArray())
                              .List()
                              .Select(d => new System.Tuple<long, string>(d.ServerId.Value, d.LocationNumber))
                              .ToList();
            }
        }
    }
}
