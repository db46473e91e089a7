/*
 * Reads, writes and deletes customer records and their territory links, using sessions from the
 * data access component, and runs several stored procedures and a bulk-load script. Every public
 * method opens its own session, does its work and disposes that session before returning. No
 * session or loaded entity is shared between calls. Sync state lives on each customer as a
 * DataHasChanged flag and a nullable ServerId. GetChangedCustomers and ChangedCustomersExist
 * select on these, and UpdateChangedFlag clears the flag. A bulk load also records one tracking
 * entry per territory through the tracking service.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using NHibernate;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using System.Data;
using System;
using VALTEMEX.Client.BELDAVIK.Data.Common;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class CustomerService  : ICustomerService
    {
        /// <summary>
        /// Source of the per-call sessions; no session is kept in a field.
        /// </summary>
        private readonly IDataAccessComponent _dac;
        /// <summary>
        /// Used only by BulkLoadCustomersFromFile, to record that a bulk load happened.
        /// </summary>
        private readonly IDataUpdateTrackingService _dataUpdateTrackingService;

        public CustomerService(IDataAccessComponent dac, IDataUpdateTrackingService dataUpdateTrackingService)
        {
            _dac = dac;
            _dataUpdateTrackingService = dataUpdateTrackingService;
        }

        #region ICustomerService Members

        /// <summary>
        /// Loads the customer whose entity id matches customerId.Id, through the session's
        /// read-by-id call.
        /// </summary>
        public ICustomer GetCustomer(Identifier<ICustomer> customerId)
        {
            using (var session = _dac.Open())
                return session.Read<Customer>(customerId.Id);
        }

        /// <summary>
        /// Returns the first customer with this location number, or null when none matches.
        /// </summary>
        public ICustomer GetCustomerByLocationNumber(string locationNumber)
        {
            using (var session = _dac.Open())
                return session.Query<Customer>().Where(c => c.LocationNumber == locationNumber).FirstOrDefault();
        }

        /// <summary>
        /// Uses the same filter as GetCustomerByLocationNumber, but only asks whether a match
        /// exists, without loading it.
        /// </summary>
        public bool GetCustomerExistsByLocationNumber(string locationNumber)
        {
            using (var session = _dac.Open())
                return session.Query<Customer>().Where(c => c.LocationNumber == locationNumber).Any();
        }

        public ICustomer GetCustomerByServerId(long serverId)
        {
            using (var session = _dac.Open())
                return session.Query<Customer>().Where(c => c.ServerId == serverId).FirstOrDefault();
        }

        /// <summary>
        /// With partialMatch true, any name that contains the text matches; with false, the whole
        /// name must be equal. The condition is added to the query before it runs.
        /// </summary>
        public IList<ICustomer> GetCustomersByName(string name, bool partialMatch)
        {
            using (var session = _dac.Open())
            {
                var query =
                    from c in session.Query<Customer>()
                    select c;

                if (partialMatch)
                    query = query.Where(x => x.Name.Contains(name));
                else
                    query = query.Where(x => x.Name == name);

                // The first ToList runs the deferred query while the session is still open; Cast
                // and the second ToList then turn the Customer list into an IList<ICustomer>.
                return query.ToList().Cast<ICustomer>().ToList();
            }

        }

        /// <summary>
        /// Upserts a customer: it looks for a stored match first by ServerId, then by
        /// LocationNumber, and reuses the matched record's entity id. The argument must be a
        /// Customer instance because of the cast below, and it is returned with its id set to the
        /// value Save gave back.
        /// </summary>
        public ICustomer AddUpdateCustomer(ICustomer customer)
        {
            using (var session = _dac.Open())
            {
                // The ServerId != null guard stops a customer without a server id from matching
                // stored rows that also lack one.
                var existingCustomer = session.Query<Customer>().FirstOrDefault(m => m.ServerId == customer.ServerId && m.ServerId != null);
                if (existingCustomer == null)
                    existingCustomer = session.Query<Customer>().FirstOrDefault(m => m.LocationNumber == customer.LocationNumber);
                if(existingCustomer != null)
                {
                    // Copying the matched id onto the incoming customer makes Save work on that
                    // stored record's id instead of a fresh one.
                    customer.EntityId.Id = existingCustomer.EntityId.Id;
                }
                customer.EntityId.Id = ((Customer)customer).Save(session);
                return customer;
            }
        }

        public IList<ICustomer> GetChangedCustomers()
        {
            using (var session = _dac.Open())
            {
                // A customer counts as changed when its flag is set or it has no ServerId yet.
                // ChangedCustomersExist uses the same condition, so the two must change together.
                return session.Query<Customer>().Where(c => c.DataHasChanged || c.ServerId == null).ToList().Cast<ICustomer>().ToList();
            }
        }

        /// <summary>
        /// Clears DataHasChanged on the first customer with this location number, and does nothing
        /// when none is found.
        /// </summary>
        public void UpdateChangedFlag(string locationNumber)
        {
            using (var session = _dac.Open())
            {
                var customer = session.Query<Customer>().Where(c => c.LocationNumber == locationNumber).FirstOrDefault();
                if(customer != null)
                {
                    customer.DataHasChanged = false;
                    session.Save(customer);
                }
            }
        }

        /// <summary>
        /// Each tuple holds the customer server id, territory name and service provider name, in
        /// that order, which become the procedure's three parameters. The procedure is called once
        /// per tuple inside one session, and an empty list makes no calls.
        /// </summary>
        public void AddTerritoryToCustomer(IList<Tuple<long, string, string>> territoryData)
        {
            using (var session = _dac.Open())
            {
                foreach(var data in territoryData)
                {
                    var parameters = new List<IParameter>
                    {
                        session.GetParameter("CustomerServerID", data.Item1),
                        session.GetParameter("TerritoryName", data.Item2),
                        session.GetParameter("ServiceProviderName", data.Item3)
                    };
                    session.ExecuteNonQueryable("AddUpdateCustomerTerritory", parameters, true);
                }
            }
        }

        /// <summary>
        /// Finds the customer in a short session of its own, which is disposed before the other
        /// overload opens its own session. When no customer has this location number, nothing is
        /// added.
        /// </summary>
        public void AddTerritoryToCustomer(string customerLocationNumber, ITerritory territory)
        {
            ICustomer existingCustomer = null;
            using(var session = _dac.Open())
            {
                existingCustomer = session.Query<Customer>().Where(c => c.LocationNumber == customerLocationNumber).FirstOrDefault();
            }
            if(existingCustomer != null)
            AddTerritoryToCustomer(existingCustomer, territory);
        }

        public void AddTerritoryToCustomer(ICustomer customer, ITerritory territory)
        {
            using (var session = _dac.Open())
            {
                // The association is looked up by both ids first, so calling this again for the
                // same pair adds no duplicate link.
                var territoryAssociation = session.Query<CustomerTerritory>().Where(ct => ct.Customer.Id == customer.Id && ct.Territory.Id == territory.Id).FirstOrDefault();
                if (territoryAssociation == null)
                {
                    var newAssociation = new CustomerTerritory();
                    newAssociation.Customer = customer;
                    newAssociation.Territory = territory;
                    session.Save(newAssociation);
                }
            }
        }

        /// <summary>
        /// Returns every customer row, materialised before the session closes.
        /// </summary>
        public IList<ICustomer> GetAllCustomers()
        {
            using (var session = _dac.Open())
            {
                return session.Query<Customer>()
                .Select(c => c)
                .ToList()
                .Cast<ICustomer>()
                .ToList();
            }
        }

        /// <summary>
        /// Runs the list procedure with no parameters; the overload below passes Skip and Count for
        /// paging.
        /// </summary>
        public DataTable GetFastCustomerList()
        {
            using (var session = _dac.Open())
            {
                return session.Execute("GetFastCustomerList", null, true);
            }
        }

        public DataTable GetFastCustomerList(int skip, int count)
        {
            using (var session = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    session.GetParameter("Skip", skip),
                    session.GetParameter("Count", count)
                };
                return session.Execute("GetFastCustomerList", parameters, true);
            }
        }

        public IList<ICustomer> GetCustomersAssociatedWithDevice(string deviceSerialNumber)
        {
            using (var session = _dac.Open())
            {
                // Joins customers to devices on the device's customer id and keeps rows where the
                // serial number matches, so a customer is listed once for each matching device.
                var query = session.Query<Customer>()
                            .Join(session.Query<Device>(), c => c.Id, d => d.Customer.Id, (c, d) => new { c, d })
                            .Where(h => h.d.SerialNumber.Equals(deviceSerialNumber))
                            .Select(h => h.c);

                return query.ToList().Cast<ICustomer>().ToList();
            }
        }

        /// <summary>
        /// Loads the customer by id and deletes that single entity.
        /// </summary>
        public void DeleteCustomer(Identifier<ICustomer> id)
        {
            using (var session = _dac.Open())
            {
                var customer = session.Read<Customer>(id.Id);
                session.Delete(customer);
            }
        }

        public void DeleteCustomerByServerId(long serverId)
        {
            using (var session = _dac.Open())
            {
                // HasValue is checked first so that rows without a server id are skipped before
                // values are compared; when none matches, nothing is deleted.
                var customer = session.Query<Customer>().FirstOrDefault(x => x.ServerId.HasValue && x.ServerId.Value == serverId);
                if (customer != null)
                {
                    // Territory links and proposed changes that point at the customer are deleted
                    // before the customer itself, so no dependent rows are left referring to it.
                    session.Query<CustomerTerritory>().Where(d => d.Customer.Id == customer.Id).ForEach(x => session.Delete(x));
                    session.Query<ProposedCustomerChange>().Where(d => d.CustomerId == customer.Id).ForEach(x => session.Delete(x));
                    session.Delete(customer);
                }
            }
        }
        public bool ChangedCustomersExist()
        {
            using (var session = _dac.Open())
            {
                return session.Query<Customer>().Where(c => c.DataHasChanged || c.ServerId == null).Any();
            }
        }
        /// <summary>
        /// Runs a bulk-load script built for the Customer type from the file at path. It then saves
        /// one bulk-loaded tracking record per territory, with the given sequence number and that
        /// territory's service provider. The tracking records go through the tracking service, not
        /// the session opened here. An empty territory list still loads the file but records
        /// nothing.
        /// </summary>
        public void BulkLoadCustomersFromFile(string path, int sequenceNumber, IList<ITerritory> territories)
        {
            using(var session = _dac.Open())
            {
                session.Execute(Utility.GetBulkLoadScript("Customer", path), null, false);
                foreach(var territory in territories)
                {
                    _dataUpdateTrackingService.SaveDataUpdateTracking(
                        new DataUpdateTracking
                            {
                                BulkLoaded = true,
                                DataType = "Customer", 
                                Disabled = false, 
                                SequenceNumber = sequenceNumber, 
                                ServiceProviderId = territory.ServiceProvider,
                                Territory = territory
                            });
                }
            }
        }
        public void RemoveCustomersWithAllRelatedData()
        {
            using (var session = _dac.Open())
            {
                // Executes the procedure as raw SQL on the underlying NHibernate session rather
                // than through the wrapper's Execute calls.
                session.Session.CreateSQLQuery("EXEC RemoveCustomersWithAllRelatedData ")
                    .ExecuteUpdate();
            }
        }

        #endregion
    }
}
